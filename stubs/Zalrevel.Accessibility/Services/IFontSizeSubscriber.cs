// Stand-in for Zalrevel.Accessibility.Services.IFontSizeSubscriber: the phone's text-size setting.
using System;

namespace Zalrevel.Accessibility.Services
{
    /// <summary>
    /// The phone's text-size setting.
    /// </summary>
    public interface IFontSizeSubscriber
    {
        /// <summary>
        /// Raised when the user changes the phone's text size.
        /// </summary>
        event EventHandler<FontSizeChangedEventArgs> FontSizeChanged;

        /// <summary>
        /// The phone's text scale (1.0 is normal).
        /// </summary>
        double GetScale();
    }

    /// <summary>
    /// Arguments of a text-size change.
    /// </summary>
    public class FontSizeChangedEventArgs : EventArgs
    {
    }
}
