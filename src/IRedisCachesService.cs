using System;
using System.Collections.Generic;

using NormeLor.Frame.Core.Services;

using System.Threading.Tasks;
using NormeLor.Frame.Core.Common;
using NormeLor.Frame.Core.Redis;

namespace NormeLor.Service.Plugin.Caches
{
    /// <summary>
    /// Contract for the Redis helpers. Each group of methods is tied to one key prefix in
    /// RedisCachesService, so data written by one group can't be read by another.
    /// </summary>
    public interface IRedisCachesService: IServiceBase
    {
        #region 单确使用
        /// <summary>
        /// 单确放入
        /// </summary>
        /// <param name="name">Key</param>
        /// <param name="value">真正计数用的key</param>
        /// <param name="cardinal">设定值</param>
        /// <returns></returns>
        Task HashAtomSetAsync(string name, string value, long cardinal = 0, bool IsRemoveAll = true);
        /// <summary>
        /// 单确自减
        /// </summary>
        /// <param name="name">Key</param>
        /// <param name="value">真正计数用的key</param>
        /// <param name="cardinal">减去数量</param>
        /// <returns>返回减后的数值</returns>
        Task<long> HashAtomDecrementAddAsync(string name, string value, long cardinal = 1, bool IsRemoveAll = true);
        /// <summary>
        /// 单确自增
        /// </summary>
        /// <param name="name">Key</param>
        /// <param name="value">真正计数用的key</param>
        /// <param name="cardinal">增加数量</param>
        /// <returns>返回增加后的数值</returns>
        Task<long> HashAtomIncrementAddAsync(string name, string value, long cardinal = 1, bool IsRemoveAll = true);
        /// <summary>
        /// 单确删除
        /// </summary>
        /// <param name="name">Key</param>
        /// <param name="value">真正计数用的key</param>
        Task HashAtomRemoveAsync(string name, string value);
        /// <summary>
        /// 单确数量
        /// </summary>
        /// <param name="name">Key</param>
        /// <param name="value">真正计数用的key</param>
        Task<long> HashAtomShowAsync(string name, string value, long defVal = -10000);
        /// <summary>
        /// 单确数量与值对比
        /// </summary>
        /// <param name="name">Key</param>
        /// <param name="value">真正计数用的key</param>
        Task<bool> HashAtomCheckAsync(string name, string value, long max);
        /// <summary>
        /// 单确存取按天
        /// </summary>
        /// <param name="name">Key</param>
        /// <param name="value">真正计数用的key</param>
        /// <returns></returns>
        Task HashAtomDaySetAsync(string name, string value, long cardinal = 0, bool IsRemoveAll = true);
        /// <summary>
        /// 单确自减按天
        /// </summary>
        /// <param name="name">Key</param>
        /// <param name="value">真正计数用的key</param>
        /// <param name="cardinal">减去数量</param>
        /// <returns>返回减后的数值</returns>
        Task<long> HashAtomDayDecrementAddAsync(string name, string value, long cardinal = 1, bool IsRemoveAll = true);
        /// <summary>
        /// 单确自增按天
        /// </summary>
        /// <param name="name">Key</param>
        /// <param name="value">真正计数用的key</param>
        /// <param name="cardinal">增加数量</param>
        /// <returns>返回增加后的数值</returns>
        Task<long> HashAtomDayIncrementAddAsync(string name, string value, long cardinal = 1, bool IsRemoveAll = true);
        /// <summary>
        /// 单确数量按天
        /// </summary>
        /// <param name="name">Key</param>
        /// <param name="value">真正计数用的key</param>
        Task<long> HashAtomDayShowAsync(string name, string value, long defVal = -10000);
        /// <summary>
        /// 单确数量与值对比按天
        /// </summary>
        /// <param name="name">Key</param>
        /// <param name="value">真正计数用的key</param>
        Task<bool> HashAtomDayCheckAsync(string name, string value, long max);
        /// <summary>
        /// 单确删除按天
        /// </summary>
        /// <param name="name">Key</param>
        /// <param name="value">真正计数用的key</param>
        Task HashAtomDayDeleteAsync(string name, string value);
        #endregion
        #region 哈希使用
        /// <summary>
        /// 哈系放入
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="name">name</param>
        /// <param name="value"></param>
        /// <returns></returns>
        Task HashAddAsync(string key, string name, object obj, bool IsRemoveAll = true);
        /// <summary>
        /// 哈系放入
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="name">name</param>
        /// <param name="value"></param>
        /// <returns></returns>
        Task HashAddAsync(string key, string name, string obj, bool IsRemoveAll = true);
        /// <summary>
        /// 哈系读取
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="key">name</param>
        /// <returns></returns>
        Task<T> HashGetAsync<T>(string key, string name, T defVal);
        /// <summary>
        /// 哈系是否存在指定值
        /// </summary>
        /// <param name="Key">Key</param>
        /// <param name="name">name</param>
        /// <returns></returns>
        Task<bool> HashExistsAsync(string key, string name);
        /// <summary>
        /// 哈系删除
        /// </summary>
        /// <param name="Key">Key</param>
        /// <param name="name">name</param>
        /// <returns></returns>
        Task HashDeleteAsync(string key, string name);
        /// <summary>
        /// 哈系根据键值指定前缀删除值
        /// </summary>
        /// <param name="Key">Key</param>
        /// <param name="name">name</param>
        /// <returns></returns>
        Task HashDeletePrefixAsync(string key, string prefix);
        /// <summary>
        /// 哈系删除Key
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        Task HashRemoveAsync(string key);
        #endregion
        #region 哈系按天存取
        /// <summary>
        /// 哈系放入按天存取
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="name">name</param>
        /// <param name="value"></param>
        /// <returns></returns>
        Task HashDayAddAsync(string key, string name, object obj, bool IsRemoveAll = true);
        /// <summary>
        /// 哈系放入按天存取
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="name">name</param>
        /// <param name="value"></param>
        /// <returns></returns>
        Task HashDayAddAsync(string key, string name, string obj, bool IsRemoveAll = true);
        /// <summary>
        /// 哈系读取按天存取
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="key">name</param>
        /// <returns></returns>
        Task<T> HashDayGetAsync<T>(string key, string name, T defVal);
        /// <summary>
        /// 哈系删除按天存取
        /// </summary>
        /// <param name="Key">Key</param>
        /// <param name="name">name</param>
        /// <returns></returns>
        Task HashDayDeleteAsync(string key, string name);
        /// <summary>
        /// 哈系根据键值指定前缀删除值
        /// </summary>
        /// <param name="Key">Key</param>
        /// <param name="name">name</param>
        /// <returns></returns>
        Task HashDayDeletePrefixAsync(string key, string prefix);
        /// <summary>
        /// 哈系按天存取是否存在指定值
        /// </summary>
        /// <param name="Key">Key</param>
        /// <param name="name">name</param>
        /// <returns></returns>
        Task<bool> HashDayExistsAsync(string key, string name);
        /// <summary>
        /// 哈系删除Key
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        Task HashDayRemoveAsync(string key);
        #endregion
        #region 哈系放入按分钟存取
        /// <summary>
        /// 哈系放入按分钟存取
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="name">name</param>
        /// <param name="value"></param>
        Task HashMinutehAddAsync(string key, string name, string objObject, int Minute, bool IsRemoveAll = true);
        /// <summary>
        /// 哈系放入按分钟存取
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="name">name</param>
        /// <param name="value"></param>
        Task HashMinutehAddAsync(string key, string name, object objObject, int Minute, bool IsRemoveAll = true);
        /// <summary>
        /// 哈系读取按分钟存取
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="key">name</param>
        /// <returns></returns>
        Task<T> HashMinutehGetAsync<T>(string key, string name, T defVal);
        /// <summary>
        /// 哈系删除按分钟存取
        /// </summary>
        /// <param name="Key">Key</param>
        /// <param name="name">name</param>
        /// <returns></returns>
        Task HashMinutehRemoveAsync(string key, string name);
        #endregion

