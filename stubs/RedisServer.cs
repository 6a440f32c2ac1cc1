// Stand-in for the NormeLor framework's Redis helper (NormeLor.Frame.Core.Redis): the members the caching
// module calls, doing the work on a real Redis server through StackExchange.Redis. The server comes from
// the REDIS_CONNECTION environment variable, localhost:6379 when it is unset.
using System.Text.Json;
using StackExchange.Redis;

namespace NormeLor.Frame.Core.Redis
{
    public static class RedisServer
    {
        /// <summary>
        /// The set that records every key written with isRemoveAll true, for RemoveAllAsync.
        /// </summary>
        private const string RemoveAllKeys = "RemoveAllKeys";

        private static readonly Lazy<ConnectionMultiplexer> connection = new(() =>
            ConnectionMultiplexer.Connect(Environment.GetEnvironmentVariable("REDIS_CONNECTION") ?? "localhost:6379"));

        private static IDatabase Db => connection.Value.GetDatabase();

        // A string is stored as it is, any other value as JSON.
        private static RedisValue ToValue<T>(T value) => value is string text ? text : JsonSerializer.Serialize<object>(value);

        private static T FromValue<T>(RedisValue value, T defVal)
        {
            if (value.IsNull)
                return defVal;
            return typeof(T) == typeof(string) ? (T)(object)value.ToString() : JsonSerializer.Deserialize<T>(value.ToString())!;
        }

        private static IList<T> FromValues<T>(RedisValue[] values, T defVal) => values.Select(value => FromValue(value, defVal)).ToList();

        private static async Task RecordAsync(string key, bool isRemoveAll)
        {
            if (isRemoveAll)
                await Db.SetAddAsync(RemoveAllKeys, key);
        }

        private static Task ExpireAtDayEndAsync(string key) => Db.KeyExpireAsync(key, DateTime.Today.AddDays(1));

        #region Hash
        public static async Task HashAddAsync<T>(string key, string field, T value, bool isRemoveAll = true)
        {
            await Db.HashSetAsync(key, field, ToValue(value));
            await RecordAsync(key, isRemoveAll);
        }

        public static async Task<long> HashIncrementAsync(string key, string field, long value, bool isRemoveAll = true)
        {
            await RecordAsync(key, isRemoveAll);
            return await Db.HashIncrementAsync(key, field, value);
        }

        public static Task<long> HashDecrementAsync(string key, string field, long value, bool isRemoveAll = true) =>
            HashIncrementAsync(key, field, -value, isRemoveAll);

        public static async Task<T> HashGetAsync<T>(string key, string field, T defVal) => FromValue(await Db.HashGetAsync(key, field), defVal);

        public static Task<bool> HashExistsAsync(string key, string field) => Db.HashExistsAsync(key, field);

        public static Task<bool> HashDeleteAsync(string key, string field) => Db.HashDeleteAsync(key, field);

        public static async Task HashDeletePrefixAsync(string key, string prefix)
        {
            var fields = (await Db.HashKeysAsync(key)).Where(field => field.ToString().StartsWith(prefix, StringComparison.Ordinal)).ToArray();
            await Db.HashDeleteAsync(key, fields);
        }
        #endregion

        #region Hash kept until the end of the day
        public static async Task HashDayAddAsync<T>(string key, string field, T value, bool isRemoveAll = true)
        {
            await HashAddAsync(key, field, value, isRemoveAll);
            await ExpireAtDayEndAsync(key);
        }

        public static async Task<long> HashDayIncrementAsync(string key, string field, long value, bool isRemoveAll = true)
        {
            var result = await HashIncrementAsync(key, field, value, isRemoveAll);
            await ExpireAtDayEndAsync(key);
            return result;
        }

        public static Task<long> HashDayDecrementAsync(string key, string field, long value, bool isRemoveAll = true) =>
            HashDayIncrementAsync(key, field, -value, isRemoveAll);

