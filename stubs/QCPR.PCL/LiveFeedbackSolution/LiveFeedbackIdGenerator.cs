// Stand-in for QCPR.PCL.LiveFeedbackSolution.LiveFeedbackIdGenerator: class codes for live feedback.
using System;
using System.Security.Cryptography;

namespace QCPR.PCL.LiveFeedbackSolution
{
    /// <summary>
    /// Makes the codes that name a live-feedback class.
    /// </summary>
    public static class LiveFeedbackIdGenerator
    {
        // No 0/O or 1/I, so a code read aloud or typed is not mistaken.
        private const string Alphabet = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";

        /// <summary>
        /// A new random six-character class code.
        /// </summary>
        public static string GenerateSessionId()
        {
            var bytes = new byte[6];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(bytes);
            }

            var code = new char[bytes.Length];
            for (int i = 0; i < bytes.Length; i++)
            {
                code[i] = Alphabet[bytes[i] % Alphabet.Length];
            }

            return new string(code);
        }
    }
}
