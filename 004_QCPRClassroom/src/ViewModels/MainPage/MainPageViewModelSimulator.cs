/*
 * Produces fake classroom feedback. Start builds one randomly hinted cell per configured manikin
 * and passes the list to a callback every UpdateInterval milliseconds until Stop is called. A run
 * counter lets a newer Start end an older loop that is still waiting in its delay.
 */
using QCPR.AdvertisedData.Scoring.Context;
using QCPR.AdvertisedData.Scoring.Feedback;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using QCPRClassroom.Settings;
using Zalrevel.PCL.Common.Helpers;

namespace QCPRClassroom.ViewModels.MainPage
{
    public class MainPageViewModelSimulator
    {
        private static Random _random;
        public static int UpdateInterval { get; set; } = 1000;
        public bool SimulatorRunning { get; private set; } = false;
        /// <summary>
        /// Counts calls to Start that actually begin a loop; a loop keeps running only while its
        /// own number is the latest.
        /// </summary>
        private int _runId;

        public async Task Start(QCPR.AdvertisedData.Scoring.Context.SessionType sessionType, EventHandler<FeedbackCellDataUpdatedArgs> eventCallback) {
            if (SimulatorRunning) {
                return; //already running
            }

            SimulatorRunning = true;
            var runId = ++_runId;

            // After Stop and a quick new Start, the old loop wakes with runId 1 while _runId is 2,
            // so it exits instead of running beside the new one.
            while (SimulatorRunning && runId == _runId) {
                // Exceptions from the callback are logged and the loop continues after the delay, so
                // one failing update does not end the simulation.
                try {
                    eventCallback?.Invoke(this, new FeedbackCellDataUpdatedArgs(Create(), sessionType));
                }
                catch (Exception exc) {
                    Log.Debug($"Simulator error {exc.Message}", exc);
                }

                await Task.Delay(UpdateInterval);
            }
        }

        public void Stop() {
            SimulatorRunning = false;
        }

        private static IFeedbackCellData Create(int name) {
            // The shared Random is created on first use; RandomHintOfImprovement relies on this
            // having happened first.
            _random = _random ?? new Random();

            return new ClassroomFeedbackCell() {
                Name = name.ToString(),
                AnyActivity = true,
                SensorIsTurnedOff = false,
                HintOfImprovement = RandomHintOfImprovement(),
            };
        }

        public static List<IFeedbackCellData> Create() {
            var items = new List<IFeedbackCellData>();

            // Cells are named "1" up to the configured count; a count of zero or less gives an
            // empty list.
            for (var i = 1; i <= ClassroomGridSettings.AmountOfManikinsToShow; i++) {
                items.Add(Create(i));
            }

            return items;
        }

        private static HintOfImprovement RandomHintOfImprovement() {
            var improvements = new [] {
                HintOfImprovement.None,
                HintOfImprovement.PressFaster,
                HintOfImprovement.PressHarder,
                HintOfImprovement.UseFullRecoil,
                HintOfImprovement.UseFullRecoil,
                HintOfImprovement.CenterOnChest,
                HintOfImprovement.RemoveLeftHand
            };
            // Next with an exclusive upper bound picks an index from 0 to Length - 1, so every
            // entry can be chosen.
            return improvements[_random.Next(0, improvements.Length)];
        }
    }
}
