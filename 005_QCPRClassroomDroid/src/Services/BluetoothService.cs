/*
 * Reports whether the Bluetooth adapter is on, asks the user to turn it on, and, as a broadcast
 * receiver, turns adapter state changes into StateChanged events. EnableBluetooth starts the
 * system enable dialog and gets the answer back through the current activity's OnServiceResult
 * event, matched by request code. StateChanged is raised only while the receiver is registered
 * between Register and UnRegister.
 */
using Android.App;
using Android.Bluetooth;
using Android.Content;
using QCPR.Droid.Bluetooth.LE;
using QCPRClassroom.Droid;
using QCPRClassroom.Interfaces;
using System;
using Xamarin.Essentials;
using AdapterState = Zalrevel.PCL.Bluetooth.BLE.AdapterState;

namespace QCPRClassroom.Droid.Services
{
    [BroadcastReceiver(Enabled = true, Exported = true)]
    public class BluetoothService : BroadcastReceiver, IBluetoothService
    {
        public bool IsEnabled
        {
            get
            {
                // A device with no Bluetooth hardware has no default adapter, so it counts as
                // disabled.
                if (BluetoothAdapter.DefaultAdapter == null)
                {
                    return false;
                }

                return BluetoothAdapter.DefaultAdapter.IsEnabled;
            }
        }

        /// <summary>
        /// Tags the enable request so its result can be told apart from other results, such as the
        /// location request code 0x2.
        /// </summary>
        public const int BLUETOOTH_REQUEST_CODE = 0x1;

        public void EnableBluetooth(Action<bool> callback)
        {
            // The current activity must implement IServiceResult; otherwise this cast throws
            // before any request is made.
            var activity = (IServiceResult)Platform.CurrentActivity;

            // Declared before assignment so the lambda can unsubscribe itself after its one
            // matching result.
            EventHandler<ServiceResultArgs> onRequestResult = null;
            onRequestResult = (sender, e) =>
            {
                if (e.RequestCode == BLUETOOTH_REQUEST_CODE)
                {
                    activity.OnServiceResult -= onRequestResult;
                    callback?.Invoke(e.ResultCode == Result.Ok);
                }
            };
            // Subscribed before the request starts so the result cannot arrive unobserved.
            activity.OnServiceResult += onRequestResult;

            var enableIntent = new Intent(BluetoothAdapter.ActionRequestEnable);
            Platform.CurrentActivity.StartActivityForResult(enableIntent, BLUETOOTH_REQUEST_CODE);
        }

        public event EventHandler<AdapterState> StateChanged;

        public BluetoothService() { }

        private bool _registered = false;
        public void Register()
        {
            var currentActivity = Platform.CurrentActivity;
            // The flag stops a second Register from registering the receiver twice and stops
            // UnRegister from unregistering a receiver that is not registered.
            if (!_registered)
            {
                var filter = new IntentFilter(BluetoothAdapter.ActionStateChanged);
                currentActivity.RegisterReceiver(this, filter);
                _registered = true;
            }
        }

        public void UnRegister()
        {
            var currentActivity = Platform.CurrentActivity;
            if (_registered)
            {
                currentActivity.UnregisterReceiver(this);
                _registered = false;
            }
        }

        public override void OnReceive(Context context, Intent intent)
        {
            var action = intent.Action;
            var newState = AdapterState.BleOff;
            if (action.Equals(BluetoothAdapter.ActionStateChanged))
            {
                Adapter.Current.UpdateState();
                // A missing extra gives -1, which falls to the default branch; only connecting,
                // connected, on and turning on report BleOn.
                var number = intent.GetIntExtra(BluetoothAdapter.ExtraState, -1);
                switch (number)
                {
                    case (int)State.Connecting:
                    case (int)State.Connected:
                    // Bluetooth adapter is on then we are good to go. Take notice that in this state we can use ble and bluetooth classic.
                    case (int)State.On:
                    // Bluetooth adapter is still on the process of turning-on
                    case (int)State.TurningOn:
                        newState = AdapterState.BleOn;
                        break;

                    default:
                        newState = AdapterState.BleOff;
                        break;
                }
                StateChanged?.Invoke(this, newState);
            }
        }
    }
}
