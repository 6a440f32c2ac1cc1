using System.Threading.Tasks;
using NormeLor.Frame.Core.Common.MemoryCache;
using NormeLor.Frame.Core.Services;
namespace NormeLor.Service.Plugin.Caches.Implementation
{
    /// <summary>
    /// 二级缓存
    /// </summary>
    public class GeneralCacheServer : ServiceBase, IGeneralCacheServer
    {
        /// <summary>
        /// In-memory implementation of IGeneralCacheServer backed by the static
        /// MemoryCacheStaticService, so every instance shares one store.
        /// </summary>
        public GeneralCacheServer()
        {

        }
        /// <summary>
        /// 获取缓存
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="Key"></param>
        /// <returns></returns>
        public async Task<T> GetAsync<T>(string Key)
        {
            // Delegates with default(T) as the fallback value.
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
            // A miss returns def. Task.FromResult wraps the synchronous
            // call so it fits the async interface.
            return await Task.FromResult(MemoryCacheStaticService.Get<object>(Key) is T value ? value : def);
        }
        /// <summary>
        /// 设置缓存
        /// </summary>
        /// <param name="Key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public async Task SetAsync(string Key, object value, int second = 60)
        {
            // The default lifetime here is 60 seconds, but calls through IGeneralCacheServer get
            // that interface's default of 600, since optional defaults bind to the static type of
            // the call.
            MemoryCacheStaticService.Set(Key, value, second);
            await Task.CompletedTask;
        }
        /// <summary>
        /// 设置缓存
        /// </summary>
        /// <param name="Key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public async Task SetAsync(string Key, string value, int second = 60)
        {

            MemoryCacheStaticService.Set(Key, value, second);
            await Task.CompletedTask;
        }
        /// <summary>
        /// 删除缓存
        /// </summary>
        /// <param name="Key"></param>
        /// <returns></returns>
        public async Task RemoveAsync(string Key)
        {
            // Removes a single key from the shared static store, which every instance of this
            // class sees.
            MemoryCacheStaticService.Remove(Key);
            await Task.CompletedTask;
        }
        /// <summary>
        /// 删除缓存
        /// </summary>
        /// <param name="Key"></param>
        /// <returns></returns>
        public async Task RemoveAsync(IList<string> Keys)
        {
            // The list is passed straight through with no null or empty check in this method.
            MemoryCacheStaticService.RemoveAll(Keys);
            await Task.CompletedTask;
        }
        /// <summary>
        /// 删除全部缓存
        /// </summary>
        /// <returns></returns>
        public async Task RemoveAllAsync()
        {
            // Clears everything by disposing the shared static cache, which affects every instance
            // of this class.
            MemoryCacheStaticService.Dispose();
            await Task.CompletedTask;
        }
    }
}
