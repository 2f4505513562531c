// Stand-in for Prism (Prism.Core): commands that run delegates, optionally re-evaluated when an observed
// property changes.
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Input;

namespace Prism.Commands
{
    /// <summary>The shared part of <see cref="DelegateCommand" /> and <see cref="DelegateCommand{T}" />.</summary>
    public abstract class DelegateCommandBase : ICommand
    {
        /// <summary>Raised when whether the command can execute may have changed.</summary>
        public event EventHandler CanExecuteChanged;

        bool ICommand.CanExecute(object parameter) => CanExecuteCore(parameter);

        void ICommand.Execute(object parameter) => ExecuteCore(parameter);

        /// <summary>Whether the command can execute with <paramref name="parameter" />.</summary>
        protected abstract bool CanExecuteCore(object parameter);

        /// <summary>Executes the command with <paramref name="parameter" />.</summary>
        protected abstract void ExecuteCore(object parameter);

        /// <summary>
        /// Raises <see cref="CanExecuteChanged" /> whenever the owner of the property in
        /// <paramref name="propertyExpression" /> (such as <c>() => IsBusy</c>) raises PropertyChanged for it.
        /// </summary>
        protected void ObservesPropertyCore(LambdaExpression propertyExpression)
        {
            var member = propertyExpression.Body as MemberExpression
                ?? throw new ArgumentException("The expression must name a property.", nameof(propertyExpression));
            var owner = member.Expression is ConstantExpression constant
                ? constant.Value
                : Expression.Lambda(member.Expression).Compile().DynamicInvoke();
            if (owner is INotifyPropertyChanged notifier)
            {
                notifier.PropertyChanged += (sender, e) =>
                {
                    if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == member.Member.Name)
                    {
                        CanExecuteChanged?.Invoke(this, EventArgs.Empty);
                    }
                };
            }
        }
    }

    /// <summary>A command that runs an action.</summary>
    public class DelegateCommand : DelegateCommandBase
    {
        private readonly Action _executeMethod;
        private readonly Func<bool> _canExecuteMethod;

        /// <summary>Initializes a new instance of the <see cref="DelegateCommand" /> class that can always execute.</summary>
        public DelegateCommand(Action executeMethod)
            : this(executeMethod, () => true)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="DelegateCommand" /> class.</summary>
        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
        {
            _executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            _canExecuteMethod = canExecuteMethod ?? throw new ArgumentNullException(nameof(canExecuteMethod));
        }

        /// <summary>Runs the action.</summary>
        public void Execute() => _executeMethod();

        /// <summary>Whether the command can execute.</summary>
        public bool CanExecute() => _canExecuteMethod();

        /// <inheritdoc />
        protected override void ExecuteCore(object parameter) => Execute();

        /// <inheritdoc />
        protected override bool CanExecuteCore(object parameter) => CanExecute();
    }

    /// <summary>A command that runs an action with a parameter of type <typeparamref name="T" />.</summary>
    public class DelegateCommand<T> : DelegateCommandBase
    {
        private readonly Action<T> _executeMethod;
        private readonly Func<T, bool> _canExecuteMethod;

        /// <summary>Initializes a new instance of the <see cref="DelegateCommand{T}" /> class that can always execute.</summary>
        public DelegateCommand(Action<T> executeMethod)
            : this(executeMethod, parameter => true)
        {
        }

        /// <summary>Initializes a new instance of the <see cref="DelegateCommand{T}" /> class.</summary>
        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
        {
            _executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            _canExecuteMethod = canExecuteMethod ?? throw new ArgumentNullException(nameof(canExecuteMethod));
        }

        /// <summary>Runs the action with <paramref name="parameter" />.</summary>
        public void Execute(T parameter) => _executeMethod(parameter);

        /// <summary>Whether the command can execute with <paramref name="parameter" />.</summary>
        public bool CanExecute(T parameter) => _canExecuteMethod(parameter);

        /// <summary>Re-evaluates whether the command can execute whenever the named property changes.</summary>
        public DelegateCommand<T> ObservesProperty<TType>(Expression<Func<TType>> propertyExpression)
        {
            ObservesPropertyCore(propertyExpression);
            return this;
        }

        /// <inheritdoc />
        protected override void ExecuteCore(object parameter) => Execute(parameter == null ? default : (T)parameter);

        /// <inheritdoc />
        protected override bool CanExecuteCore(object parameter) => CanExecute(parameter == null ? default : (T)parameter);
    }
}
