/*
 * Forwards navigation requests from the shared race helper to Prism navigation, but only while the
 * race page is active, because the handler is attached on arrival and detached on departure. A
 * GoToRaceResult request pushes the result page by name on the main thread. Any other action goes
 * back one page.
 */
using QCPR.Race.Race;
using System;
using Prism.Navigation;
using Xamarin.Forms;

namespace QCPRClassroom.Race
{
  public class RacePageViewModelExtended : RacePageViewModel, INavigationAware
  {
    private RaceNativeFormsHelper _raceNativeFormsHelper;
    private INavigationService _navigationService;

    public RacePageViewModelExtended(RaceNativeFormsHelper raceNativeFormsHelper, INavigationService navigationService) : base(raceNativeFormsHelper)
    {
      _raceNativeFormsHelper = raceNativeFormsHelper;
      _navigationService = navigationService;
    }

    public void OnNavigatedFrom(INavigationParameters parameters)
    {
      // Detaching here stops this page from reacting while another page, such as the result page,
      // sits on top and handles the helper's events itself.
      _raceNativeFormsHelper.OnNavigation -= RaceNativeFormsHelper_OnNavigation;
    }

    public void OnNavigatedTo(INavigationParameters parameters)
    {
      _raceNativeFormsHelper.OnNavigation += RaceNativeFormsHelper_OnNavigation;
    }

    // onNavigation handler
    private void RaceNativeFormsHelper_OnNavigation(object sender, RaceNativeFormsHelperNavigationArgs e)
    {
      if (e.Action == RaceNativeFormsHelperNavigationAction.GoToRaceResult)
      {
        Device.BeginInvokeOnMainThread(() => {
          _navigationService.NavigateAsync("RaceResultPage");
        });
      }
      else
      {
        // Every action other than GoToRaceResult reaches this branch.
        _navigationService.GoBackAsync();
      }
    }
  }
}
