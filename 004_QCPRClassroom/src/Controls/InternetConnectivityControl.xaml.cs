/*
 * Shows a learner's connection to the class as a banner with a color, localized text, a progress
 * bar and an icon. Setting the bindable ConnectionStatus runs the static change callback, which
 * passes the current value to OnConnectionChangedState to restyle the banner for that state.
 * Connected and Reconnected show for two seconds and then set the status back to None, which
 * reenters the same path and clears the banner.
 */
using System;
using System.Threading.Tasks;
using QCPRClassroom.Enums;
using QCPRClassroom.Language;
using QCPRClassroom.Styles;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QCPRClassroom.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InternetConnectivityControl : Frame
    {
        /// <summary>
        /// Two-way binding means the automatic reset to None is also written back to the bound
        /// source; the default is None.
        /// </summary>
        public static readonly BindableProperty ConnectionStatusProperty =
            BindableProperty.Create(nameof(ConnectionStatus), typeof(LearnerConnectionStatus), typeof(InternetConnectivityControl), LearnerConnectionStatus.None, BindingMode.TwoWay, propertyChanged: ConnectionStatusPropertyChanged);

        public InternetConnectivityControl()
        {
            InitializeComponent();
        }

        public LearnerConnectionStatus ConnectionStatus
        {
            get => (LearnerConnectionStatus)GetValue(ConnectionStatusProperty);
            set => SetValue(ConnectionStatusProperty, value);
        }

        static void ConnectionStatusPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Only acts on instances of this control; any other bindable object is ignored.
            if (!(bindable is InternetConnectivityControl connectionControl)) return;

            // The update is started here, and for Connected or Reconnected it pauses at the delay
            // and finishes later.
            connectionControl.OnConnectionChangedState(connectionControl.ConnectionStatus);
        }

        async Task OnConnectionChangedState(LearnerConnectionStatus status)
        {
            switch (status)
            {
                case LearnerConnectionStatus.Connected:
                case LearnerConnectionStatus.Reconnected:
                    MainLayout.BackgroundColor = DebriefStyle.Colors.ConnectedState;
                    connectionType.Text = Localization.ConnectedToClass;
                    progressBar.IsVisible = false;
                    connectionTypeImage.Source = "Complete.png";
                    connectionTypeImage.IsVisible = true;
                    // If another status arrives during this wait, the reset below is skipped so the
                    // newer status is kept.
                    await Task.Delay(2000);
                    if (ConnectionStatus == status)
                        ConnectionStatus = LearnerConnectionStatus.None;
                    break;

                // Reconnect shows the progress bar with the reconnect color and no icon.
                case LearnerConnectionStatus.Reconnect:
                    MainLayout.BackgroundColor = DebriefStyle.Colors.ReconnectState;
                    connectionType.Text = Localization.TryingToReconnect;
                    progressBar.IsVisible = true;
                    connectionTypeImage.IsVisible = false;
                    break;

                case LearnerConnectionStatus.Reconnecting:
                    MainLayout.BackgroundColor = DebriefStyle.Colors.ConnectedState;
                    connectionType.Text = Localization.ReconnectingToClass;
                    progressBar.IsVisible = true;
                    connectionTypeImage.IsVisible = false;
                    break;

                case LearnerConnectionStatus.Disconnected:
                    MainLayout.BackgroundColor = DebriefStyle.Colors.DisconnectedState;
                    connectionType.Text = Localization.DisconnectedFromClass;
                    connectionTypeImage.Source = "Close.png";
                    connectionTypeImage.IsVisible = true;
                    progressBar.IsVisible = false;
                    break;

                case LearnerConnectionStatus.None:
                    connectionType.Text = "";
                    progressBar.IsVisible = false;
                    connectionTypeImage.IsVisible = false;
                    break;
            }
        }
    }
}
