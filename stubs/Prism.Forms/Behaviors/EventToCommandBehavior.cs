// Stand-in for Prism.Forms: a XAML behavior that runs a command when an event of its view fires.
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Prism.Behaviors
{
    /// <summary>
    /// Runs <see cref="Command" /> when the event named <see cref="EventName" /> fires, with the value at
    /// <see cref="EventArgsParameterPath" /> in the event's arguments (such as "Item" of ItemTapped). Bindings
    /// on the behavior see the view's BindingContext.
    /// </summary>
    public class EventToCommandBehavior : Behavior<VisualElement>
    {
        /// <summary>The name of the view's event.</summary>
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior),
                propertyChanged: (bindable, oldValue, newValue) => ((EventToCommandBehavior)bindable).Subscribe());

        /// <summary>The command to run.</summary>
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        /// <summary>The dotted property path, in the event's arguments, of the command's parameter.</summary>
        public static readonly BindableProperty EventArgsParameterPathProperty =
            BindableProperty.Create(nameof(EventArgsParameterPath), typeof(string), typeof(EventToCommandBehavior));

        private static readonly MethodInfo _onEventMethod =
            typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent));

        private VisualElement _view;
        private EventInfo _event;
        private Delegate _handler;

        /// <summary>Gets or sets the name of the view's event.</summary>
        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        /// <summary>Gets or sets the command to run.</summary>
        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        /// <summary>Gets or sets the property path of the command's parameter in the event's arguments.</summary>
        public string EventArgsParameterPath
        {
            get => (string)GetValue(EventArgsParameterPathProperty);
            set => SetValue(EventArgsParameterPathProperty, value);
        }

        /// <inheritdoc />
        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            _view = bindable;
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnViewBindingContextChanged;
            Subscribe();
        }

        /// <inheritdoc />
        protected override void OnDetachingFrom(VisualElement bindable)
        {
            Unsubscribe();
            bindable.BindingContextChanged -= OnViewBindingContextChanged;
            _view = null;
            BindingContext = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnViewBindingContextChanged(object sender, EventArgs e) => BindingContext = _view.BindingContext;

        private void Subscribe()
        {
            Unsubscribe();
            if (_view == null || string.IsNullOrEmpty(EventName))
            {
                return;
            }

            _event = _view.GetType().GetRuntimeEvent(EventName)
                ?? throw new ArgumentException($"{_view.GetType().Name} has no event named '{EventName}'.");
            _handler = _onEventMethod.CreateDelegate(_event.EventHandlerType, this);
            _event.AddEventHandler(_view, _handler);
        }

        private void Unsubscribe()
        {
            if (_event != null)
            {
                _event.RemoveEventHandler(_view, _handler);
                _event = null;
            }
        }

        private void OnEvent(object sender, EventArgs eventArgs)
        {
            object parameter = eventArgs;
            if (!string.IsNullOrEmpty(EventArgsParameterPath))
            {
                foreach (var name in EventArgsParameterPath.Split('.'))
                {
                    parameter = parameter?.GetType().GetRuntimeProperty(name)?.GetValue(parameter);
                }
            }

            if (Command != null && Command.CanExecute(parameter))
            {
                Command.Execute(parameter);
            }
        }
    }
}
