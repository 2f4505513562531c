/*
 * Xamarin.Forms button built from compiled XAML, with a settable color property that defaults to
 * the debrief style's grid border color.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QCPRClassroom.Controls.Buttons
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseTransparentButton : Button
    {
        public Color DisabledButtonTextColor { get; set; } = Styles.DebriefStyle.Colors.GridBorderColor;

        public BaseTransparentButton()
        {
            // Applies the properties set in this control's compiled XAML to the button.
            InitializeComponent();
        }
    }
}
