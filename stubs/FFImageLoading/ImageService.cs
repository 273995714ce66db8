// Stand-in for the core of FFImageLoading, which the package registry does not serve: the image
// cache that the image views of FFImageLoading.Forms load through, keyed by file path, resource
// name or address. Invalidating an entry drops it and tells the views showing it to load it again.
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using FFImageLoading.Cache;

namespace FFImageLoading.Cache
{
    public enum CacheType { Memory, Disk, All }
}

namespace FFImageLoading
{
    public class ImageService
    {
        readonly ConcurrentDictionary<string, Task<byte[]>> cache = new ConcurrentDictionary<string, Task<byte[]>>();

        public static ImageService Instance { get; } = new ImageService();

        /// <summary>
        /// Raised with the key of each dropped entry.
        /// </summary>
        public event Action<string> CacheEntryInvalidated;

        /// <summary>
        /// The cached bytes of key, loaded by load the first time.
        /// </summary>
        public Task<byte[]> GetAsync(string key, Func<Task<byte[]>> load)
        {
            return cache.GetOrAdd(key, k => load());
        }

        /// <summary>
        /// Drops the entry of key; with removeSimilar also the entries whose keys begin with it.
        /// </summary>
        public Task InvalidateCacheEntryAsync(string key, CacheType cacheType, bool removeSimilar = false)
        {
            foreach (var cached in cache.Keys)
            {
                if (cached == key || (removeSimilar && cached.StartsWith(key, StringComparison.Ordinal)))
                {
                    cache.TryRemove(cached, out _);
                    CacheEntryInvalidated?.Invoke(cached);
                }
            }
            return Task.CompletedTask;
        }
    }
}
