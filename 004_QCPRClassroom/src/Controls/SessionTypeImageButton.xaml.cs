/*
 * A Xamarin.Forms control that shows a session type as a selectable image with an optional count
 * dot, and describes its state to screen readers. Bindable properties hold the session type,
 * colours, dot visibility and text, selection state and a command. Changes to the session type or
 * the selection rebuild the automation name and help text. Any property change after MainContainer
 * is set does the same. The text is built from SessionType, DotText, IsSelected and IsEnabled.
 */
using System.Runtime.CompilerServices;
using System.Windows.Input;
using QCPR.AdvertisedData.Scoring.Context;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using AutomationProperties = Xamarin.Forms.AutomationProperties;
using SessionType = QCPR.AdvertisedData.Scoring.Context.SessionType;

namespace QCPRClassroom.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SessionTypeImageButton
    {
        /// <summary>
        /// Compression is the default. The change callback runs only when the value actually
        /// changes, so a button left at Compression gets its accessibility text from another
        /// trigger, such as IsSelected or OnPropertyChanged.
        /// </summary>
        public static readonly BindableProperty SessionTypeProperty = BindableProperty.Create(nameof(SessionType), typeof(SessionType), typeof(SessionTypeImage), SessionType.Compression, propertyChanged: SessionTypePropertyChanged);
        public static readonly BindableProperty CircleColorProperty = BindableProperty.Create(nameof(CircleColor), typeof(Color), typeof(SessionTypeImage), Color.Gray);
        public static readonly BindableProperty SelectedCircleColorProperty = BindableProperty.Create(nameof(SelectedCircleColor), typeof(Color), typeof(SessionTypeImage), Color.Gray);
        public static readonly BindableProperty DotColorProperty = BindableProperty.Create(nameof(DotColor), typeof(Color), typeof(SessionTypeImage), Color.FromHex("FF695C"));
        public static readonly BindableProperty ShowDotProperty = BindableProperty.Create(nameof(ShowDot), typeof(bool), typeof(SessionTypeImage), true);
        /// <summary>
        /// DotText also feeds the help text, and only text that parses as a nonzero integer adds a
        /// count to it.
        /// </summary>
        public static readonly BindableProperty DotTextProperty = BindableProperty.Create(nameof(DotText), typeof(string), typeof(SessionTypeImage), "");
        public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create(nameof(IsSelected), typeof(bool), typeof(SessionTypeImage), false, propertyChanged: IsSelectedPropertyChanged);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SessionTypeImageButton));

        public SessionTypeImageButton()
        {
            InitializeComponent();
        }

        public SessionType SessionType
        {
            get => (SessionType) GetValue(SessionTypeProperty);
            set => SetValue(SessionTypeProperty, value);
        }

        private static void SessionTypePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SetAccessabilityText((SessionTypeImageButton) bindable);
        }

        public Color CircleColor
        {
            get => (Color) GetValue(CircleColorProperty);
            set => SetValue(CircleColorProperty, value);
        }
        public Color SelectedCircleColor
        {
            get => (Color) GetValue(SelectedCircleColorProperty);
            set => SetValue(SelectedCircleColorProperty, value);
        }

        public Color DotColor
        {
            get => (Color) GetValue(DotColorProperty);
            set => SetValue(DotColorProperty, value);
        }

        public bool ShowDot
        {
            get => (bool) GetValue(ShowDotProperty);
            set => SetValue(ShowDotProperty, value);
        }

        public string DotText
        {
            get => (string) GetValue(DotTextProperty);
            set => SetValue(DotTextProperty, value);
        }

        public bool IsSelected
        {
            get => (bool) GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        private static void IsSelectedPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            SetAccessabilityText((SessionTypeImageButton) bindable);
        }

        private static void SetAccessabilityText(SessionTypeImageButton view)
        {
            // A failed parse leaves dotInt at 0, so empty or non-numeric DotText is treated like a
            // zero count and the count phrase is dropped.
            int.TryParse(view.DotText, out var dotInt);
            var trainingCountString = dotInt == 0 ? "" : $"{dotInt} session performed ";
            // Example: DotText "3", selected and enabled gives "3 session performed  is selected",
            // with two spaces; DotText "" gives " is selected", with a leading space.
            trainingCountString = view.IsSelected ? $"{trainingCountString} is selected" : $"{trainingCountString} is not selected";
            // The disabled suffix is appended last, so DotText "" with the button unselected and
            // disabled gives " is not selected disabled".
            trainingCountString = view.IsEnabled ? trainingCountString : $"{trainingCountString} disabled";
            // The name combines the session type label with " button", e.g. "CPR button";
            // selection, count and enabled state go only into the help text.
            AutomationProperties.SetName(view, $"{SessionTypeAccessabilityText(view.SessionType)} button");
            AutomationProperties.SetHelpText(view, trainingCountString);
        }

        private static string SessionTypeAccessabilityText(SessionType sessionType)
        {
            switch (sessionType)
            {
                case SessionType.Compression: return "Compression";
                case SessionType.CPR: return "CPR";
                // Any value other than Compression or CPR reads as Ventilation.
                default: return "Ventilation";
            }
        }

        public ICommand Command
        {
            get => (ICommand) GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        /// <summary>
        /// Runs for every property change on the control. This keeps the accessibility text current
        /// for changes such as DotText or IsEnabled, which have no callback of their own.
        /// </summary>
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Skips the refresh while MainContainer is still null.
            if(MainContainer!=null)
                SetAccessabilityText((SessionTypeImageButton)MainContainer);
        }
    }
}
