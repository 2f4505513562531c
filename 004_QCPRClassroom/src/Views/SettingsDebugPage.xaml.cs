/*
 * Shows an animated congratulations overlay whenever the bound view model raises
 * CongratulationButtonPressed, subscribing when the binding context is set and unsubscribing when
 * the page disappears.
 */
using System;
using Zalrevel.PCL.Common.Helpers;
using QCPRClassroom.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QCPRClassroom.Controls.Sessions.Debrief.ViewComponents;

namespace QCPRClassroom.Views
{
	public partial class SettingsDebugPage : PageBase
	{
		private SettingsDebugPageViewModel _settingsDebugPageViewModel;

		public SettingsDebugPage ()
		{
			InitializeComponent ();
		}

		protected override void OnBindingContextChanged()
		{
			base.OnBindingContextChanged();
			_settingsDebugPageViewModel = (SettingsDebugPageViewModel)BindingContext;
			if (_settingsDebugPageViewModel != null)
			{
				// Removing before adding keeps a single subscription when the context is set
				// again, so one press shows one overlay.
				_settingsDebugPageViewModel.CongratulationButtonPressed -= ShowCongratulationOverlay;
				_settingsDebugPageViewModel.CongratulationButtonPressed += ShowCongratulationOverlay;
			}
		}

		private async void ShowCongratulationOverlay(object sender, EventArgs args)
		{
			try
			{
				var congratulationsOverlay = new CongratulationsOverlay();

				// With every value proportional, a width and height of 1 stretch the overlay
				// across the whole layout.
				MainLayout.Children.Add(congratulationsOverlay, new Rectangle(1, 1, 1, 1),
					AbsoluteLayoutFlags.All);
				await congratulationsOverlay.Animate();
				// The overlay is removed only after the animation completes, and stays in place if
				// Animate throws.
				MainLayout.Children.Remove(congratulationsOverlay);
			}
			catch (Exception exception)
			{
				Log.Error(exception.Message, exception, "00", null);
			}
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			_settingsDebugPageViewModel.CongratulationButtonPressed -= ShowCongratulationOverlay;
		}
	}
}
