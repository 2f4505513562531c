/*
 * Plays a one-shot intro animation. A ribbon springs up from below and leaves upward, then a pill
 * fades in with its title sliding up and its subtitle fading in, and finally the whole content
 * fades out and is hidden.
 */
using System;
using System.Threading.Tasks;
using Zalrevel.Accessibility;


using QCPRClassroom.Language;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QCPRClassroom.Views.Race
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RaceHeatPageIntro : ContentView
    {
        public RaceHeatPageIntro()
        {
            InitializeComponent();

            // Ribbon and pill stay visible only in the designer for previewing.
            if (!DesignMode.IsDesignModeEnabled)
            {
                Ribbon.IsVisible = IntroPill.IsVisible = false;
            }

            pillFrame.SizeChanged += PillFrame_SizeChanged;
        }

        public string PillAccessabilityText => Localization.RaceSelectionScreenIntroTitle + " . " + Localization.RaceSelectionScreenIntroSubTitle;

        private void PillFrame_SizeChanged(object sender, EventArgs e)
        {
            var frame = sender as Frame;
            // Before layout, Height is not positive. For example, a height of 40 gives a radius of
            // 20, which makes fully round ends.
            if (frame.Height > 0)
            {
                frame.CornerRadius = (float)frame.Height / 2;
            }
        }

        public async Task AnimateIntroAndThenDisappearAsync()
        {
            // The ribbon starts below its resting spot by its own height plus half the view's
            // height.
            Ribbon.TranslationY = Ribbon.Height + Height / 2;
            Ribbon.IsVisible = true;
            await Ribbon.TranslateTo(0, 0, 900, Easing.SpringOut);

            await Task.Delay(500);

            await Ribbon.TranslateTo(0, -1 * (Ribbon.Height * 2 + Height / 2), 250);

            IntroPill.Opacity = 0;
            IntroPill.IsVisible = true;

            IntroTitle.TranslationY = 15;

            IntroSubTitle.Opacity = 0;

            await IntroPill.FadeTo(1, 250);

            await Task.Delay(1500);

            // Not awaited, so the title slide runs alongside the subtitle fade.
            IntroTitle.TranslateTo(0, 0, 250);
            await IntroSubTitle.FadeTo(1, 250);

            await Task.Delay(1500);

            await Content.FadeTo(0, 250);
            Content.IsVisible = false;
        }
    }
}
