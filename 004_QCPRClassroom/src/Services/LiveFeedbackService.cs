/*
 * Sends per-manikin improvement hints from the scanning screen to a live-feedback class.
 * ConnectToLiveFeedback creates the class, then subscribes to the FeedbackCellsUpdated message, so
 * each list of updated cells is pushed to that class. StopSendData removes the subscription. All
 * state is static, so one connection is shared by the whole app.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Zalrevel.PCL.Common.Helpers;
using QCPR.AdvertisedData.Scoring.Feedback;
using QCPR.PCL.LiveFeedbackSolution;
using QCPRClassroom.Settings;
using QCPRClassroom.ViewModels;
using QCPRClassroom.ViewModels.MainPage;
using Xamarin.Forms;

namespace QCPRClassroom.Services
{
    public class LiveFeedbackService
    {
        static LiveFeedback _liveFeedback;

        public static bool IsConnected { get; private set; }

        public static string ClassroomId { get; private set; }

        /// <summary>
        /// IsConnected and ClassroomId are set only after CreateNewClass succeeds; if it throws,
        /// neither is set and no subscription exists.
        /// </summary>
        public static async System.Threading.Tasks.Task ConnectToLiveFeedback()
        {
            if (IsConnected)
            {
                return;
            }

            // Example: ManikinRangeSet 0 gives start 1 and count 42; set 1 gives 43 and 84.
            var start = (int)ClassroomGridSettings.ManikinRangeSet * 42 + 1;
            var count = (int)ClassroomGridSettings.ManikinRangeSet * 42 + 42;

            _liveFeedback = new LiveFeedback(new LiveFeedbackWebClient(), Settings.Settings.SessionId, start, count);
            await _liveFeedback.CreateNewClass();

            MessagingCenter.Subscribe<AScanningViewModel, List<ClassroomFeedbackCell>>(
                typeof(LiveFeedbackService), "FeedbackCellsUpdated",
                async (sender, args) =>
            {
                try
                {
                    foreach (var argsItem in args)
                    {
                        // Only cells with a hint are forwarded. If a Name does not parse as an
                        // integer, the catch below is reached and the send for that batch is
                        // skipped.
                        if (argsItem.HintOfImprovement != null)
                        {
                            _liveFeedback.ChangeFeedbackOnManikin(int.Parse(argsItem.Name),
                                argsItem.HintOfImprovement.Value);
                        }
                    }

                    await _liveFeedback.SendFeedbackToClass();
                }
                catch (Exception)
                {
                    Log.Debug("Cannot send data about live info", "ConnectToLiveFeedback");
                }
            });
            IsConnected = true;
            ClassroomId = Settings.Settings.SessionId;
        }

        /// <summary>
        /// Stops forwarding updates but leaves IsConnected and ClassroomId set, so a later
        /// ConnectToLiveFeedback returns without subscribing again.
        /// </summary>
        public static void StopSendData()
        {
            MessagingCenter.Unsubscribe<AScanningViewModel, List<ClassroomFeedbackCell>>(
                typeof(LiveFeedbackService), "FeedbackCellsUpdated");
        }
    }
}
