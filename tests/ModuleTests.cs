/*
 * Checks which class each registration resolves to: the unkeyed cache server and the one keyed
 * "Redis" are both the Redis one, the "Memory" key gives the in-memory one, and the caches service
 * gives its own class.
 */
using Microsoft.Extensions.DependencyInjection;
using NormeLor.Service.Plugin.Caches.Implementation;

namespace NormeLor.Service.Plugin.Caches.Tests;

public class ModuleTests
{
    [Fact]
    public void RegistersEachServiceWithItsImplementation()
    {
        Assert.IsType<GeneralRedisServer>(Host.Services.GetRequiredService<IGeneralCacheServer>());
        Assert.IsType<GeneralCacheServer>(Host.Services.GetRequiredKeyedService<IGeneralCacheServer>("Memory"));
        Assert.IsType<GeneralRedisServer>(Host.Services.GetRequiredKeyedService<IGeneralCacheServer>("Redis"));
        Assert.IsType<RedisCachesService>(Host.Services.GetRequiredService<IRedisCachesService>());
    }
}
