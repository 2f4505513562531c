/*
 * Code-behind for a XAML-compiled button deriving from BaseTransparentButton, whose constructor
 * only loads its markup.
 */
using QCPRClassroom.Styles;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QCPRClassroom.Controls.Buttons
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DangerButton : BaseTransparentButton
    {
        public DangerButton()
        {
            InitializeComponent();
        }
    }
}
