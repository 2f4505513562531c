/*
 * A templated control for choosing a vertical or horizontal grid orientation, which also exposes
 * one accessibility label per button saying whether it is selected. The constructor seeds
 * Orientation and both labels from ClassroomGridSettings.GridOrientationSlected. A tap runs
 * SelectOrientationCommand, which calls SelectOrientation to store the value and swap the labels.
 * An outside change to Orientation reaches the same method through the property-changed callback.
 */
using System.Windows.Input;
using QCPRClassroom.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QCPRClassroom.Controls.ClassroomLayout
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrientationPicker : TemplatedView
    {
        /// <summary>
        /// Both label defaults read "not selected", so neither button is announced as selected
        /// until the constructor assigns them.
        /// </summary>
        public static readonly BindableProperty HorizontalOrientationEnabledProperty =
            BindableProperty.Create(nameof(HorizontalOrientationEnabled), typeof(string), typeof(OrientationPicker),
                defaultValue: LandscapeNotEnabled);

        public static readonly BindableProperty VerticalOrientationEnabledProperty =
            BindableProperty.Create(nameof(VerticalOrientationEnabled), typeof(string), typeof(OrientationPicker),
                defaultValue: PortraitNotEnabled);

        /// <summary>
        /// The default of Vertical only applies until the constructor overwrites it from the saved
        /// setting. Two-way, so a tap reaches the view model that saves it; a change from either
        /// side also updates the spoken labels.
        /// </summary>
        public static readonly BindableProperty OrientationProperty =
            BindableProperty.Create(nameof(Orientation), typeof(GridOrientation), typeof(OrientationPicker), defaultValue:GridOrientation.Vertical, defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((OrientationPicker)bindable).SelectOrientation((GridOrientation)newValue));
        
        /// <summary>
        /// Only this class holds the key, so only it can set the command; the template can still
        /// bind to the public property.
        /// </summary>
        private static readonly BindablePropertyKey SelectOrientationCommandPropertyKey =
            BindableProperty.CreateReadOnly(nameof(SelectOrientationCommand), typeof(ICommand),
                typeof(OrientationPicker), null);

        public static readonly BindableProperty SelectOrientationCommandProperty =
            SelectOrientationCommandPropertyKey.BindableProperty;
        public OrientationPicker()
        {
            InitializeComponent();
            SelectOrientationCommand = new Command<GridOrientation>(SelectOrientation);
            // If the saved value equals the Vertical default, no change event fires and the labels
            // keep their defaults. The branch below therefore sets them explicitly either way.
            Orientation = (GridOrientation)ClassroomGridSettings.GridOrientationSlected;
            // Any saved value other than Vertical takes the landscape labels.
            if(ClassroomGridSettings.GridOrientationSlected == (int)GridOrientation.Vertical)
            {
                VerticalOrientationEnabled = PortraitEnabled;
                HorizontalOrientationEnabled = LandscapeNotEnabled;
            }
            else
            {
                VerticalOrientationEnabled = PortraitNotEnabled;
                HorizontalOrientationEnabled = LandscapeEnabled;
            }
        }

        void SelectOrientation(GridOrientation orientation)
        {
            // This raises the change callback, which calls this method again with the same value;
            // that nested SetValue sees no change, so the recursion ends after one level.
            SetValue(OrientationProperty, orientation);
            // Only Horizontal selects landscape; every other value gets the portrait labels.
            if(orientation == GridOrientation.Horizontal)
            {
                VerticalOrientationEnabled = PortraitNotEnabled;
                HorizontalOrientationEnabled = LandscapeEnabled;
            }
            else
            {
                VerticalOrientationEnabled = PortraitEnabled;
                HorizontalOrientationEnabled = LandscapeNotEnabled;
            }
        }

        public string HorizontalOrientationEnabled
        {
            get => (string) GetValue(HorizontalOrientationEnabledProperty);
            private set => SetValue(HorizontalOrientationEnabledProperty, value);
        }

        public string VerticalOrientationEnabled
        {
            get => (string) GetValue(VerticalOrientationEnabledProperty);
            private set => SetValue(VerticalOrientationEnabledProperty, value);
        }

        public GridOrientation Orientation
        {
            get => (GridOrientation)GetValue(OrientationProperty);
            set => SetValue(OrientationProperty, value);
        }
        
        /// <summary>
        /// Its parameter is the GridOrientation that the tapped button passes.
        /// </summary>
        public ICommand SelectOrientationCommand
        {
            get => (ICommand)GetValue(SelectOrientationCommandProperty);
            private set => SetValue(SelectOrientationCommandPropertyKey, value);
        }

        /// <summary>
        /// These strings are announcement text for the two buttons, not flags; they are read
        /// through the two label properties.
        /// </summary>
        private const string PortraitEnabled = "Portrait orientation button selected";
        private const string PortraitNotEnabled = "Portrait orientation button not selected";
        private const string LandscapeEnabled = "Landscape orientation button selected";
        private const string LandscapeNotEnabled = "Landscape orientation button not selected";
    }
}
