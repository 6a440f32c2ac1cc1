// Stand-in for the NormeLor framework's memory cache (NormeLor.Frame.Core.Common.MemoryCache):
// one shared Microsoft.Extensions.Caching.Memory cache behind the members the caching module calls.
using Microsoft.Extensions.Caching.Memory;
using Store = Microsoft.Extensions.Caching.Memory.MemoryCache;

namespace NormeLor.Frame.Core.Common.MemoryCache
{
    public static class MemoryCacheStaticService
    {
        private static Store cache = new(new MemoryCacheOptions());

        public static T Get<T>(string key) => cache.Get<T>(key);

        public static void Set(string key, object value, int seconds) => cache.Set(key, value, TimeSpan.FromSeconds(seconds));

        public static void Remove(string key) => cache.Remove(key);

        public static void RemoveAll(IList<string> keys)
        {
            foreach (var key in keys)
                cache.Remove(key);
        }

        /// <summary>
        /// Drops every entry: the cache is disposed and an empty one takes its place.
        /// </summary>
        public static void Dispose() => Interlocked.Exchange(ref cache, new Store(new MemoryCacheOptions())).Dispose();
    }
}
