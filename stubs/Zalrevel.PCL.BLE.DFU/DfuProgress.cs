// Stand-in for Zalrevel.PCL.BLE.DFU: progress of a firmware transfer.

namespace Zalrevel.PCL.BLE.DFU
{
    public class DfuProgress
    {
        public DfuProgress(int progressPercent)
        {
            ProgressPercent = progressPercent;
        }

        /// <summary>
        /// 0 to 100.
        /// </summary>
        public int ProgressPercent { get; }
    }
}
