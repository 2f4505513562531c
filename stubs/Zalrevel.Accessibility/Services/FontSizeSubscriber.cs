// Stand-in for the platform implementation of Zalrevel.Accessibility's IFontSizeSubscriber: text scale set by the phone host.
using System;

namespace Zalrevel.Accessibility.Services
{
    /// <summary>
    /// The phone's text-size setting; the phone host changes it with <see cref="Scale"/>.
    /// </summary>
    public class FontSizeSubscriber : IFontSizeSubscriber
    {
        private static double _scale = 1.0;
        private static event EventHandler<FontSizeChangedEventArgs> Changed;

        /// <summary>
        /// Set by the phone host: the phone's text scale (default 1.0). A change raises
        /// <see cref="FontSizeChanged"/>; font sizes set after it use the new scale.
        /// </summary>
        public static double Scale
        {
            get => _scale;
            set
            {
                if (_scale.Equals(value))
                {
                    return;
                }

                _scale = value;
                Changed?.Invoke(null, new FontSizeChangedEventArgs());
            }
        }

        /// <inheritdoc />
        public event EventHandler<FontSizeChangedEventArgs> FontSizeChanged
        {
            add => Changed += value;
            remove => Changed -= value;
        }

        /// <inheritdoc />
        public double GetScale() => Scale;
    }
}
