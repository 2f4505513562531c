using QCPRClassroom.Helpers;
using QCPRClassroom.Language;
using QCPRClassroom.Services.Analytics;
using QCPRClassroom.Services.Manikins;
using QCPRClassroom.Services.Settings;
using Prism.Navigation;
using QCPRClassroom.Views.Popup;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QCPRClassroom.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]

	public partial class SettingsPage : PageBase
	{
		/// <summary>
		/// View model is wired by Prism through the XAML.
		/// </summary>
		public SettingsPage()
		{
			InitializeComponent();
		}
	}
}
