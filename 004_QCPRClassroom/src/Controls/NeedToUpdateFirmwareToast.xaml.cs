/*
 * A slide-down notice with Yes and No buttons that starts hidden. While it is hidden, each layout
 * pass parks it one full height above its slot. ShowAsync makes it visible on the main thread,
 * raises MessageShown, slides it into view and, unless VoiceOver is running, hides it after five
 * seconds. HideAsync slides it back up, then hides it and raises MessageHide.
 */
using QCPRClassroom.Settings;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace QCPRClassroom.Controls
{
	public partial class NeedToUpdateFirmwareToast : Frame
	{
		public event EventHandler MessageShown;
		public event EventHandler MessageHide;

		public static readonly BindableProperty YesCommandProperty =
			BindableProperty.Create(nameof(YesCommand), typeof(ICommand), typeof(NeedToUpdateFirmwareToast));

		public ICommand YesCommand
		{
			get { return (ICommand)GetValue(YesCommandProperty); }
			set { SetValue(YesCommandProperty, value); }
		}

		public static readonly BindableProperty NoCommandProperty =
			BindableProperty.Create(nameof(NoCommand), typeof(ICommand), typeof(NeedToUpdateFirmwareToast));

		public ICommand NoCommand
		{
			get { return (ICommand)GetValue(NoCommandProperty); }
			set { SetValue(NoCommandProperty, value); }
		}

		public NeedToUpdateFirmwareToast()
		{
			InitializeComponent();
			YesButton.Pressed += YesButton_Pressed;
			NoButton.Pressed += NoButton_Pressed;
			IsVisible = false;
		}

		private double _maxVisibleHeight;

		public async Task HideAsync()
		{
			// Moves up by its current height, back to the parked offset that OnSizeAllocated sets.
			await this.TranslateTo(0, -this.Height, 500);
			Device.BeginInvokeOnMainThread(() =>
			{
				this.IsVisible = false;
			});
			MessageHide?.Invoke(this, EventArgs.Empty);
		}

		public async Task ShowAsync()
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				IsVisible = true;
				MessageShown?.Invoke(this, EventArgs.Empty);
			});
			// The target is minus CornerRadius rather than zero, so with a radius of 8 the frame
			// rests 8 units above its slot.
			await this.TranslateTo(0, 0 - CornerRadius, 500);
			// With VoiceOver running there is no auto-hide, so only a button or an outside
			// HideAsync call dismisses it.
			if(!Settings.Settings.IsVoiceOverRunning)
			{
				await Task.Delay(5000);
				await HideAsync();
			}
		}

		protected override void OnSizeAllocated(double width, double height)
		{
			base.OnSizeAllocated(width, height);
			if (width > 0 && height > 0)
			{
				_maxVisibleHeight = height - CornerRadius;
				// On each real layout pass while hidden, the toast is parked a full height above
				// its slot.
				if (!IsVisible)
				{
					TranslationY = -height;
				}
			}
		}

		private void YesButton_Pressed(object sender, EventArgs e)
		{
			// The command gets a null parameter, and the hide below starts without being awaited.
			YesCommand?.Execute(null);
			HideAsync();
		}

		private void NoButton_Pressed(object sender, EventArgs e)
		{
			NoCommand?.Execute(null);
			HideAsync();
		}
	}
}
