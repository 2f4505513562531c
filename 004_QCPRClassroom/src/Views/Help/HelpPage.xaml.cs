/*
 * Code-behind for a modal help page that picks its orientation by device type, closes itself from
 * an event handler, and recomputes the grid margin and list column count on every size change.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using QCPRClassroom.Constants;

namespace QCPRClassroom.Views.Help
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HelpPage : PageBase
    {
        public HelpPage()
        {
            InitializeComponent();

            // Phones are held in portrait; every other idiom, tablets included, gets landscape.
            Orientation = Device.Idiom == TargetIdiom.Phone ? Enums.PageOrientation.Portrait : Enums.PageOrientation.Landscape;
        }

        void TriggerExitPage(System.Object sender, System.EventArgs e)
        {
            // Assumes the page was pushed modally; the returned task is not awaited.
            Navigation.PopModalAsync();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Runs on each size change, including rotation, so tablets follow the current display
            // orientation: portrait gives 4 columns, landscape gives 5.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                MainGrid.Margin = DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Portrait ? AppConstants.GridDefaultBorderProtrait32 : AppConstants.GridDefaultBorderLanscape72;
                FlowList.FlowColumnCount = DeviceDisplay.MainDisplayInfo.Orientation == DisplayOrientation.Portrait ? 4 : 5;
            }
            else
            {
                // Other idioms get a fixed margin and 4 columns whatever the orientation.
                MainGrid.Margin = new Thickness(33, 0, 33, 0);
                FlowList.FlowColumnCount = 4;
            }
        }
    }
}
