using System.Collections.Generic;
using System.Threading.Tasks;

namespace NormeLor.Service.Plugin.Caches
{
    /// <summary>
    /// 二级缓存
    /// </summary>
    public interface IGeneralCacheServer
    {
        /// <summary>
        /// 获取缓存
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="Key"></param>
        /// <returns></returns>
        Task<T> GetAsync<T>(string Key);
        /// <summary>
        /// 获取缓存
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="Key"></param>
        /// <returns></returns>
        Task<T> GetAsync<T>(string Key, T def);

        /// <summary>
        /// 设置缓存
        /// </summary>
        /// <param name="Key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        Task SetAsync(string Key, string value, int second = 600);
        /// <summary>
        /// 设置缓存
        /// </summary>
        /// <param name="Key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        Task SetAsync(string Key, object value, int second = 600);
        /// <summary>
        /// 删除缓存
        /// </summary>
        /// <param name="Key"></param>
        /// <returns></returns>
        Task RemoveAsync(string Key);
        /// <summary>
        /// 删除缓存
        /// </summary>
        /// <param name="Key"></param>
        /// <returns></returns>
        Task RemoveAsync(IList<string> Keys);
        /// <summary>
        /// 删除全部缓存
        /// </summary>
        /// <returns></returns>
        Task RemoveAllAsync();
    }
}
