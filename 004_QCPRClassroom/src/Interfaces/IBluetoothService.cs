using System;
using Zalrevel.PCL.Bluetooth.BLE;

namespace QCPRClassroom.Interfaces
{
    /// <summary>
    /// Platform Bluetooth control and adapter state notifications.
    /// </summary>
    public interface IBluetoothService
    {
        /// <summary>
        /// Enables Bluetooth if off or calls callback eventhandler if already on.
        /// </summary>
        /// <param name="callback">Contains boolean wether Bluetooth was already disabled</param>
        void EnableBluetooth(Action<bool> callback = null);

        /// <summary>
        /// Indicates if bluetooth is enabled.
        /// </summary>
        /// <returns>True if enabled</returns>
        bool IsEnabled { get; }

        /// <summary>
        /// Registers for state and scan changes of Bluetooth on.
        /// </summary>
        void Register();

        /// <summary>
        /// Unregisters Bluetooth service from state and scan changes.
        /// </summary>
        void UnRegister();

        /// <summary>
        /// Raised after Register and until UnRegister.
        /// </summary>
        event EventHandler<AdapterState> StateChanged;
    }
}
