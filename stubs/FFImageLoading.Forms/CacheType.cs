// Stand-in for FFImageLoading.Cache.CacheType: which caches keep a loaded image.
namespace FFImageLoading.Cache
{
    /// <summary>
    /// Which caches keep a loaded image.
    /// </summary>
    public enum CacheType
    {
        /// <summary>Memory only.</summary>
        Memory,

        /// <summary>Disk only.</summary>
        Disk,

        /// <summary>Memory and disk.</summary>
        All
    }
}
