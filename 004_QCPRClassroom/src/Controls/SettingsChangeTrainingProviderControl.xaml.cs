/*
 * A content view whose constructor only builds its children from the paired XAML markup.
 */
using Zalrevel.Accessibility;

using Xamarin.Essentials;
using Xamarin.Forms;

namespace QCPRClassroom.Controls
{
	public partial class SettingsChangeTrainingProviderControl : ContentView
	{
		public SettingsChangeTrainingProviderControl ()
		{
			InitializeComponent ();
		}
	}
}
