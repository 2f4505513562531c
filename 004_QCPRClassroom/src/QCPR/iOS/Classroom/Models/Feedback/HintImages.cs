/*
 * Maps a scoring hint of improvement to the relative path of the image shown for it, choosing by
 * session type when there is nothing to improve.
 */
using QCPR.AdvertisedData.Scoring.Context;
using QCPR.AdvertisedData.Scoring.Feedback;

namespace QCPR.iOS.Classroom.Models.Feedback
{
    public static class HintImages
    {
        public static string GetImageFilePath(
            HintOfImprovement? hint,
            SessionType sessionType = SessionType.Live)
        {
            // Both sets of names for the same flaw give the same image, and too few or too many
            // ventilations share one image. A null hint matches no named case and falls through to
            // the default image.
            return hint switch
            {
                HintOfImprovement.RateTooShallow => "LiveCell/Depth2.png",

                HintOfImprovement.CompressionLeaned => "LiveCell/Leaning2.png",

                HintOfImprovement.RateTooFast => "LiveCell/TooFast2.png",
                HintOfImprovement.RateTooSlow => "LiveCell/TooSlow2.png",

                HintOfImprovement.CompressionsPerSetNotThirty => "ScoreView/score_tips_compression_per_set_not_30_versus_2.png",

                HintOfImprovement.TooFewVentilations => "ScoreView/score_tips_ventilations_per_set_not_2_versus_30.png",
                HintOfImprovement.TooManyVentilations => "ScoreView/score_tips_ventilations_per_set_not_2_versus_30.png",

                HintOfImprovement.ProlongPausesBetweenCompressionSets  => "ScoreView/score_tips_flow_fraction_circular.png",

                // The scoring library's names for the same flaws.
                HintOfImprovement.CompressDeeper => "LiveCell/Depth2.png",
                HintOfImprovement.IncompleteRelease => "LiveCell/Leaning2.png",
                HintOfImprovement.TooHighRate => "LiveCell/TooFast2.png",
                HintOfImprovement.TooLowRate => "LiveCell/TooSlow2.png",
                HintOfImprovement.VentilationVolume => "LiveCell/VentilationTooMuch.png",

                // All "good" feedback images
                HintOfImprovement.None => GetGoodImage(sessionType),

                _ => GetDefaultImage(sessionType)
            };
        }

        private static string GetGoodImage(SessionType sessionType)
        {
            // Only active drill and effective ventilation practice get their own image. Live,
            // Unknown and any other type give the all-good image, which is also what the Live
            // default parameter produces.
            return sessionType switch
            {
                SessionType.ActiveDrill => "LiveCell/Active.png",
                SessionType.EffectiveVentilationPractice => "LiveCell/VentilationGood.png",
                SessionType.Unknown or SessionType.Live or _ => "LiveCell/AllGood.png",

            };
        }

        private static string GetDefaultImage(SessionType sessionType)
        {
            // The session type is not used, so every unmatched hint gets the same thumbs-up image.
            return "thumbs-up.png";
        }
    }
}
