/*
 * Shows progress as a full-size coloured box slid in from the left: it starts hidden one width to
 * the left, and each Progress change animates it rightwards to match.
 */
namespace QCPRClassroom.Controls
{
    using QCPRClassroom.Styles;
    using Xamarin.Forms;
    public class SettingsUpdateFirmwareProgressBarControl : AbsoluteLayout
    {
        public static readonly BindableProperty ProgressProperty = BindableProperty.Create(
            "Progress",
            typeof(double),
            typeof(SettingsUpdateFirmwareProgressBarControl),
            0.0,
            BindingMode.OneWay,
            propertyChanged: ProgressPropertyChanged);

        public double Progress { get; set; }

        /// <summary>
        /// Runs when ProgressProperty changes through SetValue or a binding, and passes the new
        /// value on.
        /// </summary>
        private static void ProgressPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var control = (SettingsUpdateFirmwareProgressBarControl)bindable;
            control.UpdateProgress((double)newValue);
        }

        BoxView _progressIndicator;
        public SettingsUpdateFirmwareProgressBarControl()
        {
            _progressIndicator = new BoxView 
            { 
                Color = DebriefStyle.Colors.ActionColor,
                IsVisible = false,
            };

            Children.Add(_progressIndicator, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.SizeProportional);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Parks the box one full width left of the layout, so none of it shows.
            _progressIndicator.TranslationX = 0.0 - Width;
        }

        private void UpdateProgress(double newProgress)
        {
            _progressIndicator.IsVisible = true;
            // Progress is a fraction of Width: with Width 200 and progress 0.25, -200 + 50 = -150,
            // which leaves 50 units of the box showing.
            var translationX = 0.0 - Width + (newProgress * Width);
            _progressIndicator.TranslateTo(translationX, 0.0, 250);
        }
    }
}
