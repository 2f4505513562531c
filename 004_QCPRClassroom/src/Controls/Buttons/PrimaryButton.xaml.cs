using QCPRClassroom.Styles;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QCPRClassroom.Controls.Buttons
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrimaryButton : BaseTransparentButton
    {
        public PrimaryButton()
        {
            InitializeComponent();
        }
    }
}
