using NormeLor.Frame.Core.Redis;
using NormeLor.Frame.Core.Services;

namespace NormeLor.Service.Plugin.Caches.Implementation
{
    /// <summary>
    /// Thin wrapper over RedisServer that puts a fixed prefix on every key per data kind, so the
    /// same caller name in different kinds never collides. Every method passes IsRemoveAll through
    /// unchanged.
    /// </summary>
    public class RedisCachesService : ServiceBase, IRedisCachesService, IServiceBase
    {
        #region 缓存Key值前缀
        /// <summary>
        /// Each prefix separates one data kind. Changing a prefix orphans every key already stored
        /// under the old one.
        /// </summary>
        private const string Key = "HAtom_";			//单确自增、减

        private const string KeyDay = "HAtomDay_";  //单确自增、减按天

        private const string HashKey = "Hash_";		//哈系

        private const string HashDayKey = "HashDay_";		//哈系 Hash的下级key按天存取

        private const string HashMinuteKey = "HashSet_";		//哈系 Hash的下级key按分钟存取

        private const string StringKey = "Str_";	//字符串

        private const string ListKey = "List_";		//队列

        private const string SetKey = "Set_";		//HasSet
        #endregion

        /// <summary>
        /// 单确放入
        /// </summary>
        /// <param name="name">Key</param>
        /// <param name="value">真正计数用的key</param>
        /// <param name="cardinal">设定值</param>
        /// <returns></returns>
        public async Task HashAtomSetAsync(string name, string value, long cardinal = 0, bool IsRemoveAll = true)
        {
           // Sets a counter field under "HAtom_" + name to cardinal, overwriting its current
           // value.
           await RedisServer.HashAddAsync(Key + name, value, cardinal, IsRemoveAll);
        }
        /// <summary>
        /// 单确自减
        /// </summary>
        /// <param name="name">Key</param>
        /// <param name="value">真正计数用的key</param>
        /// <param name="cardinal">减去数量</param>
        /// <returns>返回减后的数值</returns>
        public async Task<long> HashAtomDecrementAddAsync(string name, string value, long cardinal = 1,bool IsRemoveAll=true)
        {
            // Returns the value after subtracting, from the RedisServer decrement helper.
            return await RedisServer.HashDecrementAsync(Key + name, value, cardinal, IsRemoveAll);
        }
        /// <summary>
        /// 单确自增
        /// </summary>
        /// <param name="name">Key</param>
        /// <param name="value">真正计数用的key</param>
        /// <param name="cardinal">增加数量</param>
        /// <returns>返回增加后的数值</returns>
        public async Task<long> HashAtomIncrementAddAsync(string name, string value, long cardinal = 1, bool IsRemoveAll = true)
        {
            // Returns the value after adding, from the RedisServer increment helper.
            return await RedisServer.HashIncrementAsync(Key + name, value, cardinal, IsRemoveAll);
        }
        /// <summary>
        /// 单确删除
        /// </summary>
        /// <param name="name">Key</param>
        /// <param name="value">真正计数用的key</param>
        public async Task HashAtomRemoveAsync(string name, string value)
        {
            await RedisServer.HashDeleteAsync(Key + name, value);
        }
        /// <summary>
        /// 单确数量
        /// </summary>
        /// <param name="name">Key</param>
        /// <param name="value">真正计数用的key</param>
        public async Task<long> HashAtomShowAsync(string name, string value, long defVal = -10000)
        {
            // Returns defVal when the counter is missing; -10000 by default, so a missing counter
            // reads as a large negative number.
            return await RedisServer.HashGetAsync(Key + name, value, defVal);
        }
        /// <summary>
        /// 单确数量与值对比
        /// </summary>
        /// <param name="name">Key</param>
        /// <param name="value">真正计数用的key</param>
        public async Task<bool> HashAtomCheckAsync(string name, string value, long max)
        {
            // Only strictly greater counts as over the limit; a missing counter reads as -10000
            // and so passes any max of -10000 or more.
            if (await HashAtomShowAsync(name, value, -10000) > max)
                return true;
            return false;
        }
        /// <summary>
        /// 单确放入
        /// </summary>
        /// <param name="name">Key</param>
        /// <param name="value">真正计数用的key</param>
        /// <param name="cardinal">设定值</param>
        /// <returns></returns>
        public async Task HashAtomDaySetAsync(string name, string value, long cardinal = 0, bool IsRemoveAll = true)
        {
            // Per-day variant of the counter under the "HAtomDay_" prefix. The day bucketing
            // happens inside RedisServer.HashDayAddAsync.
            await RedisServer.HashDayAddAsync(KeyDay + name, value, cardinal, IsRemoveAll);
        }
        /// <summary>
        /// 单确自减
        /// </summary>
        /// <param name="name">Key</param>
        /// <param name="value">真正计数用的key</param>
        /// <param name="cardinal">减去数量</param>
        /// <returns>返回减后的数值</returns>
        public async Task<long> HashAtomDayDecrementAddAsync(string name, string value, long cardinal = 1, bool IsRemoveAll = true)
        {
            return await RedisServer.HashDayDecrementAsync(KeyDay + name, value, cardinal, IsRemoveAll);
        }
        /// <summary>
        /// 单确自增
        /// </summary>
        /// <param name="name">Key</param>
        /// <param name="value">真正计数用的key</param>
        /// <param name="cardinal">增加数量</param>
        /// <returns>返回增加后的数值</returns>
        public async Task<long> HashAtomDayIncrementAddAsync(string name, string value, long cardinal = 1, bool IsRemoveAll = true)
        {
            return await RedisServer.HashDayIncrementAsync(KeyDay + name, value, cardinal, IsRemoveAll);
        }
        /// <summary>
        /// 单确删除
        /// </summary>
        /// <param name="name">Key</param>
        /// <param name="value">真正计数用的key</param>
        public async Task HashAtomDayDeleteAsync(string name, string value)
        {
            await RedisServer.HashDayDeleteAsync(KeyDay + name, value);
        }
        /// <summary>
        /// 单确数量
        /// </summary>
        /// <param name="name">Key</param>
        /// <param name="value">真正计数用的key</param>
        public async Task<long> HashAtomDayShowAsync(string name, string value, long defVal = -10000)
        {
            // Missing per-day counters read as defVal, -10000 by default.
            return await RedisServer.HashDayGetAsync(KeyDay + name, value, defVal);
        }
        /// <summary>
        /// 单确数量与值对比
        /// </summary>
        /// <param name="name">Key</param>
        /// <param name="value">真正计数用的key</param>
        public async Task<bool> HashAtomDayCheckAsync(string name, string value, long max)
        {
            // Same strict greater-than rule as HashAtomCheckAsync, applied to the per-day counter.
            if (await HashAtomDayShowAsync(name, value, -10000) > max)
                return true;
            return false;
        }
        /// <summary>
        /// 哈系放入
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="name">name</param>
        /// <param name="value"></param>
        /// <returns></returns>
        public async Task HashAddAsync(string key, string name, string obj, bool IsRemoveAll = true)
        {
            // String and object overloads both write under "Hash_" + key with the field name.
            await RedisServer.HashAddAsync(HashKey + key, name, obj, IsRemoveAll);
        }
        /// <summary>
        /// 哈系放入
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="name">name</param>
        /// <param name="value"></param>
        /// <returns></returns>
        public async Task HashAddAsync(string key, string name, object obj, bool IsRemoveAll = true)
        {
            await RedisServer.HashAddAsync(HashKey + key, name, obj, IsRemoveAll);
        }
        /// <summary>
        /// 哈系读取
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="key">name</param>
        /// <returns></returns>
        public async Task<T> HashGetAsync<T>(string key, string name, T defVal)
        {
            // Returns defVal when the field is missing.
            return await RedisServer.HashGetAsync<T>(HashKey + key, name, defVal);
        }
        /// <summary>
        /// 哈系是否存在指定值
        /// </summary>
        /// <param name="Key">Key</param>
        /// <param name="name">name</param>
        /// <returns></returns>
        public async Task<bool> HashExistsAsync(string key, string name)
        {
            return await RedisServer.HashExistsAsync(HashKey + key, name);
        }
        /// <summary>
        /// 哈系删除
        /// </summary>
        /// <param name="Key">Key</param>
        /// <param name="name">name</param>
        /// <returns></returns>
        public async Task HashDeleteAsync(string key, string name)
        {
            // Removes the field from the plain "Hash_" hash, like the other plain hash methods.
            await RedisServer.HashDeleteAsync(HashKey + key, name);
        }
        /// <summary>
        /// 哈系根据键值指定前缀删除值
        /// </summary>
        /// <param name="Key">Key</param>
        /// <param name="name">name</param>
        /// <returns></returns>
        public async Task HashDeletePrefixAsync(string key, string prefix)
        {
            // Removes the fields of this hash whose names start with prefix.
            await RedisServer.HashDeletePrefixAsync(HashKey + key, prefix);
        }
        /// <summary>
        /// 哈系删除Key
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public async Task HashRemoveAsync(string key)
        {
            // Deletes the whole "Hash_" key, all fields at once.
            await RedisServer.RemoveAsync(HashKey + key);
        }
        /// <summary>
        /// 哈系放入按天存取
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="name">name</param>
        /// <param name="value"></param>
        /// <returns></returns>
        public async Task HashDayAddAsync(string key, string name, string obj, bool IsRemoveAll = true)
        {
            // Per-day hash under "HashDay_"; the day bucketing is done by RedisServer.
            await RedisServer.HashDayAddAsync(HashDayKey + key, name, obj, IsRemoveAll);
        }
        /// <summary>
        /// 哈系放入按天存取
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="name">name</param>
        /// <param name="value"></param>
        /// <returns></returns>
        public async Task HashDayAddAsync(string key, string name, object obj, bool IsRemoveAll = true)
        {
            await RedisServer.HashDayAddAsync(HashDayKey + key, name, obj, IsRemoveAll);
        }
        /// <summary>
        /// 哈系读取按天存取
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="key">name</param>
        /// <returns></returns>
        public async Task<T> HashDayGetAsync<T>(string key, string name, T defVal)
        {
            return await RedisServer.HashDayGetAsync<T>(HashDayKey + key, name, defVal);
        }
        /// <summary>
        /// 哈系删除按天存取
        /// </summary>
        /// <param name="Key">Key</param>
        /// <param name="name">name</param>
        /// <returns></returns>
        public async Task HashDayDeleteAsync(string key, string name)
        {
            await RedisServer.HashDayDeleteAsync(HashDayKey + key, name);
        }
        /// <summary>
        /// 哈系根据键值指定前缀删除值
        /// </summary>
        /// <param name="Key">Key</param>
        /// <param name="name">name</param>
        /// <returns></returns>
        public async Task HashDayDeletePrefixAsync(string key, string prefix)
        {
            // Shares the plain prefix-delete helper, but scoped to the "HashDay_" key.
            await RedisServer.HashDeletePrefixAsync(HashDayKey + key, prefix);
        }
        /// <summary>
        /// 哈系按天存取是否存在指定值
        /// </summary>
        /// <param name="Key">Key</param>
        /// <param name="name">name</param>
        /// <returns></returns>
        public async Task<bool> HashDayExistsAsync(string key, string name)
        {
            return await RedisServer.HashDayExistsAsync(HashDayKey + key, name);
        }
        /// <summary>
        /// 哈系删除Key
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public async Task HashDayRemoveAsync(string key)
        {
            await RedisServer.RemoveAsync(HashDayKey + key);
        }
        /// <summary>
        /// 哈系放入按分钟存取
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="name">name</param>
        /// <param name="value"></param>
        public async Task HashMinutehAddAsync(string key, string name, string objObject, int Minute, bool IsRemoveAll = true)
        {
            // Minute is converted to seconds for RedisServer, e.g. 10 becomes 600. A Minute of 0
            // or less passes 0 or a negative number.
            await RedisServer.HashMinutehAddAsync(HashMinuteKey + key, name, objObject, Minute * 60, IsRemoveAll);
        }
        /// <summary>
        /// 哈系放入按分钟存取
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="name">name</param>
        /// <param name="value"></param>
        public async Task HashMinutehAddAsync(string key, string name, object objObject, int Minute, bool IsRemoveAll = true)
        {
            await RedisServer.HashMinutehAddAsync(HashMinuteKey + key, name, objObject, Minute * 60, IsRemoveAll);
        }
        /// <summary>
        /// 哈系读取按分钟存取
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="key">name</param>
        /// <returns></returns>
        public async Task<T> HashMinutehGetAsync<T>(string key, string name, T defVal)
        {
            // Read helper for the per-minute hash; the RedisServer method name differs from the
            // add and remove helpers, but the "HashSet_" prefix is the same.
            return await RedisServer.HashMinuteAsync<T>(HashMinuteKey + key, name, defVal);
        }
        /// <summary>
        /// 哈系删除按分钟存取
        /// </summary>
        /// <param name="Key">Key</param>
        /// <param name="name">name</param>
        /// <returns></returns>
        public async Task HashMinutehRemoveAsync(string key, string name)
        {
            await RedisServer.HashMinutehRemoveAsync(HashMinuteKey + key, name);
        }
        /// <summary>
        /// 添加string类型的值
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="objObject">object实例</param>
        public async Task StringAddAsync(string key, string objObject, int seconds = 60, bool IsRemoveAll = true)
        {
            // Lifetime is in seconds, 60 by default.
            await RedisServer.StringSetAsync(StringKey + key, objObject, seconds, IsRemoveAll);
        }
        /// <summary>
        /// 添加string类型的值
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="objObject">object实例</param>
        public async Task StringAddAsync(string key, object objObject, int seconds = 60, bool IsRemoveAll = true)
        {
            await RedisServer.StringSetAsync(StringKey + key, objObject, seconds, IsRemoveAll);
        }

