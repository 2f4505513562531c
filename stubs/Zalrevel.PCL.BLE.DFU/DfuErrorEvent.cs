// Stand-in for Zalrevel.PCL.BLE.DFU: a failed firmware transfer.
using Zalrevel.PCL.Bluetooth.BLE;

namespace Zalrevel.PCL.BLE.DFU
{
    public class DfuErrorEvent
    {
        /// <summary>
        /// The device and mode tell where the error happened; only the message is kept.
        /// </summary>
        public DfuErrorEvent(string message, IDevice device, DfuOperationMode mode)
        {
            Error = message;
        }

        public string Error { get; }
    }
}
