/*
 * Provides a templated group picker whose selected group is a two-way bindable string, set through
 * the read-only SelectGroup command that the constructor creates. Changing NumberOfGroups to more
 * than one animates WidthRequest from 0 to a width scaled from a base of 180 by the ratio of the
 * new count to the first count seen. That first count and the base width are static, so every
 * instance of the control shares them.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QCPRClassroom.Controls.Buttons.GroupSelectorButton
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GroupSelectionButton : TemplatedView
    {
        public static readonly BindableProperty SelectedGroupProperty = BindableProperty.Create("SelectedGroup",
            typeof(string),
            typeof(GroupSelectionButton),
            "A", BindingMode.TwoWay);

        public static readonly BindableProperty NumberOfGroupsProperty = BindableProperty.Create("NumberOfGroups",
            typeof(int), typeof(GroupSelectionButton), 3, BindingMode.OneWay,
            propertyChanged: NumberOfGroupsPropertyChanged);

        public static readonly BindablePropertyKey SelectGroupPropertyKey = BindableProperty.CreateReadOnly(
            nameof(SelectGroup), typeof(ICommand), typeof(GroupSelectionButton), default(ICommand));

        public static readonly BindableProperty SelectGroupProperty = SelectGroupPropertyKey.BindableProperty;

        public GroupSelectionButton()
        {
            InitializeComponent();
            // The property key only allows a private set, so the command is created here; its
            // string parameter becomes SelectedGroup through SetGroup.
            SelectGroup = new Command<string>(SetGroup);
        }

        public string SelectedGroup
        {
            get => (string) GetValue(SelectedGroupProperty);
            set => SetValue(SelectedGroupProperty, value);
        }

        public int NumberOfGroups
        {
            get => (int) GetValue(NumberOfGroupsProperty);
            set => SetValue(NumberOfGroupsProperty, value);
        }

        public ICommand SelectGroup
        {
            get => (ICommand) GetValue(SelectGroupProperty);
            private set => SetValue(SelectGroupPropertyKey, value);
        }

        private void SetGroup(string group)
        {
            SelectedGroup = group;
        }

        private static double initialWidth = 180;
        private static int initialNumberOfGroups = 0;

        private static double CalculateNewWidth(double elementWidth, int newNumberOfGroups)
        {
            // The first count passed in becomes the reference for every later call.
            if (initialNumberOfGroups == 0) initialNumberOfGroups = newNumberOfGroups;
            if (elementWidth > 0 && initialWidth <= 0) initialWidth = elementWidth;


            // With a reference of 3, a change to 2 gives 180 / 3 * 2 = 120; with a reference of 2,
            // a change to 3 gives 180 / 2 * 3 = 270. Any count other than 2 takes the lower
            // branches.
            if (newNumberOfGroups == 2)
            {
                if (initialNumberOfGroups == 3)
                {
                    return (initialWidth / 3) * 2;
                }

                return initialWidth;
            }

            if (initialNumberOfGroups == 3)
            {
                return initialWidth;
            }

            return (initialWidth / 2) * 3;
        }

        private static void NumberOfGroupsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var element = (GroupSelectionButton) bindable;

            // Counts of one or less leave the width as it is.
            if ((int) newValue <= 1) return;

            // Each change restarts the width at 0 and grows it to the computed value over 300 ms.
            new Animation(
                    d => element.WidthRequest = d,
                    0,
                    CalculateNewWidth(element.Width, (int) newValue)
                )
                .Commit(
                    element,
                    "BarGraph",
                    rate: 1,
                    length: 300
                );
        }
    }
}
