/*
 * Stores general cache entries as fields of Redis hashes through the minute-based hash methods of
 * IRedisCachesService. Each method first maps its key to a hash name and a field. A key with
 * exactly one '$' and text on both sides, such as "user$42", goes to hash "user", field "42". Any
 * other key, such as "42", "$42" or "a$b$c", becomes a field of the hash "General". Expiry is
 * passed on in whole minutes.
 */
using NormeLor.Frame.Core.Services;
using System.Collections.Concurrent;

namespace NormeLor.Service.Plugin.Caches.Implementation
{
    /// <summary>
    /// 二级缓存
    /// </summary>
    public class GeneralRedisServer : ServiceBase, IGeneralCacheServer
    {
        /// <summary>
        /// Injected store that every method forwards to.
        /// </summary>
        private readonly IRedisCachesService redisCachesService;
        /// <summary>
        /// Hash name used for any key that does not split into two non-empty parts.
        /// </summary>
        private readonly string RedisKey = "General";
        public GeneralRedisServer(IRedisCachesService _redisCachesService)
        {
            redisCachesService = _redisCachesService;
        }
        
        #region 键值缓存，但是没有时间域
        private static readonly ConcurrentDictionary<string, byte> _localSentKeys = new();
        #endregion
        /// <summary>
        /// 获取缓存
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="Key"></param>
        /// <returns></returns>
        public async Task<T> GetAsync<T>(string Key)
        {
            return await this.GetAsync<T>(Key, default(T));
        }
        /// <summary>
        /// 获取缓存
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="Key"></param>
        /// <returns></returns>
        public async Task<T> GetAsync<T>(string Key, T def)
        {
            // A null Key throws here. Split gives one more part than there are '$' signs, so "a$b"
            // yields two parts, while "a$b$c" yields three and falls back to the default hash.
            string[] keys = Key.Split('$');
            string RedisKeys = RedisKey;
            string RedisKeyChild = Key;
            if (keys.Length == 2 && !string.IsNullOrEmpty(keys[0]) && !string.IsNullOrEmpty(keys[1]))
            {
                RedisKeys = keys[0];
                RedisKeyChild = keys[1];
            }
            // Reads must split the key the same way SetAsync does, or they look in a different
            // hash.
            return await redisCachesService.HashMinutehGetAsync(RedisKeys, RedisKeyChild, def);
        }
        /// <summary>
        /// 设置缓存
        /// </summary>
        /// <param name="Key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public async Task SetAsync(string Key, string value, int second = 600)
        {
            string[] keys = Key.Split('$');
            string RedisKeys = RedisKey;
            string RedisKeyChild = Key;
            if (keys.Length == 2 && !string.IsNullOrEmpty(keys[0]) && !string.IsNullOrEmpty(keys[1]))
            {
                RedisKeys = keys[0];
                RedisKeyChild = keys[1];
            }
            // Integer division drops leftover seconds, and the one-minute floor stops short or
            // non-positive times from becoming zero: 600 gives 10, 90 gives 1, and 30 or 0 give 1.
            // RedisCachesService multiplies minutes by 60 again, so a request for 90 seconds is
            // stored for 60.
            int Minute = second / 60 > 0 ? second / 60 : 1;
            await redisCachesService.HashMinutehAddAsync(RedisKeys, RedisKeyChild, value, Minute);
        }
        /// <summary>
        /// 设置缓存
        /// </summary>
        /// <param name="Key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public async Task SetAsync(string Key, object value, int second = 600)
        {
            string[] keys = Key.Split('$');
            string RedisKeys = RedisKey;
            string RedisKeyChild = Key;
            if (keys.Length == 2 && !string.IsNullOrEmpty(keys[0]) && !string.IsNullOrEmpty(keys[1]))
            {
                RedisKeys = keys[0];
                RedisKeyChild = keys[1];
            }
            // Same minute conversion as the string overload.
            int Minute = second / 60 > 0 ? second / 60 : 1;
            await redisCachesService.HashMinutehAddAsync(RedisKeys, RedisKeyChild, value, Minute);
        }
        /// <summary>
        /// 删除缓存
        /// </summary>
        /// <param name="Key"></param>
        /// <returns></returns>
        public async Task RemoveAsync(string Key)
        {
            string[] keys = Key.Split('$');
            string RedisKeys = RedisKey;
            string RedisKeyChild = Key;
            if (keys.Length == 2 && !string.IsNullOrEmpty(keys[0]) && !string.IsNullOrEmpty(keys[1]))
            {
                RedisKeys = keys[0];
                RedisKeyChild = keys[1];
            }
            // Uses the same key split as SetAsync, so the removal targets the field that was
            // written.
            await redisCachesService.HashMinutehRemoveAsync(RedisKeys, RedisKeyChild);
        }
        /// <summary>
        /// 删除缓存
        /// </summary>
        /// <param name="Key"></param>
        /// <returns></returns>
        public async Task RemoveAsync(IList<string> Keys)
        {
            // A null or empty list does nothing. Otherwise keys are removed one at a time in list
            // order, each through the single-key overload and its own split.
            if (Keys != null && Keys.Count > 0)
            {
                foreach(var val in Keys)
                {
                    await RemoveAsync(val);
                }
            }
        }
        /// <summary>
        /// 删除全部缓存
        /// </summary>
        /// <returns></returns>
        public async Task RemoveAllAsync()
        {
            // Not scoped to the "General" hash or to '$' hash names; what gets cleared is decided
            // by RedisServer.RemoveAllAsync.
            await redisCachesService.RemoveAllAsync();
        }
    }
}
