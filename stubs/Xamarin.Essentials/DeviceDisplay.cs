// Stand-in for Xamarin.Essentials DeviceDisplay: the phone's main display, set by the phone host.
using System;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The main display of the phone. The phone host sets <see cref="MainDisplayInfo"/>; a change
    /// raises <see cref="MainDisplayInfoChanged"/>, as turning a real phone does.
    /// </summary>
    public static class DeviceDisplay
    {
        private static readonly object _lock = new object();
        private static DisplayInfo _mainDisplayInfo = new DisplayInfo(1080, 1920, 3, DisplayOrientation.Portrait);

        /// <summary>
        /// Raised after <see cref="MainDisplayInfo"/> took a different value.
        /// </summary>
        public static event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged;

        /// <summary>
        /// The main display: size in pixels, density and orientation. Set by the phone host
        /// (default: a 1080 x 1920 portrait phone).
        /// </summary>
        public static DisplayInfo MainDisplayInfo
        {
            get
            {
                lock (_lock)
                {
                    return _mainDisplayInfo;
                }
            }
            set
            {
                lock (_lock)
                {
                    if (_mainDisplayInfo.Equals(value))
                    {
                        return;
                    }

                    _mainDisplayInfo = value;
                }

                MainDisplayInfoChanged?.Invoke(null, new DisplayInfoChangedEventArgs(value));
            }
        }
    }

    /// <summary>
    /// Size, density and orientation of a display.
    /// </summary>
    public readonly struct DisplayInfo : IEquatable<DisplayInfo>
    {
        /// <summary>
        /// Creates the description of a display.
        /// </summary>
        public DisplayInfo(double width, double height, double density, DisplayOrientation orientation)
        {
            Width = width;
            Height = height;
            Density = density;
            Orientation = orientation;
        }

        /// <summary>
        /// Width in pixels.
        /// </summary>
        public double Width { get; }

        /// <summary>
        /// Height in pixels.
        /// </summary>
        public double Height { get; }

        /// <summary>
        /// Pixels per device-independent unit.
        /// </summary>
        public double Density { get; }

        /// <summary>
        /// Portrait or landscape.
        /// </summary>
        public DisplayOrientation Orientation { get; }

        /// <inheritdoc />
        public bool Equals(DisplayInfo other) =>
            Width.Equals(other.Width) && Height.Equals(other.Height) && Density.Equals(other.Density) && Orientation == other.Orientation;

        /// <inheritdoc />
        public override bool Equals(object obj) => obj is DisplayInfo other && Equals(other);

        /// <inheritdoc />
        public override int GetHashCode() => (Width, Height, Density, Orientation).GetHashCode();

        /// <inheritdoc />
        public override string ToString() => $"{Width}x{Height} @{Density} {Orientation}";
    }

    /// <summary>
    /// Orientation of a display.
    /// </summary>
    public enum DisplayOrientation
    {
        /// <summary>Not known.</summary>
        Unknown,

        /// <summary>Taller than wide.</summary>
        Portrait,

        /// <summary>Wider than tall.</summary>
        Landscape
    }

    /// <summary>
    /// Carries the display after a change.
    /// </summary>
    public class DisplayInfoChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Creates the arguments for a display change.
        /// </summary>
        public DisplayInfoChangedEventArgs(DisplayInfo displayInfo)
        {
            DisplayInfo = displayInfo;
        }

        /// <summary>
        /// The display as it is now.
        /// </summary>
        public DisplayInfo DisplayInfo { get; }
    }
}
