/*
 * Two static conversions: parsing text to a nullable int, and copying the tail of a byte array.
 */
using System;

namespace QCPRClassroom.Helpers
{
    public class Parser
    {
        public static int? StringToNullableInt(string input)
        {
            int output;
            var success = Int32.TryParse(input, out output);

            // Null, empty, non-numeric or out-of-range input makes TryParse fail and yields null
            // rather than 0.
            return success ? output : (int?) null;
        }

        public static byte[] CopyArray(byte[] source, int startIndex)
        {
            // startIndex must be from 0 to source.Length. With 10 bytes and startIndex 3, the new
            // array holds the 7 bytes from index 3 on, and startIndex equal to the length gives an
            // empty array.
            int length = source.Length - startIndex;
            var target = new byte[length];
            Array.Copy(source, startIndex, target, 0, target.Length);
            return target;
        }
    }
}
