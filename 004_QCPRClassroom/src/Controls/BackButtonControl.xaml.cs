/*
 * Code-behind for a Button subclass whose look is defined in its compiled XAML; the constructor
 * only loads that markup.
 */
using QCPRClassroom.Language;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace QCPRClassroom.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BackButtonControl : Button
	{
        public BackButtonControl()
		{
			InitializeComponent ();
		}
	}
}
