using System;

namespace ValvaTo.Helper.Utils
{
    /// <summary>
    ///     Options to specify the size and quality of the thumbnail.
    /// </summary>
    [Flags]
    public enum ThumbnailOptions
    {
        /// <summary>
        ///     Shrink the bitmap as necessary to fit, preserving its aspect ratio.
        /// </summary>
        None = 0x00,

        /// <summary>
        ///     Return the item only if it is already in memory. Do not extract the item.
        ///     In other words, there is a cache, and if the requested image is not in the cache, then "we don't want to
        ///     extract the image, we just want to return a failure."
        /// </summary>
        InMemoryOnly = 0x02,

        /// <summary>
        ///     Stretch the bitmap if necessary, if it's smaller than the requested size.
        /// </summary>
        BiggerSizeOk = 0x01,

        /// <summary>
        ///     Return only the icon, never the thumbnail.
        /// </summary>
        IconOnly = 0x04,

        /// <summary>
        ///     Return only the thumbnail, never the icon. Thumbnails are
        ///     stored in the file, icons are stored in the application.
        /// </summary>
        ThumbnailOnly = 0x08,

        /// <summary>
        ///     If this flag is set, get the thumbnail from the cache if it's there, but don't go any further, and
        ///     don't create one.
        /// </summary>
        InCacheOnly = 0x10
    }
}
