/*
 * Exercises the Redis-backed caches on a live server: the general cache keyed "Redis" and each
 * family of the caches service, namely plain, daily and timed hashes, atomic counters, strings,
 * sets and lists. Each test writes and reads through the services. Where lifetime matters, a test
 * reads the stored key's time to live over a second, raw connection. The raw key names asserted
 * here show the prefix each family puts before the caller's name. Several tests first delete their
 * own key so values left by an earlier run can't change the outcome.
 */
using Microsoft.Extensions.DependencyInjection;
using StackExchange.Redis;

namespace NormeLor.Service.Plugin.Caches.Tests;

/// <summary>
/// Runs against the Redis server that REDIS_CONNECTION names (localhost:6379 when unset). The tests of
/// one class run one at a time, so RemoveAllAsync clears nothing that another test still reads.
/// </summary>
public class RedisCacheTests
{
    /// <summary>
    /// Its own connection, apart from the services, used only by SecondsToLive.
    /// </summary>
    private static readonly IDatabase raw = ConnectionMultiplexer.Connect(Environment.GetEnvironmentVariable("REDIS_CONNECTION") ?? "localhost:6379").GetDatabase();

    private readonly IRedisCachesService redis = Host.Services.GetRequiredService<IRedisCachesService>();
    private readonly IGeneralCacheServer general = Host.Services.GetRequiredKeyedService<IGeneralCacheServer>("Redis");

    private record Item(string Name, int Count);

    /// <summary>
    /// KeyTimeToLive gives null for a missing key or one without expiry, so reading Value then
    /// throws and fails the test.
    /// </summary>
    private static double SecondsToLive(string key) => raw.KeyTimeToLive(key)!.Value.TotalSeconds;

    /// <summary>
    /// Seconds left until the next local midnight, e.g. 3600 at 23:00; day-scoped keys must expire
    /// within this, plus one second of slack.
    /// </summary>
    private static double SecondsToDayEnd => (DateTime.Today.AddDays(1) - DateTime.Now).TotalSeconds;

    [Fact]
    public async Task GeneralCacheSetsGetsAndRemoves()
    {
        await general.SetAsync("user$42", "alice");
        await general.SetAsync("item", new Item("a", 1));
        Assert.Equal("alice", await general.GetAsync<string>("user$42"));
        Assert.Equal(new Item("a", 1), await general.GetAsync<Item>("item"));
        // A miss with a default given returns that default rather than null.
        Assert.Equal("none", await general.GetAsync("missing", "none"));

        await general.RemoveAsync("user$42");
        Assert.Null(await general.GetAsync<string>("user$42"));
        await general.RemoveAsync(new List<string> { "item" });
        Assert.Null(await general.GetAsync<Item>("item"));

        await general.SetAsync("left", "x");
        await general.RemoveAllAsync();
        Assert.Null(await general.GetAsync<string>("left"));
    }

    [Fact]
    public async Task GeneralCacheSplitsGroupKeysAndKeepsOthersWholeInGeneral()
    {
        // A key with one "$" and text before it is split into hash and field; a second "$" or an
        // empty group keeps the whole key as a field of the hash "General".
        await general.SetAsync("user$42", "alice");
        await general.SetAsync("a$b$c", "three");
        await general.SetAsync("$x", "empty group");
        // Reading through the timed-hash family shows the general cache writes to the same
        // "HashSet_" keys that family uses.
        Assert.Equal("alice", await redis.HashMinutehGetAsync("user", "42", ""));
        Assert.Equal("three", await redis.HashMinutehGetAsync("General", "a$b$c", ""));
        Assert.Equal("empty group", await redis.HashMinutehGetAsync("General", "$x", ""));
    }

    [Fact]
    public async Task GeneralCacheKeepsWholeMinutesAndAtLeastOne()
    {
        await general.SetAsync("short$v", "kept", 30);
        Assert.Equal("kept", await general.GetAsync<string>("short$v"));
        // Asked for 30 seconds, the key gets about 60: the general cache keeps whole minutes,
        // rounded down, and never less than one.
        Assert.InRange(SecondsToLive("HashSet_short"), 50, 60);
        await general.SetAsync("long$v", "kept", 659);
        // 659 seconds is 10 whole minutes, so about 600 seconds remain; the ranges leave ten
        // seconds for elapsed time.
        Assert.InRange(SecondsToLive("HashSet_long"), 590, 600);
    }

