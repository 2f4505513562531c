/*
 * Slides one child view out to the left while another slides in from the right, replaying each
 * time the control becomes visible; hiding it zeroes opacity and hides the incoming view.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QCPRClassroom.Controls
{
	public partial class SettingsUpdateManikinNumberPage4Control : ContentView
	{
		private const int ANIMATION_TIME = 1000;

		private bool _finishedAllocatingSpace;

		public SettingsUpdateManikinNumberPage4Control ()
		{
			InitializeComponent ();

			if (!DesignMode.IsDesignModeEnabled)
			{
				Opacity = 0;
			}

			// Parks the incoming view one screen width to the right; the flag makes later
			// visibility changes skip the one-second fade.
			if (AnimatedIn != null && !_finishedAllocatingSpace)
			{
				AnimatedIn.TranslationX = App.ScreenWidth;
				AnimatedOut.TranslationX = 0;
				_finishedAllocatingSpace = true;
			}
		}

		public async Task AnimateAsync()
		{
			Device.BeginInvokeOnMainThread(async () =>
			{
				await Task.Delay(2000);
				AnimatedIn.IsVisible = true;
				AnimatedOut.TranslateTo(-Width, 0, 2000);
				AnimatedIn.TranslateTo(0, 0, 2000);
			});

			// Runs before the posted animation, which first waits two seconds, so the slide starts
			// from these reset positions.
			ResetPositionOfViews();
		}

		protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			base.OnPropertyChanged(propertyName);

			if (propertyName == "IsVisible")
			{
				if (IsVisible && _finishedAllocatingSpace)
				{
					AnimateAndFade();
				}
				else if (IsVisible)
				{
					this.FadeTo(1, ANIMATION_TIME);
					AnimateAndFade();
				}
				else
				{
					Opacity = 0;
					AnimatedIn.IsVisible = false;
				}
			}
		}

		private void ResetPositionOfViews()
		{
			AnimatedOut.TranslationX = 0;
			AnimatedIn.TranslationX = Width;
			AnimatedIn.IsVisible = false;
		}

		async Task AnimateAndFade()
		{
			// A zero-duration fade makes the control fully opaque at once.
			await this.FadeTo(1, 0);

			await AnimateAsync();
		}
	}
}
