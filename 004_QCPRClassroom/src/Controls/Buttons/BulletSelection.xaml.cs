/*
 * A Xamarin.Forms control that keeps a selected index, toggles it with a command and raises
 * BulletPointChanged when the index changes. The constructor assigns a Prism DelegateCommand to
 * the read-only SelectIndexCommand property, and that command runs ToggleIndex. When SelectedIndex
 * changes, whether through the command or a binding, the bindable-property callback forwards to
 * OnBulletPointChanged, which raises the event.
 */
using System;
using Xamarin.Forms;

namespace QCPRClassroom.Controls.Buttons
{
    public partial class BulletSelection
    {
        public static readonly BindableProperty DotSizeProperty =
            BindableProperty.Create(nameof(DotSize), typeof(int),
                typeof(BulletSelection), 20, BindingMode.OneWay);

        /// <summary>
        /// Defaults to 0; the change callback runs only when the stored value actually changes, so
        /// assigning the current index again raises no event.
        /// </summary>
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int),
                typeof(BulletSelection), 0, BindingMode.OneWay,
                propertyChanged: selectedChanged);

        /// <summary>
        /// Static callback from the property system; the type check guards the cast before the call
        /// is forwarded to the instance.
        /// </summary>
        private static void selectedChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (bindable is BulletSelection control)
            {
                control.OnBulletPointChanged();
            }
        }
        
        public event EventHandler BulletPointChanged;

        public BulletSelection()
        {
            InitializeComponent();

            // Set once here through the private setter, since outside code can only read this
            // property.
            SelectIndexCommand =
                new Prism.Commands.DelegateCommand(ToggleIndex);
        }

        /// <summary>
        /// Index 0 becomes 1; any other value, such as 3, goes back to 0.
        /// </summary>
        private void ToggleIndex()
        {
            if (SelectedIndex == 0)
            {
                SelectedIndex++;
            }
            else SelectedIndex = 0;
        }

        public int DotSize
        {
            get => (int)GetValue(DotSizeProperty);
            set => SetValue(DotSizeProperty, value);
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        private void OnBulletPointChanged()
        {
            BulletPointChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Writing this read-only property needs the key; bindings read it through
        /// SelectIndexCommandProperty below.
        /// </summary>
        public static readonly BindablePropertyKey SelectIndexCommandPropertyKey =
            BindableProperty.CreateReadOnly(nameof(SelectIndexCommand), typeof(System.Windows.Input.ICommand),
                typeof(BulletSelection), null, defaultValueCreator: null);

        public static readonly BindableProperty SelectIndexCommandProperty =
            SelectIndexCommandPropertyKey.BindableProperty;

        public System.Windows.Input.ICommand SelectIndexCommand
        {
            get => (System.Windows.Input.ICommand)GetValue(SelectIndexCommandProperty);
            private set => SetValue(SelectIndexCommandPropertyKey, value);
        }
    }
}
