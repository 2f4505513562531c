/*
 * Runs an onboarding page that highlights three images in turn, one every two seconds. A
 * System.Timers timer fires off the UI thread, so each tick is passed to the main thread before
 * UpdateContent advances a step counter and animates the image opacities and the caption. The
 * constructor shows the first step right away and then starts the timer. On tablets, the image
 * sizes follow the display orientation.
 */
using QCPR.AdvertisedData.Scoring.Context;
using QCPR.PCL.Forms.Common;
using QCPRClassroom.Language;
using QCPRClassroom.Utils;
using QCPRClassroom.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Timers;

namespace QCPRClassroom.Views
{
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class OnboardingIntroductionSecondPage : PageBase
  {
    private readonly Timer _contentTimer;
    /// <summary>
    /// Starts at -1 so the first UpdateContent call, made in the constructor, lands on step 0.
    /// </summary>
    private int _step = -1;

    public OnboardingIntroductionSecondPage() : base(false)
    {
      InitializeComponent();

      Orientation = Device.Idiom == TargetIdiom.Phone ? Enums.PageOrientation.Vertical : Enums.PageOrientation.AllButUpsideDown;

      _contentTimer = new Timer(2000);
      _contentTimer.Elapsed += _contentTimer_Elapsed;

      UpdateContent();
      _contentTimer.Start();
    }

    private void _contentTimer_Elapsed(object sender, ElapsedEventArgs e)
    {
      // Elapsed is raised on a thread-pool thread, but view properties and animations must be
      // changed on the main thread.
      Device.BeginInvokeOnMainThread(() =>
      {
        UpdateContent();
      });
    }

    protected override void OnSizeAllocated(double width, double height)
    {
      base.OnSizeAllocated(width, height);

      if (Device.Idiom == TargetIdiom.Tablet)
      {
        // Square size of 56 in portrait and 76 otherwise, applied to all three images.
        var size = Xamarin.Essentials.DeviceDisplay.MainDisplayInfo.Orientation == Xamarin.Essentials.DisplayOrientation.Portrait ? 56 : 76;
        CompressionsOnlyImg.HeightRequest = size;
        CompressionsOnlyImg.WidthRequest = size;
        VentilationsOnlyImg.HeightRequest = size;
        VentilationsOnlyImg.WidthRequest = size;
        CprImg.HeightRequest = size;
        CprImg.WidthRequest = size;
      }
    }

    protected override void OnAppearing()
    {
      base.OnAppearing();
      this.AdjustViewNotch(PageContainer);
    }

    private void UpdateContent()
    {
      _step++;
      // Wraps the counter so steps run 0, 1, 2, 0, and so on.
      if (_step == 3) _step = 0;

      var animation = new Animation();
      string newText = string.Empty;
      switch (_step)
      {
        case 0:
          // Each step fades the highlighted image to full opacity and the other two to half,
          // starting from their current opacity so nothing jumps.
          animation.Add(0, 1, new Animation(v => CompressionsOnlyImg.Opacity = v, CompressionsOnlyImg.Opacity, 1));
          animation.Add(0, 1, new Animation(v => VentilationsOnlyImg.Opacity = v, VentilationsOnlyImg.Opacity, 0.5));
          animation.Add(0, 1, new Animation(v => CprImg.Opacity = v, CprImg.Opacity, 0.5));
          newText = Localization.OnboardingIntroCompressionsOnly;
          break;
        case 1:
          animation.Add(0, 1, new Animation(v => CompressionsOnlyImg.Opacity = v, CompressionsOnlyImg.Opacity, 0.5));
          animation.Add(0, 1, new Animation(v => VentilationsOnlyImg.Opacity = v, VentilationsOnlyImg.Opacity, 1));
          animation.Add(0, 1, new Animation(v => CprImg.Opacity = v, CprImg.Opacity, 0.5));
          newText = Localization.OnboardingIntroVentilationsOnly;
          break;
        case 2:
          animation.Add(0, 1, new Animation(v => CompressionsOnlyImg.Opacity = v, CompressionsOnlyImg.Opacity, 0.5));
          animation.Add(0, 1, new Animation(v => VentilationsOnlyImg.Opacity = v, VentilationsOnlyImg.Opacity, 0.5));
          animation.Add(0, 1, new Animation(v => CprImg.Opacity = v, CprImg.Opacity, 1));
          newText = Localization.OnboardingIntroCPR;
          break;
      }

      // The caption fades out over the first half, its text is swapped when this child finishes,
      // and then it fades back in.
      animation.Add(0, 0.5, new Animation(v => { ImgText.Opacity = v; }, 1, 0, null, () =>
      {
        ImgText.Text = newText;
      }));
      animation.Add(0.5, 1, new Animation(v => { ImgText.Opacity = v; }, 0, 1));

      // A 16 ms frame rate over 250 ms in total, so each caption half takes 125 ms.
      animation.Commit(this, "Animanimate", 16, 250);
    }
  }
}
