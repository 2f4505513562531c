/*
 * Two-choice segmented control. An outer Frame wraps an inner Frame, which holds a horizontal
 * StackLayout of two tappable Labels. Setting SelectedIndex styles the chosen label with a white
 * background and classroom-colored text and gives the other the reverse. It also updates the
 * accessibility help text and raises no event. Tapping the inactive label sets SelectedIndex and
 * then raises SelectedIndexChanged. OnSizeAllocated derives font size and corner radii from the
 * allocated height.
 */
using System;
using System.Windows.Input;
using QCPRClassroom.Styles;
using Xamarin.Forms;

namespace QCPRClassroom.Controls.Buttons
{
    public class ToggleButtons : Frame
    {
        private Frame _innerFrame;
        private readonly Label _label1;
        private readonly Label _label2;
        private static Color InactiveForegroundColor = Color.White;
        private static Color ActiveForegroundColor = DebriefStyle.Colors.ClassroomBackground;
        private static Color InactiveBackgroundColor = DebriefStyle.Colors.ClassroomBackground;
        private static Color ActiveBackgroundColor = Color.White;
        /// <summary>
        /// Only 0 and 1 highlight a label, and any other value leaves both styled inactive.
        /// </summary>
        private int _selectedIndex;
        public event EventHandler<int> SelectedIndexChanged;

        /* SELECTED INDEX */

        public int SelectedIndex
        {
            get => _selectedIndex;
            set
            {
                _selectedIndex = value;

                // Both labels are restyled on every set, so the previously active one is always
                // cleared.
                ToggleSelected(_label1, _selectedIndex == 0);
                ToggleSelected(_label2, _selectedIndex == 1);
            }
        }

        public Label Label1 => _label1;
        public Label Label2 => _label2;

        private void ToggleSelected(Label label, bool isActive)
        {
            label.TextColor = isActive ? ActiveForegroundColor : InactiveForegroundColor;
            label.BackgroundColor = isActive ? ActiveBackgroundColor : InactiveBackgroundColor;
            AutomationProperties.SetHelpText(label, isActive ? "is selected" : "");
        }
        
        public static readonly BindableProperty CommandProperty = BindableProperty.Create("Command",
            typeof(ICommand),
            typeof(ToggleButtons),
            null, BindingMode.OneWayToSource);

        /* COMMANDS */

        public ICommand Command
        {
            get => (ICommand) GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }
        public ToggleButtons()
        {
            IsClippedToBounds = true;
            HasShadow = false;
            Padding = 0;
            // The white outer background shows as a 2-unit ring around the inner frame once
            // OnSizeAllocated sets Padding to 2.
            BackgroundColor = InactiveForegroundColor;

            var horizontalStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 0  //must be set to 0 for android
            };
            
            // GetChoiceLabel's tap closure reads _label1 only when tapped, so assigning the field
            // after creation is fine.
            _label1 = GetChoiceLabel();
            horizontalStackLayout.Children.Add(_label1);

            _label2 = GetChoiceLabel();
            horizontalStackLayout.Children.Add(_label2);

            _innerFrame = new Frame
            {
                IsClippedToBounds = true,
                Padding = 0,
                HasShadow = false,
                Content = horizontalStackLayout
            };

            // Must follow creation of both labels, because the setter styles each one.
            SelectedIndex = 0;

            Content = _innerFrame;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // Heights of 4 or less are ignored, leaving padding at 0 and default font sizes.
            if (height > 4)
            {
                // For a height of 40, the font size and outer radius are 20 and the inner radius
                // is 19, slightly tighter so it nests inside the 2-unit padding.
                var fontSize = height / 2;
                _label1.FontSize = fontSize;
                _label2.FontSize = fontSize;
                CornerRadius = (float)fontSize;
                Padding = new Thickness(2);
                _innerFrame.CornerRadius = CornerRadius - 1;
            }
        }

        private Label GetChoiceLabel()
        {
            var label = new Label
            {
                Text = " ", //zero width space for android
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            // Each closure captures its own label, so LabelTapped knows which choice was touched.
            label.GestureRecognizers.Add(new TapGestureRecognizer
            {
                Command = new Command(() =>
                {
                    this.LabelTapped(label);
                })
            });
            
            return label;
        }

        private void LabelTapped(Label label)
        {
            // The active state is read from the label's text color. Tapping the already selected
            // label therefore changes nothing and raises no event.
            if (label.TextColor == InactiveForegroundColor)
            {
                // Any label other than _label1 maps to index 1.
                var selectedIndex = label == _label1 ? 0 : 1;
                this.SelectedIndex = selectedIndex;
                this.SelectedIndexChanged?.Invoke(this, selectedIndex);
            }
       }
    }
}
