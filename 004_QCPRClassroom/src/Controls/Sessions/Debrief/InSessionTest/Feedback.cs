/*
 * Turns a data set's improvement hints into display items, each pairing an image with a header and
 * a message. The static HintImages table supplies the image. FeedbackText supplies the header, and
 * the explanation that depends on the session type. GetFeedback is the entry point, and it hands
 * each hint to MakeFeedback.
 */
using QCPR.AdvertisedData.Scoring.Context;
using QCPR.AdvertisedData.Scoring.Feedback;
using QCPR.AdvertisedData.Scoring.Records.Dtos;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;
using QCPRClassroom.Models.Feedback;

namespace QCPRClassroom.Controls.Sessions.Debrief.InSessionTest
{
    public class Feedback
    {
        public string Header { get; set; }
        public ImageSource ImageSource { get; set; }
        public string Message { get; set; }
        public HintOfImprovement HintOfImprovement { get; set; }
        /// <summary>
        /// The table is built once, when the type is first used. Several hints share one image:
        /// Depth2 and CompressDeeper both map to Depth2.png, and LeaningUp and IncompleteRelease
        /// both map to Leaning2.png. A hint missing from this table cannot be turned into feedback.
        /// </summary>
        public static Dictionary<HintOfImprovement, ImageSource> HintImages { get; } = new Dictionary<HintOfImprovement, ImageSource>
        {
             { HintOfImprovement.Depth2, ImageSource.FromFile("LiveCell/Depth2.png") },
             { HintOfImprovement.LeaningUp, ImageSource.FromFile("LiveCell/Leaning2.png") },
             { HintOfImprovement.TooFast2, ImageSource.FromFile("LiveCell/TooFast2.png") },
             { HintOfImprovement.TooSlow2, ImageSource.FromFile("LiveCell/TooSlow2.png") },
             { HintOfImprovement.Session_CompressionPerSetNot30VersusTwo, ImageSource.FromFile("ScoreView/score_tips_compression_per_set_not_30_versus_2.png") },
             { HintOfImprovement.Session_VentilationsExceeds30InASet, ImageSource.FromFile("LiveCell/VentilationTooMuch.png") },
             { HintOfImprovement.Session_VentilationsPerSetNotTwoVersus30, ImageSource.FromFile("ScoreView/score_tips_ventilations_per_set_not_2_versus_30.png") },
             { HintOfImprovement.UnknownButLikelyLeakingAir, ImageSource.FromFile("ScoreView/score_tips_flow_fraction_circular.png") },
             { HintOfImprovement.Unknown, ImageSource.FromFile("ScoreView/score_tips_unknown_DEBUG_ONLY.png") },
             // The scoring library's names for the flaws a test can report.
             { HintOfImprovement.CompressDeeper, ImageSource.FromFile("LiveCell/Depth2.png") },
             { HintOfImprovement.IncompleteRelease, ImageSource.FromFile("LiveCell/Leaning2.png") },
             { HintOfImprovement.TooHighRate, ImageSource.FromFile("LiveCell/TooFast2.png") },
             { HintOfImprovement.TooLowRate, ImageSource.FromFile("LiveCell/TooSlow2.png") },
             { HintOfImprovement.VentilationVolume, ImageSource.FromFile("LiveCell/VentilationTooMuch.png") },
        };

        /// <summary>
        /// Returns zero, one or two items in hint order. Hint2 is only read when Hint1 is present,
        /// so a data set with only Hint2 yields an empty list.
        /// </summary>
        internal static List<Feedback> GetFeedback(SubSessionDataSetDto dataSet)
        {
            var result = new List<Feedback>();
            if (dataSet.Hint1 != null)
            {
                result.Add(MakeFeedback(dataSet.Hint1.Value, dataSet.Type));
                if (dataSet.Hint2 != null)
                {
                    result.Add(MakeFeedback(dataSet.Hint2.Value, dataSet.Type));
                }
            }
            return result;
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for any hint not listed in
        /// HintImages. The session type only affects the message text.
        /// </summary>
        private static Feedback MakeFeedback(HintOfImprovement hintOfImprovement, SessionType sessionType)
        {
            Feedback feedback = new Feedback() {
                ImageSource = HintImages[hintOfImprovement],
                Header = FeedbackText.GetHeader(hintOfImprovement),
                Message = FeedbackText.GetHintExplanation(hintOfImprovement, sessionType),
                HintOfImprovement = hintOfImprovement,
            };
            return feedback;
        }
    }
}
