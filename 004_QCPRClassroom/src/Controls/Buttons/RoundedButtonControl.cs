/*
 * Button that keeps a pill shape by setting CornerRadius to half its height on every size change.
 * It can also await an async BeforeCommandExecutes hook on release before running its command.
 * While the hook runs, Command is cleared. Afterwards it is restored either as the original
 * binding or as the plain assigned value, then executed by hand if CanExecute allows.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace QCPRClassroom.Controls.Buttons
{
    public class RoundedButtonControl : Button
    {
        public RoundedButtonControl()
        {
            SizeChanged += RoundedButton_SizeChanged;
            Released += RoundedButton_Released;
        }
        private async void RoundedButton_Released(object sender, EventArgs e)
        {
            var BeforeCommandExecutes = this.BeforeCommandExecutes;
            // Without a hook the release does nothing here, and the Button runs its command as
            // usual.
            if (BeforeCommandExecutes != null)
            {
                var binding = this.GetBinding(Button.CommandProperty);
                var assignedCommand = base.Command;
                // Command is null while the hook is awaited, so the button does not run it a
                // second time in parallel.
                base.Command = null;
                await BeforeCommandExecutes();
                // Restoring the binding rather than the value keeps the command tracking its
                // source when it was set by data binding.
                if (binding != null)
                    base.SetBinding(Button.CommandProperty, binding);
                else
                    base.Command = assignedCommand;
                if (base.GetValue(Button.CommandProperty) is ICommand command && command.CanExecute(base.GetValue(Button.CommandParameterProperty)))
                    command.Execute(base.GetValue(Button.CommandParameterProperty));
            }
        }
        public Func<Task> BeforeCommandExecutes { get; set; }

        private void RoundedButton_SizeChanged(object sender, EventArgs e)
        {
            // Math.Round rounds midpoints to even, so a height of 45 gives 22.5 and then 22, while
            // a height of 47 gives 23.5 and then 24.
            this.CornerRadius = (int)Math.Round(this.Height/2,0);
        }
    }
}
