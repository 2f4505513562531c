/*
 * A label that runs a bindable command when it is tapped, so a view model can attach its exit
 * action through a binding.
 */
using System.Windows.Input;
using QCPRClassroom.Language;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QCPRClassroom.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExitInstructorModeLabel : Label
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ExitInstructorModeLabel));

        public ICommand Command
        {
            get => (ICommand) GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        /// <summary>
        /// Unlike the tap handler, this checks CanExecute before running the command, and it
        /// ignores a null command.
        /// </summary>
        public static void Execute(ICommand command)
        {
            if (command is null) return;

            if (command.CanExecute(null))
            {
                command.Execute(null);
            }
        }

        public ExitInstructorModeLabel()
        {
            InitializeComponent();
            var gesture = new TapGestureRecognizer();
            gesture.Tapped += (sender, e) =>
            {
               // A tap passes null as the parameter and skips CanExecute; if no command is bound,
               // the tap does nothing.
               Command?.Execute(null);
            };
            GestureRecognizers.Add(gesture);
        }
    }
}
