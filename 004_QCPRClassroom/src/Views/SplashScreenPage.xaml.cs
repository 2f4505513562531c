/*
 * XAML-backed page deriving from PageBase; its markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QCPRClassroom.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SplashScreenPage : PageBase
    {
        public SplashScreenPage()
        {
            // Builds the XAML-declared content before any named elements are used.
            InitializeComponent();
        }
    }
}
