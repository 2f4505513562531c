/*
 * Turns the two-label toggle into an Individual/Group switch. The constructor gives each label an
 * icon glyph, its font family, a spoken name and a button trait effect. It then forwards the base
 * SelectedIndexChanged event as ActiveModeChanged, casting the index to Mode. Reading ActiveMode
 * maps index 0 to Individual and any other index to Group. Setting it writes SelectedIndex, which
 * restyles the labels but raises no change event, because the base class raises that event only on
 * a tap.
 */
using System;
using System.Windows.Input;
using Zalrevel.Accessibility.Effects;
using Zalrevel.PCL.Common;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace QCPRClassroom.Controls.Buttons
{
    public class GroupIndividualToggleButtons : ToggleButtons
    {
        private Mode _currentMode;
        public event EventHandler<Mode> ActiveModeChanged;
        /// <summary>
        /// Individual = 0 and Group = 1 match the SelectedIndex of Label1 and Label2, so reordering
        /// the members would break the casts to and from int.
        /// </summary>
        public enum Mode { Individual, Group }

        /* ACTIVE MODE */

        public Mode ActiveMode
        {
            get => SelectedIndex == 0 ? Mode.Individual : Mode.Group;
            set
            {
                _currentMode = value;
                SelectedIndex = (int)value;
            }
        }

        /// <summary>
        /// Unlike the base CommandProperty, which is OneWayToSource, this property defaults to
        /// OneWay binding.
        /// </summary>
        public static readonly BindableProperty GroupAndIndividualToggleCommandProperty = BindableProperty.Create("Command",
            typeof(ICommand),
            typeof(GroupIndividualToggleButtons),
            null, BindingMode.OneWay);

        /* COMMANDS */

        public ICommand Command
        {
            get => (ICommand)GetValue(GroupAndIndividualToggleCommandProperty);
            set => SetValue(GroupAndIndividualToggleCommandProperty, value);
        }

        public GroupIndividualToggleButtons()
        {
            Label1.Text = Icon.User.Symbol.ToString();
            Label1.FontFamily = Icon.User.GetFontFamily();
            AutomationProperties.SetName(Label1, "Individual overview");
            Label1.Effects.Add(new ButtonTraitEffect());
            
            Label2.Text = Icon.Users.Symbol.ToString();
            Label2.FontFamily = Icon.Users.GetFontFamily();
            AutomationProperties.SetName(Label2, "Group overview");
            Label2.Effects.Add(new ButtonTraitEffect());

            SelectedIndexChanged += GroupIndividualToggleButtons_SelectedIndexChanged;

            ActiveMode = Mode.Individual;
        }

        private void GroupIndividualToggleButtons_SelectedIndexChanged(object sender, int newIndex)
        {
            ActiveModeChanged?.Invoke(this, (Mode)newIndex);
        }
    }
}
