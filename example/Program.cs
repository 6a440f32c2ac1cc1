/*
 * Registers the module's services as the host would, then stores a greeting through the unkeyed
 * cache service and through the one keyed "Memory", reads each back and prints it.
 */
using Microsoft.Extensions.DependencyInjection;
using NormeLor.Service.Plugin.Caches;

// Does the host's part: runs the module's registration actions, lowest priority first.
var services = new ServiceCollection();
foreach (var action in new ModuleInitializer().ConfigureServicesActionsByPriorities.OrderBy(action => action.Key))
    action.Value(services);
using var provider = services.BuildServiceProvider();

var redis = provider.GetRequiredService<IGeneralCacheServer>();
// As the Redis tests expect, the text before the single "$" names the hash and the rest names the
// field.
await redis.SetAsync("example$greeting", "hello from Redis");
Console.WriteLine($"Redis: {await redis.GetAsync<string>("example$greeting")}");

var memory = provider.GetRequiredKeyedService<IGeneralCacheServer>("Memory");
await memory.SetAsync("greeting", "hello from Memory");
Console.WriteLine($"Memory: {await memory.GetAsync<string>("greeting")}");