        #region String key-value值使用
        /// <summary>
        /// 添加string类型的值
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="objObject">object实例</param>
        Task StringAddAsync(string key, string objObject, int seconds = 60, bool IsRemoveAll = true);
        /// <summary>
        /// 添加string类型的值
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="objObject">object实例</param>
        Task StringAddAsync(string key, object objObject, int seconds = 60, bool IsRemoveAll = true);

        /// <summary>
        /// 读取string类型的值
        /// </summary>
        /// <param name="key">Key</param>
        ///<param name="defVal">值</param>
        /// <returns></returns>
        Task<T> StringGetAsync<T>(string key, T defVal);
        /// <summary>
        /// 删除string类型的值
        /// </summary>
        /// <param name="key">Key</param>
        Task StringRemoveAsync(string key);
        #endregion
        #region HashSet使用
        /// <summary>
        /// 添加hashset类型的值
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="objObject">object实例</param>
        Task SetAddAsync(string key, object objObject, bool IsRemoveAll = true);
        /// <summary>
        /// 添加hashset类型的值
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="objObject">object实例</param>
        Task SetAddAsync(string key, string objObject, bool IsRemoveAll = true);
        /// <summary>
        /// 读取hashset类型的值
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="defVal">默认值</param>
        /// <returns></returns>
        Task<IList<T>> SetGetAsync<T>(string key, T defVal);
        /// <summary>
        /// 删除hashset类型的值
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="name">name</param>
        /// <returns></returns>
        Task<bool> SetRemoveAsync(string key, string name);
        #endregion
        #region 队列List使用
        /// <summary>
        /// 添加list类型的值
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="objObject">object实例</param>
        Task ListAddAsync(string key, string objObject, bool IsRemoveAll = true);
        /// <summary>
        /// 添加list类型的值
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="objObject">object实例</param>
        Task ListAddAsync(string key, object objObject, bool IsRemoveAll = true);
        /// <summary>
        /// 根据范围读取list类型的值
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="start">开始</param>
        /// <param name="stop">结束</param>
        /// <param name="defVal">默认值，生成T实例的依据(new T())</param>
        /// <returns>List实例</returns>
        Task<IList<T>> ListGetAsync<T>(string key, T defVal, long start = 0, long stop = -1);
        /// <summary>
        /// 根据范围读取list类型的值并Del
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="start">开始</param>
        /// <param name="stop">结束</param>
        /// <param name="defVal">默认值，生成T实例的依据(new T())</param>
        /// <returns>List实例</returns>
        Task<IList<T>> ListGetDeleteAsync<T>(string key, T defVal, long start = 0, long stop = -1);

        /// <summary>
        /// 添加list类型的值，保证不超过上限(Right)
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="objObject">object实例</param>
        Task ListAddRangeAsync(string key, IEnumerable<object> ObjectList, bool IsRemoveAll = true);
        /// <summary>
        /// 添加list类型的值，保证不超过上限(Right)
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="objObject">object实例</param>
        Task ListAddRangeAsync(string key, IEnumerable<string> ObjectList, bool IsRemoveAll = true);
        /// <summary>
        /// 弹出list第一个值并删除
        /// </summary>
        /// <param name="key">Key</param>
        /// <param name="defVal">默认值，生成T实例的依据(new T())</param>
        Task<T> ListPopAsync<T>(string key, T defVal);
        /// <summary>
        /// 删除list类型的值
        /// </summary>
        /// <param name="key">Key</param>
        Task ListRemoveAsync(string key);
        /// <summary>
        /// 删除全部数据
        /// </summary>
        Task RemoveAllAsync();
        /// <summary>
        /// 删除全部数据
        /// </summary>
        Task RemoveAllAsync(string key);
        #endregion

    }
}
