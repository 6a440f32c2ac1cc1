// Stand-in for the NormeLor framework's module base (NormeLor.Frame.Core.Modules).
using Microsoft.Extensions.DependencyInjection;

namespace NormeLor.Frame.Core.Modules
{
    /// <summary>
    /// A module that the host loads: the host runs each action on its IServiceCollection, lowest priority first.
    /// </summary>
    public abstract class ModuleInitializerBase
    {
        public abstract IEnumerable<KeyValuePair<int, Action<IServiceCollection>>> ConfigureServicesActionsByPriorities { get; }
    }
}
