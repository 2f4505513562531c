/*
 * Splits a stream of performance samples into active periods and break periods using a per-sample
 * activity flag, then aggregates them into one recording. AddSample classifies each sample with
 * GetStatus from the current and previous flag and appends it to the open period. When the flag
 * changes, it first closes the previous period into the finished lists. StoreRecording closes the
 * open period and aggregates it; only PrepareForNewRecording clears the lists, so it must run
 * before the next recording. GetIntermediateSummary gives a running aggregate without changing any
 * list, and the averaging strategy decides which break samples are kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QCPR.AdvertisedData.Scoring.Context;

namespace QCPR.AdvertisedData.Scoring.DataCollection
{
    public class Recorder
    {
        /// <summary>
        /// Samples of finished active periods only; StoreRecording aggregates these, so a recording
        /// with no active sample stays empty.
        /// </summary>
        private readonly List<PerformanceData> _allActivity;

        /// <summary>
        /// Finished active periods plus the break periods the strategy lets in; it holds every
        /// sample of _allActivity, so it is never empty while _allActivity is not.
        /// </summary>
        private readonly List<PerformanceData> _all;

        /// <summary>
        /// Samples of the break still open; they are moved to _all or dropped when the break ends.
        /// </summary>
        private readonly List<PerformanceData> _breakPeriod;

        private readonly List<PerformanceData> _activePeriod;

        /// <summary>
        /// Flag of the previous sample; GetStatus compares the new flag against it, which is why it
        /// is only updated after the sample has been placed.
        /// </summary>
        private bool _learnerWasActive;

        private AveragingStrategy _strategy;


        /// <summary>
        /// Gets or sets the last performance data before ending this recording
        /// </summary>
        public PerformanceData LatestRecording;

        /// <summary>
        /// Set by the first active sample and kept until PrepareForNewRecording; before that,
        /// inactive samples form the leading Start break.
        /// </summary>
        public bool LearnerHasBeenActiveInRecording { get; private set; }

        /// <summary>
        /// List of all recordings done
        /// </summary>
        public List<PerformanceData> Recordings;

        public Recorder(AveragingStrategy strategy)
        {
            _strategy = strategy;
            _all = new List<PerformanceData>();
            _activePeriod = new List<PerformanceData>();
            _breakPeriod = new List<PerformanceData>();
            _allActivity = new List<PerformanceData>();
            Recordings = new List<PerformanceData>();
            // The lists are created first because both Prepare calls only clear them.
            PrepareForNewASubSession();
            PrepareForNewRecording();
        }

        public void PrepareForNewASubSession()
        {
            // Recordings survives PrepareForNewRecording and is emptied only here.
            Recordings.Clear();
        }

        public void PrepareForNewRecording()
        {
            _all.Clear();
            _activePeriod.Clear();
            _breakPeriod.Clear();
            _allActivity.Clear();
            LatestRecording = GetEmptyRecord();
            LearnerHasBeenActiveInRecording = false;
            _learnerWasActive = false;
        }

        /// <summary>
        /// With flags false, true, true, false, true the statuses are Start, BecameActive, Active,
        /// BreakStart, BreakEnd. Under None both inactive samples are dropped, and under
        /// EachPackage both reach _all. Under any other strategy only the second, mid-recording one
        /// does.
        /// </summary>
        public void AddSample(PerformanceData sample, bool learnerIsActive)
        {
            var status = GetStatus(learnerIsActive);

            switch (status)
            {
                case RecordingStatus.Start:
                    _breakPeriod.Add(sample);
                    break;

                case RecordingStatus.BecameActive:
                    // The leading break is closed before the first active sample is added, so it
                    // never mixes with active samples.
                    FinishBreakPeriod(status);
                    _activePeriod.Add(sample);
                    LearnerHasBeenActiveInRecording = true;
                    break;

                case RecordingStatus.Active:
                    _activePeriod.Add(sample);
                    break;

                case RecordingStatus.BreakStart:
                    FinishActivePeriod();
                    _breakPeriod.Add(sample);
                    break;

                case RecordingStatus.Break:
                    _breakPeriod.Add(sample);
                    break;

                case RecordingStatus.BreakEnd:
                    FinishBreakPeriod(status);
                    _activePeriod.Add(sample);
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            _learnerWasActive = learnerIsActive;
        }

        public void StoreRecording(PerformanceData offset, SessionType sessionType)
        {
            //We must finish the period we are currently in
            if (_learnerWasActive)
                FinishActivePeriod();
            else
                FinishBreakPeriod(RecordingStatus.End);

            // Without any active sample the recording is reset to an empty record and nothing is
            // added to Recordings.
            if (!_allActivity.Any())
            {
                LatestRecording = GetEmptyRecord();
            }
            else
            {
                // Only active samples feed the aggregate; kept break samples affect just the flow
                // fraction set below.
                LatestRecording = Aggregation.AggregateSamples(_allActivity, offset);
                if (_strategy != AveragingStrategy.None)
                {
                    OverrideFlowFractionOfRecording();
                }
                // LatestRecording is set either way, but it is stored only if it shows activity
                // for the given session type.
                if (LatestRecording.AnyActivity(sessionType))
                    Recordings.Add(LatestRecording);
            }
        }

        /// <summary>
        /// Replaces the aggregated flow fraction with the plain mean over _all, kept break samples
        /// included; _all cannot be empty here because StoreRecording calls this only after
        /// _allActivity proved non-empty.
        /// </summary>
        private void OverrideFlowFractionOfRecording()
        {
            //As flow fraction is currently only stored in each set it cant use the activity array if a set is cropped
            LatestRecording.FlowFractionScoreReduction = _all.Average(s => s.FlowFractionScoreReduction);
        }

        /// <summary>
        /// The status tells where the break sits: leading (BecameActive), between active periods
        /// (BreakEnd) or trailing (End), and that decides whether it is kept.
        /// </summary>
        private void FinishBreakPeriod(RecordingStatus status)
        {
            if (ShouldIncludeBreakPeriodAtStatus(status))
                _all.AddRange(_breakPeriod);

            _breakPeriod.Clear();
        }

        private void FinishActivePeriod()
        {
            _allActivity.AddRange(_activePeriod);
            _all.AddRange(_activePeriod);
            _activePeriod.Clear();
        }

        #region Helpers

        private PerformanceData GetEmptyRecord()
        {
            return new PerformanceData
            {
                AggregationLevel = AggregationLevel.Individual
            };
        }

        /// <summary>
        /// Before any activity only Start and BecameActive are possible; afterwards the pair of
        /// previous and current flag selects Active, BreakEnd, BreakStart or Break.
        /// </summary>
        private RecordingStatus GetStatus(bool learnerIsActive)
        {
            if (LearnerHasBeenActiveInRecording)
                if (learnerIsActive)
                    return _learnerWasActive ?
                        RecordingStatus.Active
                        : RecordingStatus.BreakEnd;
                else
                    return _learnerWasActive ?
                        RecordingStatus.BreakStart
                        : RecordingStatus.Break;
            else
                return learnerIsActive ?
                    RecordingStatus.BecameActive
                    : RecordingStatus.Start;
        }

        /// <summary>
        /// Leading and trailing breaks are kept only under EachPackage; breaks between active
        /// periods are kept under any strategy but None.
        /// </summary>
        private bool ShouldIncludeBreakPeriodAtStatus(RecordingStatus status)
        {
            switch (status)
            {
                case RecordingStatus.Start:
                    return _strategy == AveragingStrategy.EachPackage;

                case RecordingStatus.BecameActive:
                    return _strategy == AveragingStrategy.EachPackage;

                case RecordingStatus.BreakStart:
                    return _strategy != AveragingStrategy.None;

                case RecordingStatus.Break:
                    return _strategy != AveragingStrategy.None;

                case RecordingStatus.BreakEnd:
                    return _strategy != AveragingStrategy.None;

                case RecordingStatus.End:
                    return _strategy == AveragingStrategy.EachPackage;

                default:
                    // Active has no case and falls through to true; FinishBreakPeriod is never
                    // given it in this class.
                    return true;
            }
        }

        public PerformanceData GetIntermediateSummary(PerformanceData offset)
        {
            // Passing the previous flag as the current one yields the status of the period still
            // open: Start, Active or Break.
            var status = GetStatus(_learnerWasActive);
            var includeBreakPeriod = ShouldIncludeBreakPeriodAtStatus(status);

            // An open break counts only if the strategy would keep it: for Start that means
            // EachPackage, for Break any strategy but None.
            var currentPeriodBeingAggregated = _learnerWasActive ? _activePeriod
                : includeBreakPeriod ? _breakPeriod
                : new List<PerformanceData>();

            // Copies are aggregated instead of the stored samples, and no list is changed, so this
            // can be called between AddSample calls.
            var clonedCurrentPeriodBeingAggregated = currentPeriodBeingAggregated.Select(p => p.Copy()).ToList();
            var durationLimitedAggregations = _all.Select(s => s.Copy()).ToList();

            durationLimitedAggregations.AddRange(clonedCurrentPeriodBeingAggregated);

            // Unlike StoreRecording this aggregates _all, which may include break samples, and
            // applies no flow-fraction override.
            return Aggregation.AggregateSamples(durationLimitedAggregations, offset);
        }

        #endregion
    }
}
