/*
 * A Frame-based label whose bindable TextColor and FontSize are forwarded to other targets when
 * they change. TextColor goes straight to the inner textLabel. FontSize goes to
 * Zalrevel.Accessibility.Text.SetDefaultFontSize, with the frame itself as the target. Text is
 * stored as a bindable property with no change callback in this class.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QCPRClassroom.Styles;
using Zalrevel.Accessibility;

namespace QCPRClassroom.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RoundedLabel : Frame
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(RoundedLabel), "Hallaisen");

        public string Text
        {
            set { SetValue(TextProperty, value); }
            get { return (string)GetValue(TextProperty); }
        }

        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(RoundedLabel), 16d, propertyChanged: FontSizePropertyChanged);

        public double FontSize
        {
            set { SetValue(FontSizeProperty, value); }
            get { return (double)GetValue(FontSizeProperty); }
        }

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(RoundedLabel), Color.White, propertyChanged: TextColorPropertyChanged);

        public Color TextColor
        {
            set { SetValue(TextColorProperty, value); }
            get { return (Color)GetValue(TextColorProperty); }
        }        

        /// <summary>
        /// Runs on each TextColor change, including changes that come through a binding, and copies
        /// the new colour onto the inner label.
        /// </summary>
        static void TextColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as RoundedLabel).textLabel.TextColor = (Color)newValue;
        }

        static void FontSizePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            Zalrevel.Accessibility.Text.SetDefaultFontSize(bindable as RoundedLabel, (double)newValue);
        }

        public RoundedLabel()
        {
            InitializeComponent();
            // This is set after InitializeComponent, so the generated child controls exist before
            // any change callback can run.
            FontSize = 16;

            // Only in the designer preview, this fills the inner label with the same placeholder
            // that Text uses as its default.
            if (DesignMode.IsDesignModeEnabled)
                textLabel.Text = "Hallaisen";
        }
    }
}
