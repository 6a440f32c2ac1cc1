using Microsoft.Extensions.DependencyInjection;
using NormeLor.Service.Plugin.Caches;

namespace NormeLor.Service.Plugin.Caches.Tests;

/// <summary>
/// Loads the module as the host does: runs its registration actions, lowest priority first.
/// </summary>
public static class Host
{
    public static readonly IServiceProvider Services = Load();

    private static IServiceProvider Load()
    {
        var services = new ServiceCollection();
        foreach (var action in new ModuleInitializer().ConfigureServicesActionsByPriorities.OrderBy(action => action.Key))
            action.Value(services);
        return services.BuildServiceProvider();
    }
}
