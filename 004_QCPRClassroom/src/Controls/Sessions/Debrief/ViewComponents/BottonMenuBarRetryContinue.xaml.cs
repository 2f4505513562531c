/*
 * Builds a bottom menu bar whose right-hand area holds exactly two buttons, Retry followed by
 * Continue, after the constructor clears whatever the base bar put there. Each button's Command is
 * bound by property name, and each also gets a Clicked handler. The Retry handler raises OnRetry
 * and then runs RetryButtonCommand. The Continue handler calls OnDismissed and then runs
 * ContinueButtonCommand. In both handlers the command runs only when it is set and
 * CanExecute(null) returns true. ContinueButtonText reads and writes the Continue button directly,
 * so it relies on the constructor having created that button.
 */
using System;
using System.Windows.Input;
using Zalrevel.Common.PCL.ViewComponents;
using QCPRClassroom.Controls.Buttons;
using QCPRClassroom.Language;
using QCPRClassroom.Styles;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QCPRClassroom.Controls.Sessions.Debrief.ViewComponents
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BottomMenuBarRetryContinue : BottomMenuBar
    {
        /// <summary>
        /// Both buttons are created in the constructor through AddRetryButton and
        /// AddContinueButton, so they are non-null for the whole life of the control.
        /// </summary>
        private BaseTransparentButton _continueButton;
        private BaseTransparentButton _retryButton;

        public event EventHandler OnRetry;
        public event EventHandler OnContinue;

        
        /// <summary>
        /// With the default of null, a Retry click only raises OnRetry and runs no command.
        /// </summary>
        public static readonly BindableProperty RetryButtonCommandProperty = BindableProperty.Create(
            propertyName: nameof(RetryButtonCommand),
            returnType: typeof(ICommand),
            declaringType: typeof(BottomMenuBarRetryContinue),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay);

        public static readonly BindableProperty ContinueButtonCommandProperty = BindableProperty.Create(
            propertyName: nameof(ContinueButtonCommand),
            returnType: typeof(ICommand),
            declaringType: typeof(BottomMenuBarRetryContinue),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay);
        
        /// <summary>
        /// This property has no bindable backing and forwards straight to the button; until it is
        /// set, the button shows the localized Continue text assigned in AddContinueButton.
        /// </summary>
        public string ContinueButtonText {
            get => _continueButton.Text;
            set => _continueButton.Text = value;
        }

        public ICommand ContinueButtonCommand {
            get => (ICommand) GetValue(ContinueButtonCommandProperty);
            set => SetValue(ContinueButtonCommandProperty, value);
        }

        public ICommand RetryButtonCommand {
            get => (ICommand) GetValue(RetryButtonCommandProperty);
            set => SetValue(RetryButtonCommandProperty, value);
        }

        public BottomMenuBarRetryContinue()
        {
            Margin = 0;
            Padding = 0;
            // Clearing first leaves RightButtons holding only the two buttons added below, in call
            // order: Retry, then Continue.
            RightButtons.Children.Clear();
            RightButtons.Spacing = 0;
            RightButtons.HorizontalOptions = LayoutOptions.End;
            AddRetryButton();
            AddContinueButton();
        }

        private void AddContinueButton()
        {
            _continueButton = new BaseTransparentButton
            {
                Margin = DebriefStyle.BottomMenuBarRetryContinueStyle.AddContinueButtonMargin,
                Text = Localization.Continue,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Start,
                Padding = new Thickness(40,0),
                TextColor = Color.White,
                FontSize = Device.Idiom == TargetIdiom.Tablet ? 22 : 20,
                BackgroundColor = DebriefStyle.Colors.ActionColor,
                BorderColor = DebriefStyle.Colors.ActionColor
            };

            // The binding has no explicit source, so the path is resolved against the button's
            // BindingContext rather than against this bar's own property.
            _continueButton.SetBinding(MaterialButton.CommandProperty, new Binding(nameof(ContinueButtonCommand)));
            _continueButton.Clicked += Continue_Clicked;
            RightButtons.Children.Add(_continueButton);
        }

        private void Continue_Clicked(object sender, EventArgs e)
        {
            // Dismissal runs before the command check, so it happens even when
            // ContinueButtonCommand is null or cannot execute.
            OnDismissed(e);
            if (ContinueButtonCommand is not null && ContinueButtonCommand.CanExecute(default))
            {
                ContinueButtonCommand.Execute(default);
            }
        }

        private void AddRetryButton()
        {
            _retryButton = new BaseTransparentButton
            {
                Text = Localization.Retry,
                VerticalOptions = LayoutOptions.End,
                HorizontalOptions = LayoutOptions.Start,
                WidthRequest = DebriefStyle.BottomButtonWidth - 50,
                TextColor = Color.White,
                FontSize = Device.Idiom == TargetIdiom.Tablet ? 22 : 17,
                BorderColor = Color.White,
                BackgroundColor = DebriefStyle.Colors.UnFilled
            };

            _retryButton.SetBinding(MaterialButton.CommandProperty, new Binding(nameof(RetryButtonCommand)));
            _retryButton.Clicked += RetryButton_Clicked;
            RightButtons.Children.Add(_retryButton);
        }

        private void RetryButton_Clicked(object sender, EventArgs e)
        {
            // Subscribers to OnRetry are notified first; the command runs afterwards and only if
            // it is set and allows execution.
            OnRetry?.Invoke(this, e);
            if (RetryButtonCommand is not null && RetryButtonCommand.CanExecute(default))
            {
                RetryButtonCommand.Execute(default);
            }
        }

        protected override void OnDismissed(EventArgs e)
        {
            base.OnDismissed(e);
        }
    }
}
