/*
 * Code-behind for a Xamarin.Forms view whose layout is declared in XAML and compiled at build
 * time.
 */
using QCPRClassroom.Language;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QCPRClassroom.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsUpdateManikinNumberPage1Control : ContentView
    {
        public SettingsUpdateManikinNumberPage1Control()
        {
            // Creates the elements declared in XAML, so none of them exist before this call
            // returns.
            InitializeComponent();
        }
    }
}