        /// <summary>
        /// 读取string类型的值
        /// </summary>
        /// <param name="key">Key</param>
        ///<param name="defVal">值</param>
        /// <returns></returns>
        public async Task<T> StringGetAsync<T>(string key, T defVal)
        {
            // Returns defVal when the key is absent.
            return await RedisServer.StringGetAsync(StringKey + key, defVal);
        }
        /// <summary>
        /// 删除string类型的值
        /// </summary>
        /// <param name="key">Key</param>
        public async Task StringRemoveAsync(string key)
        {
            await RedisServer.RemoveAsync(StringKey + key);
        }

        /// <summary>
        /// 添加hashset类型的值
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="objObject">object实例</param>
        public async Task SetAddAsync(string key, object objObject, bool IsRemoveAll = true)
        {
            // The string and object overloads share the "Set_" prefix, so both write into the same
            // set.
            await RedisServer.SetAddAsync(SetKey + key, objObject, IsRemoveAll);
        }
        /// <summary>
        /// 添加hashset类型的值
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="objObject">object实例</param>
        public async Task SetAddAsync(string key, string objObject, bool IsRemoveAll = true)
        {
            await RedisServer.SetAddAsync(SetKey + key, objObject, IsRemoveAll);
        }
        /// <summary>
        /// 读取hashset类型的值
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="defVal">默认值</param>
        /// <returns></returns>
        public async Task<IList<T>> SetGetAsync<T>(string key, T defVal)
        {
            return await RedisServer.SetGetAsync(SetKey + key, defVal);
        }
        /// <summary>
        /// 删除hashset类型的值
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="name">name</param>
        /// <returns></returns>
        public async Task<bool> SetRemoveAsync(string key, string name)
        {
            // Returns the result of RedisServer.SetDeleteAsync for removing the member name.
            return await RedisServer.SetDeleteAsync(SetKey + key, name);
        }




