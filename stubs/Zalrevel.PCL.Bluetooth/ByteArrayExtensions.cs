// Stand-in for Zalrevel.PCL.Bluetooth: byte helper used on scan records.
using System;

namespace Zalrevel.PCL.Bluetooth.BLE
{
    public static class ByteArrayExtensions
    {
        /// <summary>
        /// Returns the bytes from startIndex to the end.
        /// </summary>
        public static byte[] CopyArray(this byte[] source, int startIndex)
        {
            var target = new byte[source.Length - startIndex];
            Array.Copy(source, startIndex, target, 0, target.Length);
            return target;
        }
    }
}
