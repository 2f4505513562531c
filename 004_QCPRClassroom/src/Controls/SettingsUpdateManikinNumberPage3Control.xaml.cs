/*
 * Xamarin.Forms view whose content comes entirely from its XAML markup.
 */
using Xamarin.Forms;

namespace QCPRClassroom.Controls
{
	public partial class SettingsUpdateManikinNumberPage3Control : ContentView
	{
		public SettingsUpdateManikinNumberPage3Control()
		{
			// Builds the XAML-declared children; without it the view stays empty.
			InitializeComponent();
		}
	}
}
