// Stand-in for FFImageLoading.Forms.CachedImage: a Xamarin.Forms Image with the loading options the app sets.
using FFImageLoading.Cache;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    /// <summary>
    /// An image view. The loading options are kept; the image itself is the Xamarin.Forms Image's.
    /// </summary>
    public class CachedImage : Image
    {
        /// <summary>Whether the image is scaled down to the view's size when loaded.</summary>
        public static readonly BindableProperty DownsampleToViewSizeProperty =
            BindableProperty.Create(nameof(DownsampleToViewSize), typeof(bool), typeof(CachedImage), false);

        /// <summary>Milliseconds to wait before loading.</summary>
        public static readonly BindableProperty LoadingDelayProperty =
            BindableProperty.Create(nameof(LoadingDelay), typeof(int), typeof(CachedImage), 0);

        /// <summary>Whether a loaded image fades in.</summary>
        public static readonly BindableProperty FadeAnimationEnabledProperty =
            BindableProperty.Create(nameof(FadeAnimationEnabled), typeof(bool), typeof(CachedImage), true);

        /// <summary>Whether an image from the cache fades in too.</summary>
        public static readonly BindableProperty FadeAnimationForCachedImagesProperty =
            BindableProperty.Create(nameof(FadeAnimationForCachedImages), typeof(bool), typeof(CachedImage), true);

        /// <summary>Which caches keep the image.</summary>
        public static readonly BindableProperty CacheTypeProperty =
            BindableProperty.Create(nameof(CacheType), typeof(CacheType), typeof(CachedImage), CacheType.All);

        /// <summary>Whether the image is scaled down to the view's size when loaded.</summary>
        public bool DownsampleToViewSize
        {
            get => (bool)GetValue(DownsampleToViewSizeProperty);
            set => SetValue(DownsampleToViewSizeProperty, value);
        }

        /// <summary>Milliseconds to wait before loading.</summary>
        public int LoadingDelay
        {
            get => (int)GetValue(LoadingDelayProperty);
            set => SetValue(LoadingDelayProperty, value);
        }

        /// <summary>Whether a loaded image fades in.</summary>
        public bool FadeAnimationEnabled
        {
            get => (bool)GetValue(FadeAnimationEnabledProperty);
            set => SetValue(FadeAnimationEnabledProperty, value);
        }

        /// <summary>Whether an image from the cache fades in too.</summary>
        public bool FadeAnimationForCachedImages
        {
            get => (bool)GetValue(FadeAnimationForCachedImagesProperty);
            set => SetValue(FadeAnimationForCachedImagesProperty, value);
        }

        /// <summary>Which caches keep the image.</summary>
        public CacheType CacheType
        {
            get => (CacheType)GetValue(CacheTypeProperty);
            set => SetValue(CacheTypeProperty, value);
        }
    }
}
