// Stand-in for Zalrevel.PCL.BLE.DFU: one firmware transfer to one device.
using System;

namespace Zalrevel.PCL.BLE.DFU
{
    /// <summary>
    /// A firmware update session. After Start it raises DfuProgress as the transfer goes on, then
    /// DfuStateChange with DfuCompleted or DfuAborted, or DfuError on failure.
    /// </summary>
    public interface INordicDfu : IDisposable
    {
        event EventHandler<DfuProgress> DfuProgress;
        event EventHandler<DfuErrorEvent> DfuError;
        event EventHandler<DfuState> DfuStateChange;

        void Start(DfuOperationMode mode);
    }
}
