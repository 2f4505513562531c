using Prism.Navigation;
using QCPRClassroom.Constants;
using QCPRClassroom.Enums;
using QCPRClassroom.ViewModels;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QCPRClassroom.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : PageBase
    {
        public SettingsPage()
        {
            InitializeComponent();
            // Phones are locked to portrait; other idioms, tablets included, may rotate, so the
            // size handler below must react to orientation.
            Orientation = Device.Idiom == TargetIdiom.Phone ? PageOrientation.Portrait : PageOrientation.Both;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            // Runs on every size allocation, rotation included, so margins and label lines are
            // recomputed each time the layout changes.
            base.OnSizeAllocated(width, height);
            // Only tablets get the orientation-dependent outer margin from AppConstants; phones
            // keep whatever margin MainGrid has.
            if (Device.Idiom == TargetIdiom.Tablet)
            {
                this.MainGrid.Margin = Xamarin.Essentials.DeviceDisplay.MainDisplayInfo.Orientation == Xamarin.Essentials.DisplayOrientation.Portrait ? AppConstants.GridDefaultBorderProtrait32 : AppConstants.GridDefaultBorderLanscape72;
            }

            // Orientation comes from the device display rather than width and height; portrait
            // lets the learner title wrap to two lines.
            LearnerTitleLabel.MaxLines = Xamarin.Essentials.DeviceDisplay.MainDisplayInfo.Orientation == Xamarin.Essentials.DisplayOrientation.Portrait ? 2 : 1;
            // Landscape adds 10 of bottom margin under the version label, portrait none.
            AppVersionLabel.Margin = Xamarin.Essentials.DeviceDisplay.MainDisplayInfo.Orientation == Xamarin.Essentials.DisplayOrientation.Portrait ? new Thickness(0) : new Thickness(0,0,0,10);
        }

        // The see-through row button that is pressed gets the highlight, not the page.
        private void button_Pressed(object sender, EventArgs e)
        {
            ((Button)sender).BackgroundColor = Color.FromHex("#313E4E");
            ((Button)sender).Opacity = 0.7;
        }
        /// <summary>
        /// Releasing undoes the pressed highlight.
        /// </summary>
        private void button_Released(object sender, EventArgs e)
        {
            ((Button)sender).BackgroundColor = Color.Transparent;
            ((Button)sender).Opacity = 0;
        }
        /// <summary>
        /// Losing focus clears the highlight the same way as a release.
        /// </summary>
        private void button_Unfocused(object sender, FocusEventArgs e)
        {
            ((Button)sender).BackgroundColor = Color.Transparent;
            ((Button)sender).Opacity = 0;
        }
    }
}