    [Fact]
    public async Task Counters()
    {
        // Deleting first makes the field missing even if an earlier run left it.
        await redis.HashAtomRemoveAsync("hits", "page");
        // A missing field reads as -10000 when no default is passed; passing 0, as the end of this
        // test does, gives 0.
        Assert.Equal(-10000, await redis.HashAtomShowAsync("hits", "page"));
        Assert.False(await redis.HashAtomCheckAsync("hits", "page", -10000));

        await redis.HashAtomSetAsync("hits", "page", 5);
        // Increment and decrement return the new value: 5 + 3 = 8, then 8 - 2 = 6.
        Assert.Equal(8, await redis.HashAtomIncrementAddAsync("hits", "page", 3));
        Assert.Equal(6, await redis.HashAtomDecrementAddAsync("hits", "page", 2));
        Assert.Equal(6, await redis.HashAtomShowAsync("hits", "page"));
        // With 6 stored, checking against 5 passes and against 6 does not.
        Assert.True(await redis.HashAtomCheckAsync("hits", "page", 5));
        Assert.False(await redis.HashAtomCheckAsync("hits", "page", 6));

        await redis.HashAtomRemoveAsync("hits", "page");
        Assert.Equal(0, await redis.HashAtomShowAsync("hits", "page", 0));
    }

    [Fact]
    public async Task DayCounters()
    {
        await redis.HashAtomDayDeleteAsync("hits", "page");
        Assert.Equal(-10000, await redis.HashAtomDayShowAsync("hits", "page"));

        await redis.HashAtomDaySetAsync("hits", "page", 5);
        Assert.Equal(8, await redis.HashAtomDayIncrementAddAsync("hits", "page", 3));
        Assert.Equal(6, await redis.HashAtomDayDecrementAddAsync("hits", "page", 2));
        Assert.True(await redis.HashAtomDayCheckAsync("hits", "page", 5));
        Assert.False(await redis.HashAtomDayCheckAsync("hits", "page", 6));
        // Day counters live under "HAtomDay_" plus the name and expire by the next midnight.
        Assert.InRange(SecondsToLive("HAtomDay_hits"), 0, SecondsToDayEnd + 1);

        await redis.HashAtomDayDeleteAsync("hits", "page");
        Assert.Equal(-10000, await redis.HashAtomDayShowAsync("hits", "page"));
    }

    [Fact]
    public async Task Hash()
    {
        await redis.HashRemoveAsync("profile");
        await redis.HashAddAsync("profile", "name", "alice");
        await redis.HashAddAsync("profile", "item", new Item("a", 1));
        await redis.HashAddAsync("profile", "tag_1", "x");
        Assert.Equal("alice", await redis.HashGetAsync("profile", "name", ""));
        Assert.Equal(new Item("a", 1), await redis.HashGetAsync<Item>("profile", "item", null!));
        Assert.Equal("none", await redis.HashGetAsync("profile", "missing", "none"));

        await redis.HashDeleteAsync("profile", "name");
        Assert.False(await redis.HashExistsAsync("profile", "name"));
        // Deletes every field starting with "tag_" and leaves the others, here "item".
        await redis.HashDeletePrefixAsync("profile", "tag_");
        Assert.False(await redis.HashExistsAsync("profile", "tag_1"));
        Assert.True(await redis.HashExistsAsync("profile", "item"));
        await redis.HashRemoveAsync("profile");
        Assert.False(await redis.HashExistsAsync("profile", "item"));
    }

    [Fact]
    public async Task DayHash()
    {
        await redis.HashDayRemoveAsync("visits");
        await redis.HashDayAddAsync("visits", "name", "alice");
        await redis.HashDayAddAsync("visits", "item", new Item("a", 1));
        await redis.HashDayAddAsync("visits", "tag_1", "x");
        Assert.Equal("alice", await redis.HashDayGetAsync("visits", "name", ""));
        Assert.Equal(new Item("a", 1), await redis.HashDayGetAsync<Item>("visits", "item", null!));
        Assert.Equal("none", await redis.HashDayGetAsync("visits", "missing", "none"));
        // Daily hashes are stored as "HashDay_" plus the name and expire by the next midnight.
        Assert.InRange(SecondsToLive("HashDay_visits"), 0, SecondsToDayEnd + 1);

        await redis.HashDayDeleteAsync("visits", "name");
        Assert.False(await redis.HashDayExistsAsync("visits", "name"));
        await redis.HashDayDeletePrefixAsync("visits", "tag_");
        Assert.False(await redis.HashDayExistsAsync("visits", "tag_1"));
        Assert.True(await redis.HashDayExistsAsync("visits", "item"));
        await redis.HashDayRemoveAsync("visits");
        Assert.False(await redis.HashDayExistsAsync("visits", "item"));
    }

    [Fact]
    public async Task MinuteHash()
    {
        // Here the last argument counts minutes: 2 gives a lifetime of about 120 seconds, as
        // checked below.
        await redis.HashMinutehAddAsync("session", "name", "alice", 2);
        await redis.HashMinutehAddAsync("session", "item", new Item("a", 1), 2);
        Assert.Equal("alice", await redis.HashMinutehGetAsync("session", "name", ""));
        Assert.Equal(new Item("a", 1), await redis.HashMinutehGetAsync<Item>("session", "item", null!));
        Assert.InRange(SecondsToLive("HashSet_session"), 110, 120);

        await redis.HashMinutehRemoveAsync("session", "name");
        Assert.Equal("none", await redis.HashMinutehGetAsync("session", "name", "none"));
    }

