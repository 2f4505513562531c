// Stand-in for Zalrevel.PCL.BLE.DFU: how a firmware transfer ended.

namespace Zalrevel.PCL.BLE.DFU
{
    public enum DfuState
    {
        DfuCompleted,
        DfuAborted
    }
}
