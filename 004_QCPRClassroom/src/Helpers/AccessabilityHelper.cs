/*
 * Turns scoring values into short English phrases for accessibility text: a session type, a time
 * span and an improvement hint. It also swaps one localized message for a more readable localized
 * variant. Every member is static and stateless, and each maps its input through a switch or a
 * comparison to return a string.
 */
using QCPRClassroom.Language;
using System;
using QCPR.AdvertisedData.Scoring.Context;
using QCPR.AdvertisedData.Scoring.Feedback;
using SessionType = QCPR.AdvertisedData.Scoring.Context.SessionType;

namespace QCPRClassroom.Helpers
{
    public class AccessabilityHelper
    {
        /// <summary>
        /// Compressions-only comes from Localization, and the other cases return fixed English
        /// literals. The Full case depends on isLearner, and any unlisted enum value falls to the
        /// compressions-only literal.
        /// </summary>
        public static string SessionTypeToHelpText(SessionType sessionType, bool isLearner = false)
        {
            switch (sessionType)
            {
                case SessionType.CompressionsOnly:
                    return Localization.CompressionsOnlySessionType;
                case SessionType.Full:
                    return isLearner ? "CPR" : "Thirty two";
                case SessionType.VentilationsOnly:
                    return "Ventilations only";
                default:
                    return "Compressions only";
            }
        }

        public static string TimespanToHelpText(TimeSpan timeSpan)
        {
            var ts = timeSpan;
            // Only the Minutes and Seconds components are read, each 0–59, so hours are not
            // spoken. For example, 90 seconds gives "1 Minute and 30 Seconds". The singular word
            // is chosen for values under 2.
            var sexond = ts.Seconds < 2 ? "Second" : "Seconds";
            var minute = ts.Minutes < 2 ? "Minute" : "Minutes";
            return $"{ts.Minutes} {minute} and {ts.Seconds} {sexond}";
        }

        public static string HintOfImprovementAccessabilityTranslation(HintOfImprovement? hintOfImprovement)
        {
            // Null and any hint without a case both yield the empty string, so callers always get
            // text and never null.
            if (hintOfImprovement != null)
            {
                switch (hintOfImprovement)
                {
                    case HintOfImprovement.ShouldCompressDeeper:
                        return "Compress deeper";
                    case HintOfImprovement.TooDeep:
                        return "Too deep compressions";
                    case HintOfImprovement.GoodDepth:
                        return "Good";
                    case HintOfImprovement.IncompleteRelease:
                        return "Incomplete release";
                    case HintOfImprovement.RateIsTooHigh:
                        return "Too high rate";
                    case HintOfImprovement.RateIsTooLow:
                        return "Too low rate";
                    case HintOfImprovement.VentilationsArePositiveAndTooOftenCombinedWithCompressionPause:
                        return "Too much ventilation";
                    case HintOfImprovement.VentilationsArePositive:
                        return "Good ventilation";
                    case HintOfImprovement.NoDataAssessed:
                        return "no data";
                    default:
                        return "";
                }
            }

            return "";
        }

        public static string HintOfImprovementMessageAdjustment(string message)
        {
            // This is an exact, case-sensitive string comparison, and message must not be null.
            // Any other message is returned unchanged.
            if (message.Equals(Localization.AimForACompression))
            {
                message = Localization.AimForACompressionReadable;
            }

            return message;
        }
    }
}
