/*
 * Controls a settings view with small, medium and large options, and swaps the small and medium
 * buttons between their normal command and a shake animation based on MinimumNumberVisible.
 * CheckEnabledGrids runs whenever that property changes and keeps each button's original command
 * in a field, so the command can be restored when the value drops again. ChangeContentOrientation
 * rebuilds MainControlGrid on its own, moving the same six layouts between a side-by-side column
 * arrangement and a two-row arrangement.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace QCPRClassroom.Controls {
	public partial class SettingsClassroomSetupControl : ContentView {
		/// <summary>
		/// The default is null and CheckEnabledGrids is the change callback, so no button is
		/// altered until an int value is assigned.
		/// </summary>
		public static readonly BindableProperty MinimumNumberVisibleProperty = BindableProperty.Create($"{nameof(MinimumNumberVisible)}",
			typeof(int?), typeof(SettingsClassroomSetupControl), null,
			BindingMode.OneWay, null, CheckEnabledGrids);

		public int? MinimumNumberVisible {
			get { return (int?)GetValue(MinimumNumberVisibleProperty); }
			set {
				SetValue(MinimumNumberVisibleProperty, value);
			}
		}

		/// <summary>
		/// These hold each button's command while its shake handler replaces it, and are put back
		/// once the threshold no longer applies.
		/// </summary>
		private ICommand smallCommand, mediumCommand;
		/// <summary>
		/// A handler is non-null exactly while its button's command is replaced, so it doubles as
		/// the flag that prevents subscribing twice.
		/// </summary>
		private EventHandler smallWiggle, mediumWiggle;

		public SettingsClassroomSetupControl() {
			InitializeComponent();
		}

		/// <summary>
		/// For example, 25 makes only the small button shake (25 &gt; 20, 25 ≤ 30), 35 makes both
		/// shake, and 10 restores any replaced command. A null value fails the pattern match and
		/// leaves everything unchanged.
		/// </summary>
		private static void CheckEnabledGrids(BindableObject bindable, object oldValue, object newValue) {
			SettingsClassroomSetupControl view = (SettingsClassroomSetupControl)bindable;
			if (newValue is int value) {
				if (value > 20) {
					// Without this guard, a second value above 20 would save the already-null
					// Command and lose the original.
					if (view.smallWiggle == null) {
						view.smallCommand = view.SmallButton.Command;
						view.SmallButton.Command = null;
						view.smallWiggle = (s, e) => DoWiggle(view.SmallButton);
						view.SmallButton.Clicked += view.smallWiggle;
					}
				} else if (view.smallWiggle != null) {
					// The same delegate instance stored in the field must be removed before the
					// field is cleared, or the handler would stay attached.
					view.SmallButton.Clicked -= view.smallWiggle;
					view.smallWiggle = null;
					view.SmallButton.Command = view.smallCommand;
				}
				if (value > 30) {
					if (view.mediumWiggle == null) {
						view.mediumCommand = view.MediumButton.Command;
						view.MediumButton.Command = null;
						view.mediumWiggle = (s, e) => DoWiggle(view.MediumButton);
						view.MediumButton.Clicked += view.mediumWiggle;
					}
				} else if (view.mediumWiggle != null) {
					view.MediumButton.Clicked -= view.mediumWiggle;
					view.mediumWiggle = null;
					view.MediumButton.Command = view.mediumCommand;
				}
			}
		}

		/// <summary>
		/// The button moves left and right with shrinking offsets of 15, 10 and 5, spending 50 ms
		/// on each step, about 300 ms in all. The Clicked lambdas do not await the returned task.
		/// </summary>
		static async Task DoWiggle(View view) {
			var timeout = 50u;
			await view.TranslateTo(-15, 0, timeout);
			await view.TranslateTo(15, 0, timeout);
			await view.TranslateTo(-10, 0, timeout);
			await view.TranslateTo(10, 0, timeout);
			await view.TranslateTo(-5, 0, timeout);
			await view.TranslateTo(5, 0, timeout);
			// The last step leaves the view offset by 5, so it is reset to its resting position.
			view.TranslationX = 0;
		}

		/// <summary>
		/// Changes the layout of this widget to either be left-right or under-over depending on if
		/// the tablet is in portrait or landscape
		/// </summary>
		public void ChangeContentOrientation(ItemsLayoutOrientation orientation) {
			// In the vertical arrangement there is one main row holding a nested grid with three
			// rows and two columns: orientation layouts on the left and image layouts on the
			// right.
			if (orientation == ItemsLayoutOrientation.Vertical) {
				// The main grid's row count marks the current arrangement (1 for vertical, 2
				// otherwise), so repeated calls with the same orientation do nothing.
				if (MainControlGrid.RowDefinitions.Count != 1) {
					MainControlGrid.RowDefinitions.Clear();
					MainControlGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(9, GridUnitType.Star) });
					var grid = new Grid();
					grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3, GridUnitType.Star) });
					grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3, GridUnitType.Star) });
					grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3, GridUnitType.Star) });
					grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
					grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
					grid.Children.Add(SmallGridOrientationLayout, 0, 0);
					grid.Children.Add(MediumGridOrientationLayout, 0, 1);
					grid.Children.Add(LargeGridOrientationLayout, 0, 2);
					grid.Children.Add(SmallGridImageLayout, 1, 0);
					grid.Children.Add(MediumGridImageLayout, 1, 1);
					grid.Children.Add(LargeGridImageLayout, 1, 2);
					// Images are left-aligned next to their labels, and the orientation layouts
					// are centered vertically within their rows.
					MediumGridImageLayout.HorizontalOptions = LayoutOptions.StartAndExpand;
					SmallGridImageFrame.HorizontalOptions = LayoutOptions.StartAndExpand;
					MediumGridImageFrame.HorizontalOptions = LayoutOptions.StartAndExpand;
					LargeGridImageFrame.HorizontalOptions = LayoutOptions.StartAndExpand;
					SmallGridOrientationLayout.VerticalOptions = LayoutOptions.CenterAndExpand;
					MediumGridOrientationLayout.VerticalOptions = LayoutOptions.CenterAndExpand;
					LargeGridOrientationLayout.VerticalOptions = LayoutOptions.CenterAndExpand;
					MainControlGrid.Children.Add(grid, 0, 0);
				}
			} else {
				// Star heights of 3 and 9 give the top row a quarter of the height and the bottom
				// row three quarters.
				if (MainControlGrid.RowDefinitions.Count != 2) {
					MainControlGrid.RowDefinitions.Clear();
					MainControlGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3, GridUnitType.Star) });
					MainControlGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(9, GridUnitType.Star) });
					var grid1 = new Grid();
					grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
					grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
					grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
					grid1.Children.Add(SmallGridOrientationLayout, 0, 0);
					grid1.Children.Add(MediumGridOrientationLayout, 1, 0);
					grid1.Children.Add(LargeGridOrientationLayout, 2, 0);
					var grid2 = new Grid();
					grid2.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
					grid2.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
					grid2.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
					grid2.Children.Add(SmallGridImageLayout, 0, 0);
					grid2.Children.Add(MediumGridImageLayout, 1, 0);
					grid2.Children.Add(LargeGridImageLayout, 2, 0);
					MediumGridImageLayout.HorizontalOptions = LayoutOptions.CenterAndExpand;
					SmallGridImageFrame.HorizontalOptions = LayoutOptions.CenterAndExpand;
					MediumGridImageFrame.HorizontalOptions = LayoutOptions.StartAndExpand;
					LargeGridImageFrame.HorizontalOptions = LayoutOptions.CenterAndExpand;
					SmallGridOrientationLayout.VerticalOptions = LayoutOptions.FillAndExpand;
					MediumGridOrientationLayout.VerticalOptions = LayoutOptions.FillAndExpand;
					LargeGridOrientationLayout.VerticalOptions = LayoutOptions.FillAndExpand;
					// grid1 holds the orientation layouts in row 0, and grid2 holds the matching
					// image layouts directly below in row 1.
					MainControlGrid.Children.Add(grid1, 0, 0);
					MainControlGrid.Children.Add(grid2, 0, 1);
				}
			}
		}
	}
}
