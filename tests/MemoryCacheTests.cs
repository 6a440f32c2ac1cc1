/*
 * Checks the in-memory cache resolved under the "Memory" key. A string and a record read back
 * equal to what was set. A removed key reads as null, whether it was removed alone or in a list,
 * and a miss with a default returns that default.
 */
using Microsoft.Extensions.DependencyInjection;

namespace NormeLor.Service.Plugin.Caches.Tests;

public class MemoryCacheTests
{
    private readonly IGeneralCacheServer memory = Host.Services.GetRequiredKeyedService<IGeneralCacheServer>("Memory");

    private record Item(string Name, int Count);

    [Fact]
    public async Task SetsGetsAndRemoves()
    {
        await memory.SetAsync("name", "alice");
        await memory.SetAsync("item", new Item("a", 1));
        Assert.Equal("alice", await memory.GetAsync<string>("name"));
        Assert.Equal(new Item("a", 1), await memory.GetAsync<Item>("item"));

        await memory.RemoveAsync("name");
        Assert.Null(await memory.GetAsync<string>("name"));
        await memory.RemoveAsync(new List<string> { "item" });
        Assert.Null(await memory.GetAsync<Item>("item"));

        await memory.SetAsync("left", "x");
        await memory.RemoveAllAsync();
        Assert.Null(await memory.GetAsync<string>("left"));
        // Clearing everything must leave the cache usable, so a later write still reads back.
        await memory.SetAsync("again", "y");
        Assert.Equal("y", await memory.GetAsync<string>("again"));
    }

    [Fact]
    public async Task MissReturnsTheDefault()
    {
        Assert.Equal("none", await memory.GetAsync("missing", "none"));
        Assert.Equal(7, await memory.GetAsync("missing", 7));
    }
}
