/*
 * A bar for the bottom of a debrief screen, built on a Grid whose children come from its XAML. It
 * passes events from its inner controls on as its own events. These are the group/individual
 * toggle, the dismiss button and a bullet-point selector handler. It also holds bindable values
 * for bullet and group state.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QCPRClassroom.Styles;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using QCPRClassroom.Controls.Buttons;

namespace QCPRClassroom.Controls.Sessions.Debrief.ViewComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BottomMenuBar : Grid
    {
        /// <summary>
        /// None of these properties has a change callback, so setting one only stores the value.
        /// Any visible effect must come through bindings on it. By default, bullets and the group
        /// toggle are visible and enabled, and the index is 0.
        /// </summary>
        public static readonly BindableProperty IsBulletpointsVisibleProperty = BindableProperty.Create(nameof(IsBulletpointsVisible), typeof(bool), typeof(BottomMenuBar), true, propertyChanged: null, defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty SelectedGroupProperty = BindableProperty.Create(nameof(SelectedGroup), typeof(string), typeof(BottomMenuBar), default(string), propertyChanged: null, defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty NumberOfGroupsProperty = BindableProperty.Create(nameof(NumberOfGroups), typeof(int), typeof(BottomMenuBar), 0, propertyChanged: null, defaultBindingMode: BindingMode.OneWay);
        /// <summary>
        /// All properties except NumberOfGroups default to TwoWay binding, so values set on the
        /// control flow back to a bound source. NumberOfGroups flows only from source to control.
        /// </summary>
        public static readonly BindableProperty GroupToggleVisibleProperty = BindableProperty.Create(nameof(GroupToggleVisible), typeof(bool), typeof(BottomMenuBar), true, propertyChanged: null, defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty GroupToggleEnabledProperty = BindableProperty.Create(nameof(GroupToggleEnabled), typeof(bool), typeof(BottomMenuBar), true, propertyChanged: null, defaultBindingMode: BindingMode.TwoWay);
        public static readonly BindableProperty SelectedBulletIndexProperty = BindableProperty.Create(nameof(SelectedBulletIndex), typeof(int), typeof(BottomMenuBar), 0, propertyChanged: null, defaultBindingMode: BindingMode.TwoWay);

        /// <summary>
        /// ActiveModeChanged and BulletPointChanged keep the inner control's sender, not this bar,
        /// while Dismissed sends this bar as sender.
        /// </summary>
        public event EventHandler<Buttons.GroupIndividualToggleButtons.Mode> ActiveModeChanged;
        public event EventHandler Dismissed;
        public event EventHandler BulletPointChanged;


        public bool IsBulletpointsVisible
        {
            get { return (bool)GetValue(IsBulletpointsVisibleProperty); }
            set { SetValue(IsBulletpointsVisibleProperty, value); }
        }

        /// <summary>
        /// Gives callers the inner stack so they can add their own buttons on the right side of the
        /// bar.
        /// </summary>
        public StackLayout RightButtons => buttonStack;

        public int SelectedBulletIndex
        {
            get { return (int)GetValue(SelectedBulletIndexProperty); }
            set { SetValue(SelectedBulletIndexProperty, value); }
        }

        public BottomMenuBar()
        {
            // This must run before the subscriptions below, because it creates the named children
            // such as groupIndividualToggle and dismissButton.
            InitializeComponent();

            groupIndividualToggle.ActiveModeChanged += GroupIndividualToggle_ActiveModeChanged;
            dismissButton.Clicked += DismissButton_Clicked;
        }

        /// <summary>
        /// Sets the toggle's mode from code rather than from a user tap.
        /// </summary>
        public void SetActiveMode(Buttons.GroupIndividualToggleButtons.Mode activeMode)
        {
            groupIndividualToggle.ActiveMode = activeMode;
        }

        private void BulletSelector_BulletPointChanged(object sender, EventArgs e)
        {
            BulletPointChanged?.Invoke(sender, e);
        }

        private void DismissButton_Clicked(object sender, EventArgs e)
        {
            OnDismissed(e);
        }

        private void GroupIndividualToggle_ActiveModeChanged(object sender, Buttons.GroupIndividualToggleButtons.Mode e)
        {
            ActiveModeChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// An override should call this base method, or Dismissed will not be raised.
        /// </summary>
        protected virtual void OnDismissed(EventArgs e)
        {
            Dismissed?.Invoke(this, e);
        }

        public string SelectedGroup
        {
            get { return (string)GetValue(SelectedGroupProperty); }
            set { SetValue(SelectedGroupProperty, value); }
        }
        public int NumberOfGroups
        {
            get { return (int)GetValue(NumberOfGroupsProperty); }
            set { SetValue(NumberOfGroupsProperty, value); }
        }

        public bool GroupToggleVisible
        {
            get { return (bool)GetValue(GroupToggleVisibleProperty); }
            set { SetValue(GroupToggleVisibleProperty, value); }
        }
        public bool GroupToggleEnabled
        {
            get { return (bool)GetValue(GroupToggleEnabledProperty); }
            set { SetValue(GroupToggleEnabledProperty, value); }
        }
    }
}
