/*
 * Declares a templated view with four bindable properties for its XAML template to bind to: a
 * session type, a circle colour, a dot colour and a flag for showing the dot. Each CLR property
 * just wraps GetValue and SetValue on its static BindableProperty, so code, styles and bindings
 * share one value store.
 */
using Xamarin.Forms;
using QCPR.AdvertisedData.Scoring.Context;

namespace QCPRClassroom.Controls
{
    public partial class SessionTypeImage : TemplatedView
    {
        public SessionTypeImage()
        {
            // Loads the XAML half of this partial class.
            InitializeComponent();
        }

        /// <summary>
        /// The registered name matches the wrapper property so XAML can bind it by name; unset, it
        /// holds default(SessionType).
        /// </summary>
        public static readonly BindableProperty SessionTypeProperty =
            BindableProperty.Create("SessionType", typeof(QCPR.AdvertisedData.Scoring.Context.SessionType), 
                typeof(SessionTypeImage), default(QCPR.AdvertisedData.Scoring.Context.SessionType));

        public QCPR.AdvertisedData.Scoring.Context.SessionType SessionType
        {
            get => (QCPR.AdvertisedData.Scoring.Context.SessionType)GetValue(SessionTypeProperty);
            set => SetValue(SessionTypeProperty, value);
        }

        public static readonly BindableProperty CircleColorProperty =
            BindableProperty.Create("CircleColor", typeof(Color), typeof(SessionTypeImage), Color.Gray);

        public Color CircleColor
        {
            get => (Color)GetValue(CircleColorProperty);
            set => SetValue(CircleColorProperty, value);
        }

        /// <summary>
        /// The default colour is parsed from a hex string once, when the static field is
        /// initialised.
        /// </summary>
        public static readonly BindableProperty DotColorProperty =
            BindableProperty.Create("DotColor", typeof(Color), typeof(SessionTypeImage), Color.FromHex("FF695C"));

        public Color DotColor
        {
            get => (Color)GetValue(DotColorProperty);
            set => SetValue(DotColorProperty, value);
        }

        /// <summary>
        /// Defaults to true, so the dot shows unless a caller turns it off.
        /// </summary>
        public static readonly BindableProperty ShowDotProperty =
            BindableProperty.Create("ShowDot", typeof(bool), typeof(SessionTypeImage), true);

        public bool ShowDot
        {
            get => (bool)GetValue(ShowDotProperty);
            set => SetValue(ShowDotProperty, value);
        }
    }
}