        public static Task<T> HashDayGetAsync<T>(string key, string field, T defVal) => HashGetAsync(key, field, defVal);

        public static Task<bool> HashDayExistsAsync(string key, string field) => HashExistsAsync(key, field);

        public static Task<bool> HashDayDeleteAsync(string key, string field) => HashDeleteAsync(key, field);
        #endregion

        #region Hash kept for a number of seconds
        public static async Task HashMinutehAddAsync<T>(string key, string field, T value, int seconds, bool isRemoveAll = true)
        {
            await HashAddAsync(key, field, value, isRemoveAll);
            await Db.KeyExpireAsync(key, TimeSpan.FromSeconds(seconds));
        }

        public static Task<T> HashMinuteAsync<T>(string key, string field, T defVal) => HashGetAsync(key, field, defVal);

        public static Task<bool> HashMinutehRemoveAsync(string key, string field) => HashDeleteAsync(key, field);
        #endregion

        #region String
        public static async Task StringSetAsync<T>(string key, T value, int seconds, bool isRemoveAll = true)
        {
            await Db.StringSetAsync(key, ToValue(value), TimeSpan.FromSeconds(seconds));
            await RecordAsync(key, isRemoveAll);
        }

        public static async Task<T> StringGetAsync<T>(string key, T defVal) => FromValue(await Db.StringGetAsync(key), defVal);
        #endregion

        #region Set
        public static async Task SetAddAsync<T>(string key, T value, bool isRemoveAll = true)
        {
            await Db.SetAddAsync(key, ToValue(value));
            await RecordAsync(key, isRemoveAll);
        }

        public static async Task<IList<T>> SetGetAsync<T>(string key, T defVal) => FromValues(await Db.SetMembersAsync(key), defVal);

        public static Task<bool> SetDeleteAsync(string key, string value) => Db.SetRemoveAsync(key, value);
        #endregion

        #region List
        public static async Task ListAddRightAsync<T>(string key, T value, bool isRemoveAll = true)
        {
            await Db.ListRightPushAsync(key, ToValue(value));
            await RecordAsync(key, isRemoveAll);
        }

        public static async Task ListAddRightRangeAsync<T>(string key, IEnumerable<T> values, bool isRemoveAll = true)
        {
            await Db.ListRightPushAsync(key, values.Select(value => ToValue(value)).ToArray());
            await RecordAsync(key, isRemoveAll);
        }

        public static async Task<IList<T>> ListGetAsync<T>(string key, T defVal, long start = 0, long stop = -1) =>
            FromValues(await Db.ListRangeAsync(key, start, stop), defVal);

        /// <summary>
        /// Returns the range start..stop and removes exactly those elements: each is overwritten with a
        /// marker, and the markers are then removed, so the rest stays in order.
        /// </summary>
        public static async Task<IList<T>> ListGetDeleteAsync<T>(string key, T defVal, long start = 0, long stop = -1)
        {
            var range = await Db.ListRangeAsync(key, start, stop);
            var first = start < 0 ? Math.Max(await Db.ListLengthAsync(key) + start, 0) : start;
            var marker = Guid.NewGuid().ToString();
            for (var index = first; index < first + range.Length; index++)
                await Db.ListSetByIndexAsync(key, index, marker);
            await Db.ListRemoveAsync(key, marker);
            return FromValues(range, defVal);
        }

        public static async Task<T> ListGetLeftAsync<T>(string key, T defVal) => FromValue(await Db.ListLeftPopAsync(key), defVal);
        #endregion

        public static Task<bool> RemoveAsync(string key) => Db.KeyDeleteAsync(key);

        /// <summary>
        /// Deletes every key that was written with isRemoveAll true.
        /// </summary>
        public static async Task RemoveAllAsync()
        {
            var keys = await Db.SetMembersAsync(RemoveAllKeys);
            await Db.KeyDeleteAsync(keys.Select(key => (RedisKey)key.ToString()).Append(RemoveAllKeys).ToArray());
        }
    }
}
