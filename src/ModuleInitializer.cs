/*
 * Registers the cache services with dependency injection at priority 20100. An unkeyed request for
 * IGeneralCacheServer gets the Redis-backed server, while the keys "Memory" and "Redis" choose the
 * in-memory or Redis version. All registrations are transient, so each resolution builds a new
 * instance.
 */
using Microsoft.Extensions.DependencyInjection;

using NormeLor.Frame.Core.Modules;
using NormeLor.Service.Plugin.Caches.Implementation;
namespace NormeLor.Service.Plugin.Caches
{
    public class ModuleInitializer : ModuleInitializerBase

    {
        public override IEnumerable<KeyValuePair<int, Action<IServiceCollection>>> ConfigureServicesActionsByPriorities => new Dictionary<int, Action<IServiceCollection>>
        { 
            {20100, AddCoreServices }
        };

        private void AddCoreServices(IServiceCollection services)
        {
            services.AddTransient<IRedisCachesService, RedisCachesService>();
            services.AddTransient<IGeneralCacheServer, GeneralRedisServer>();

            services.AddKeyedTransient<IGeneralCacheServer, GeneralCacheServer>("Memory");
            services.AddKeyedTransient<IGeneralCacheServer, GeneralRedisServer>("Redis");

        }
    }
}
