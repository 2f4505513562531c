/*
 * Resets the page's main grid margin whenever Xamarin.Forms allocates a new size, choosing between
 * a portrait and a landscape border constant.
 */
using QCPRClassroom.Constants;
using QCPRClassroom.Controls;
using QCPRClassroom.Language;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace QCPRClassroom.Views.UploadedCoursesStatus
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UploadedCoursesStatusPage : PageBase
	{
		public UploadedCoursesStatusPage()
        {
            InitializeComponent();
        }
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Reads the device orientation rather than comparing width and height, so any value
            // other than Portrait, including an unknown orientation, falls through to the
            // landscape margin.
            MainGrid.Margin = DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Portrait ? AppConstants.GridDefaultBorderProtrait32 : AppConstants.GridDefaultBorderLanscape72;
        }
    }
}
