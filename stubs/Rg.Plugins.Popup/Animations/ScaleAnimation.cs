// Stand-in for Rg.Plugins.Popup: the settings of a popup's scale-in/scale-out animation, set from XAML.
using Rg.Plugins.Popup.Enums;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Animations
{
    /// <summary>Scales and moves a popup in and out.</summary>
    public class ScaleAnimation
    {
        /// <summary>Gets or sets where the popup moves in from.</summary>
        public MoveAnimationOptions PositionIn { get; set; }

        /// <summary>Gets or sets where the popup moves out to.</summary>
        public MoveAnimationOptions PositionOut { get; set; }

        /// <summary>Gets or sets the scale the popup starts from.</summary>
        public double ScaleIn { get; set; }

        /// <summary>Gets or sets the scale the popup ends at.</summary>
        public double ScaleOut { get; set; }

        /// <summary>Gets or sets the duration in, in milliseconds.</summary>
        public uint DurationIn { get; set; }

        /// <summary>Gets or sets the duration out, in milliseconds.</summary>
        public uint DurationOut { get; set; }

        /// <summary>Gets or sets the easing in.</summary>
        public Easing EasingIn { get; set; }

        /// <summary>Gets or sets the easing out.</summary>
        public Easing EasingOut { get; set; }

        /// <summary>Gets or sets whether the background fades too.</summary>
        public bool HasBackgroundAnimation { get; set; }
    }
}