        /// <summary>
        /// 添加list类型的值
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="objObject">object实例</param>
        public async Task ListAddAsync(string key, string objObject, bool IsRemoveAll = true)
        {
            // Appends to the right end, so ListPopAsync, which reads from the left, gives
            // first-in, first-out order.
            await RedisServer.ListAddRightAsync(ListKey + key, objObject, IsRemoveAll);
        }
        /// <summary>
        /// 添加list类型的值
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="objObject">object实例</param>
        public async Task ListAddAsync(string key, object objObject, bool IsRemoveAll = true)
        {
            await RedisServer.ListAddRightAsync(ListKey + key, objObject, IsRemoveAll);
        }
        /// <summary>
        /// 根据范围读取list类型的值
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="start">开始</param>
        /// <param name="stop">结束</param>
        /// <param name="defVal">默认值，生成T实例的依据(new T())</param>
        /// <returns>List实例</returns>
        public async Task<IList<T>> ListGetAsync<T>(string key, T defVal, long start = 0, long stop = -1)
        {
            // start and stop are passed through unchanged; the defaults 0 and -1 ask for the whole
            // list, since -1 counts from the end.
            return await RedisServer.ListGetAsync(ListKey + key, defVal, start, stop);
        }

        /// <summary>
        /// 根据范围读取list类型的值并Del
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="start">开始</param>
        /// <param name="stop">结束</param>
        /// <param name="defVal">默认值，生成T实例的依据(new T())</param>
        /// <returns>List实例</returns>
        public async Task<IList<T>> ListGetDeleteAsync<T>(string key, T defVal, long start = 0, long stop = -1)
        {
            // Reads the range and removes it through a single RedisServer call.
            return await RedisServer.ListGetDeleteAsync(ListKey + key, defVal, start, stop);

        }
        /// <summary>
        /// 添加list类型的值，保证不超过上限(Right)
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="objObject">object实例</param>
        public async Task ListAddRangeAsync(string key, IEnumerable<object> ObjectList, bool IsRemoveAll = true)
        {
            await RedisServer.ListAddRightRangeAsync(ListKey + key, ObjectList, IsRemoveAll);
        }
        /// <summary>
        /// 添加list类型的值，保证不超过上限(Right)
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="objObject">object实例</param>
        public async Task ListAddRangeAsync(string key, IEnumerable<string> ObjectList, bool IsRemoveAll = true)
        {
            await RedisServer.ListAddRightRangeAsync(ListKey + key, ObjectList, IsRemoveAll);
        }
        /// <summary>
        /// 弹出list第一个值并删除
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="defVal">默认值，生成T实例的依据(new T())</param>
        public async Task<T> ListPopAsync<T>(string key, T defVal)
        {
            // Takes the leftmost, oldest element; returns whatever RedisServer.ListGetLeftAsync
            // returns for an empty list, with defVal passed through.
            return await RedisServer.ListGetLeftAsync(ListKey + key, defVal);
        }
        /// <summary>
        /// 删除list类型的值
        /// </summary>
        /// <param name="key">Key</param>
        public async Task ListRemoveAsync(string key)
        {
            await RedisServer.RemoveAsync(ListKey + key);
        }
        /// <summary>
        /// 删除全部数据
        /// </summary>
        public async Task RemoveAllAsync()
        {

            // Clears everything RedisServer can reach, across all prefixes and any other users of
            // the same store.
            await RedisServer.RemoveAllAsync();

        }
        /// <summary>
        /// 删除全部数据
        /// </summary>
        public async Task RemoveAllAsync(string key)
        {

            // Deletes the raw key as given, with no prefix added, so a caller must pass the full
            // stored name such as "Str_" + name.
            await RedisServer.RemoveAsync(key);

        }

    }
}
