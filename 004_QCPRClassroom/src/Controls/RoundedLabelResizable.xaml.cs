/*
 * A Frame-based label that forwards its bindable Text, TextColor, FontAttr and FontSize to the
 * inner contentLabel through change callbacks. The font size is applied through
 * Zalrevel.Accessibility.Text.SetDefaultFontSize. On each size allocation it sets its corner
 * radius to half its height, so the frame keeps fully rounded ends at any height it is given.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Zalrevel.Accessibility;

namespace QCPRClassroom.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RoundedLabelResizable : Frame
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(RoundedLabelResizable), "Hallaisen", propertyChanged: TextPropertyChanged);

        public string Text
        {
            set { SetValue(TextProperty, value); }
            get { return (string)GetValue(TextProperty); }
        }

        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(RoundedLabelResizable), 16d, propertyChanged: FontSizePropertyChanged);

        public double FontSize
        {
            set { SetValue(FontSizeProperty, value); }
            get { return (double)GetValue(FontSizeProperty); }
        }

        /// <summary>
        /// Registered under the name FontAttr, matching the CLR property below, so XAML and
        /// bindings refer to it as FontAttr.
        /// </summary>
        public static readonly BindableProperty FontAttributesProperty =
            BindableProperty.Create(nameof(FontAttr), typeof(FontAttributes), typeof(RoundedLabelResizable), FontAttributes.None, propertyChanged: FontAttributesPropertyChanged);

        public FontAttributes FontAttr
        {
            set { SetValue(FontAttributesProperty, value); }
            get { return (FontAttributes)GetValue(FontAttributesProperty); }
        }

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(RoundedLabelResizable), Color.White, propertyChanged: TextColorPropertyChanged);

        public Color TextColor
        {
            set { SetValue(TextColorProperty, value); }
            get { return (Color)GetValue(TextColorProperty); }
        }

        static void TextColorPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as RoundedLabelResizable).contentLabel.TextColor = (Color)newValue;
        }

        static void FontAttributesPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as RoundedLabelResizable).contentLabel.FontAttributes = (FontAttributes)newValue;
        }

        static void FontSizePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Unlike RoundedLabel, which passes the frame itself, this passes the inner label as
            // the target for the size.
            Zalrevel.Accessibility.Text.SetDefaultFontSize((bindable as RoundedLabelResizable).contentLabel, (double)newValue);
        }

        static void TextPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var rounded = bindable as RoundedLabelResizable;

            // A null value leaves the previous text in place instead of clearing it, and the label
            // check skips the update when the child control does not exist yet.
            if (rounded != null && rounded.contentLabel != null && newValue != null)
                rounded.contentLabel.Text = newValue.ToString();
        }

        public RoundedLabelResizable()
        {
            InitializeComponent();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Heights of 4 or less leave the current corner radius unchanged.
            if (height > 4) 
            {
                // Half the height turns the short sides into semicircles; for example, a label 40
                // units high gets a corner radius of 20.
                double cornerRadius = height / 2;
                this.CornerRadius = (float)cornerRadius;
            }
        }       
    }
}
