/*
 * A content view whose children are built from its paired XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QCPRClassroom.Controls
{
	public partial class SettingsUpdateManikinNumberPage2Control : ContentView
	{
		public SettingsUpdateManikinNumberPage2Control()
		{
			// This builds the XAML-declared children; without it the view stays empty.
			InitializeComponent ();
		}
	}
}
