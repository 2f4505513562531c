/*
 * Plays a celebration over the debrief screen: three stars and a randomly chosen localized message
 * rise from below the page, hold, then drop back out, while a dimmed background fades in and out.
 * Animate drives the whole sequence, awaiting each step in turn. The offsets it computes from the
 * page height are shared by every move step, so they must be set before any translation. Outside
 * design mode the overlay stays hidden until Animate makes it visible.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QCPRClassroom.Language;
using Xamarin.Forms;

namespace QCPRClassroom.Controls.Sessions.Debrief.ViewComponents
{
  public partial class CongratulationsOverlay : AbsoluteLayout
  {
    /// <summary>
    /// Durations are in milliseconds, as the Xamarin.Forms TranslateTo and FadeTo calls below
    /// expect.
    /// </summary>
    private const int MoveUpStarsAnimationTime = 1350;
    private const int MoveDownStarsAnimationTime = 900;
    private const int OverlayAnimationTime = 500;
    private const int CongratulationAnimationTime = 1050;
    private const int PauseBetweenAnimations = 1000;
    private const double BackgroundFadeFactor = 0.5;
    private const double TextViewFadeFactor = 0.7;

    private int _starsLocationOffset;
    private int _congratulationsLabelLocationOffset;
    private List<string> _randomCongratulationText;


    public CongratulationsOverlay()
    {
      // The message is chosen once, at construction, so one instance shows the same text on every
      // Animate call.
      _randomCongratulationText = new List<string> { Localization.Congratulations, Localization.Welldone, Localization.Terrific, Localization.Brilliant };

      InitializeComponent();

      if (!DesignMode.IsDesignModeEnabled)
      {
        IsVisible = false;
      }

      congratulationsLabel.Text = GetRandomCongratulationText();
    }

    public async Task Animate()
    {
      setOffsetForStarAndLabel();

      await MoveOutsideOfView();
      ResetOpacity();
      await FadeInView();
      await MoveUp();
      await PauseAnimation();
      await MoveDown();
      await ResetPositon();
      ResetOpacity();
    }

    private void setOffsetForStarAndLabel()
    {
      // The offsets are read from the current page height on every call, so the elements start
      // just below the visible area. For example, a height of 800 puts the stars 800 down and the
      // label 700 down.
      _starsLocationOffset = (int) Application.Current.MainPage.Height;
      _congratulationsLabelLocationOffset = _starsLocationOffset - 100;
    }

    private Task FadeInView()
    {
      IsVisible = true;
      // This fade is not awaited. The background keeps fading for its full 500 ms while the stars
      // start rising after the 200 ms delay.
      overlayBackground.FadeTo(BackgroundFadeFactor, OverlayAnimationTime, Easing.Linear);
      return Task.Delay(200);
    }

    private Task PauseAnimation()
    {
      return Task.Delay(PauseBetweenAnimations);
    }

    private Task MoveUp()
    {
      var starAnimation = Task.WhenAll(
        star1.TranslateTo(0, 0, MoveUpStarsAnimationTime, Easing.SpringOut),
        star2.TranslateTo(0, 0, MoveUpStarsAnimationTime, Easing.SpringOut),
        star3.TranslateTo(0, 0, MoveUpStarsAnimationTime, Easing.SpringOut)
      );

      var textAnimation = Task.WhenAll(
        congratulationsLabel.TranslateTo(0, 0, CongratulationAnimationTime, Easing.SpringOut),
        frameBackground.FadeTo(TextViewFadeFactor, MoveUpStarsAnimationTime, Easing.Linear)
      );

      return Task.WhenAll(starAnimation, textAnimation);
    }

    private Task MoveDown()
    {
      var starAnimation = Task.WhenAll(
        star1.TranslateTo(0, _starsLocationOffset, MoveDownStarsAnimationTime, Easing.SpringIn),
        star2.TranslateTo(star3.X - star2.X, _starsLocationOffset, MoveDownStarsAnimationTime, Easing.SpringIn),
        star3.TranslateTo(star2.X - star3.X, _starsLocationOffset, MoveDownStarsAnimationTime, Easing.SpringIn)
      );

      var textAnimation = Task.WhenAll(
        congratulationsLabel.TranslateTo(0, _congratulationsLabelLocationOffset, CongratulationAnimationTime, Easing.SpringIn),
        frameBackground.FadeTo(0, MoveUpStarsAnimationTime, Easing.Linear)
      );
      return Task.WhenAll(starAnimation, textAnimation);
    }

    // instantly move the stars + test to outside of the user sight
    private Task MoveOutsideOfView()
    {
      return Task.WhenAll(
        congratulationsLabel.TranslateTo(0, _congratulationsLabelLocationOffset, 0),
        star1.TranslateTo(0, _starsLocationOffset, 0),
        star2.TranslateTo(0, _starsLocationOffset, 0),
        star3.TranslateTo(0, _starsLocationOffset, 0)
      );
    }

    private async Task ResetPositon()
    {
      // This method hides the overlay first, then clears the sideways shift of star2 and star3
      // left by MoveDown. Star1 needs no reset because it never moved sideways.
      IsVisible = false;

      await Task.WhenAll(
        star2.TranslateTo(0, _starsLocationOffset, 0),
        star3.TranslateTo(0, _starsLocationOffset, 0)
      );

      await overlayBackground.FadeTo(0, OverlayAnimationTime, Easing.Linear);
    }

    public void ResetOpacity()
    {
      frameBackground.Opacity = 0;
      overlayBackground.Opacity = 0;
    }

    private string GetRandomCongratulationText()
    {
      var randomEngine = new Random();
      // The upper bound of Random.Next is exclusive, so the index is always within the four
      // entries.
      return _randomCongratulationText[randomEngine.Next(0, _randomCongratulationText.Count)];
    }
  }
}