    [Fact]
    public async Task Strings()
    {
        await redis.StringAddAsync("token", "abc", 30);
        await redis.StringAddAsync("item", new Item("a", 1));
        Assert.Equal("abc", await redis.StringGetAsync("token", ""));
        Assert.Equal(new Item("a", 1), await redis.StringGetAsync<Item>("item", null!));
        // The string lifetime is in seconds, unlike the timed hash: 30 leaves between 20 and 30.
        Assert.InRange(SecondsToLive("Str_token"), 20, 30);

        await redis.StringRemoveAsync("token");
        Assert.Equal("none", await redis.StringGetAsync("token", "none"));
    }

    [Fact]
    public async Task Sets()
    {
        // The one-argument RemoveAllAsync deletes the key by its stored name, so the "Set_" prefix
        // is written out.
        await redis.RemoveAllAsync("Set_tags");
        await redis.SetAddAsync("tags", "red");
        // Adding the same member twice still leaves one.
        await redis.SetAddAsync("tags", "red");
        // Passed as object, the string must still read back as plain "blue".
        await redis.SetAddAsync("tags", (object)"blue");
        // Set members come back in no fixed order, hence sorting before comparing.
        Assert.Equal(new[] { "blue", "red" }, (await redis.SetGetAsync("tags", "")).Order());

        // Removal reports true only when the member was present.
        Assert.True(await redis.SetRemoveAsync("tags", "red"));
        Assert.False(await redis.SetRemoveAsync("tags", "red"));
        Assert.Equal(new[] { "blue" }, await redis.SetGetAsync("tags", ""));
    }

    [Fact]
    public async Task Lists()
    {
        await redis.ListRemoveAsync("queue");
        await redis.ListAddAsync("queue", "a");
        await redis.ListAddRangeAsync("queue", new[] { "b", "c", "d", "e" });
        await redis.ListAddAsync("queue", new Item("f", 6));
        // With the list a, b, c, d, e and the record f, indices 1 to 2 give b and c, and starting
        // at -1 gives only the last element, the record.
        Assert.Equal(new[] { "b", "c" }, await redis.ListGetAsync("queue", "", 1, 2));
        Assert.Equal(new Item("f", 6), (await redis.ListGetAsync<Item>("queue", null!, -1)).Single());

        // Reading with delete takes b and c out, leaving a, d, e and the record.
        Assert.Equal(new[] { "b", "c" }, await redis.ListGetDeleteAsync("queue", "", 1, 2));
        // Of those four, -3 and -2 are the second and third, d and e, which go too.
        Assert.Equal(new[] { "d", "e" }, await redis.ListGetDeleteAsync("queue", "", -3, -2));
        // Pop takes from the left; once the list is empty it returns the default.
        Assert.Equal("a", await redis.ListPopAsync("queue", ""));
        Assert.Equal(new Item("f", 6), await redis.ListPopAsync<Item>("queue", null!));
        Assert.Equal("empty", await redis.ListPopAsync("queue", "empty"));

        await redis.ListAddAsync("queue", "g");
        // Removing the list deletes it whole, so a range read afterwards is empty.
        await redis.ListRemoveAsync("queue");
        Assert.Empty(await redis.ListGetAsync("queue", ""));
    }

    [Fact]
    public async Task SameNameInEachKindStaysApart()
    {
        // The same name under the string, hash, list and counter families lands on four keys, so
        // each value survives the others.
        await redis.StringAddAsync("same", "string");
        await redis.HashAddAsync("same", "field", "hash");
        await redis.ListAddAsync("same", "list");
        await redis.HashAtomSetAsync("same", "field", 3);
        Assert.Equal("string", await redis.StringGetAsync("same", ""));
        Assert.Equal("hash", await redis.HashGetAsync("same", "field", ""));
        Assert.Equal("list", await redis.ListPopAsync("same", ""));
        Assert.Equal(3, await redis.HashAtomShowAsync("same", "field"));
    }

    [Fact]
    public async Task Clearing()
    {
        await redis.StringAddAsync("cleared", "x");
        await redis.HashAddAsync("cleared", "field", "x");
        // IsRemoveAll false leaves this key out of the no-argument RemoveAllAsync, which clears
        // the others written here.
        await redis.StringAddAsync("kept", "x", IsRemoveAll: false);
        await redis.RemoveAllAsync();
        Assert.Equal("none", await redis.StringGetAsync("cleared", "none"));
        Assert.False(await redis.HashExistsAsync("cleared", "field"));
        Assert.Equal("x", await redis.StringGetAsync("kept", "none"));

        // It can still be deleted by its stored name with the "Str_" prefix.
        await redis.RemoveAllAsync("Str_kept");
        Assert.Equal("none", await redis.StringGetAsync("kept", "none"));
    }
}
