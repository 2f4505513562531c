/*
 * Code-behind for a XAML-defined view; the constructor only loads its compiled markup.
 */
namespace QCPRClassroom.Controls
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsUpdateManikinNumberControl : ContentView
    {
        public SettingsUpdateManikinNumberControl()
        {
            InitializeComponent();
        }
    }
}
