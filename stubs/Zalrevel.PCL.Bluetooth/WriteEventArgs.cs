// Stand-in for Zalrevel.PCL.Bluetooth: the outcome of a write (named in device signatures only).
using System;

namespace Zalrevel.PCL.Bluetooth.BLE
{
    public class WriteEventArgs : EventArgs
    {
    }
}
