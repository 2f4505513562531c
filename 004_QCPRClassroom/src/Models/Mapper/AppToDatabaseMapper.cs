/*
 * Turns a scored session data set into one SessionDTO tree for sending to the server, holding
 * learners, subsessions and the recordings inside each subsession. MakeSessionDTO is the only
 * public entry point. It first stores the session id in a field, which the private learner and
 * subsession builders then copy into every child DTO. Every DTO starts from CreateBase, which
 * rounds the interpretation's scores to integers and maps its hint to the database enum through
 * HintOfImprovementConverter. The caller's code then overwrites selected fields. Organization and
 * site come from static settings, and the location comes from the optional geolocation service.
 */
using System.Collections.Generic;
using System.Linq;
using QCPRClassroom.Interfaces;
using SharedAppWeb.Enums;
using System;
using Zalrevel.PCL.Common.Helpers;
using QCPR.AdvertisedData.Scoring;
using QCPR.AdvertisedData.Scoring.Context;
using QCPR.AdvertisedData.Scoring.CustomMath;
using QCPR.AdvertisedData.Scoring.Records.Dtos;
using QCPRClassroom.Settings;
using SharedAppWeb.DTOs;
using SessionMode = QCPR.AdvertisedData.Scoring.Context.SessionMode;

namespace QCPRClassroom.Models.Mapper
{
    public class AppToDatabaseMapper
    {
        /// <summary>
        /// May be null, so MakeSessionDTO checks it, and the last known location, before it copies
        /// any location fields.
        /// </summary>
        private IGeolocationService _geolocationService;
        /// <summary>
        /// Written at the start of each MakeSessionDTO call and read by MakeLearnerDTO and
        /// MakeSubSessionDTO, so a later call on the same instance replaces it.
        /// </summary>
        private Guid _sessionId;

        public AppToDatabaseMapper(IGeolocationService geolocationService)
        {
            _geolocationService = geolocationService;
        }

        /// <summary>
        /// Creates a session data transfer object from the application's session data transfer object.
        /// </summary>
        /// <param name="appData">
        /// Application data object to serialize
        /// </param>
        /// <returns>
        /// A DTO that can be used to send a session, subsessions, learners and recordings to the server
        /// </returns>
        public SessionDTO MakeSessionDTO(ScoringDataSetDto appData)
        {
            var appSummary = appData.SessionSummary;
            // Has to be set before the Select calls below, because the learner and subsession
            // builders read this field while they run.
            _sessionId = appData.SessionId;
            // CreateBase fills CprScore and the hint from the summary's interpretation. The next
            // two lines replace both, with the rounded unweighted average test score and the
            // summary feedback.
            var session = CreateBase<SessionDTO>(appData.SessionSummary.Interpretation);
            session.CprScore = Rounding.RoundToInt(appData.SessionSummary.UnweightedAverageQcprTestScore);
            session.HintOfImprovement = HintOfImprovementConverter(appSummary.Feedback);
            var first = appSummary.SessionStart;
            var last = appSummary.SessionEnd;

            var subSessions = new List<SubSessionDTO>();
            // A null list leaves the result empty. Tests whose scoring context is not Class mode
            // are dropped.
            if (appData.Tests != null)
            {
                subSessions = appData.Tests.Where(x => x.Interpretation.ScoringContext.SessionMode == SessionMode.Class).Select((MakeSubSessionDTO)).ToList();
            }
            var subraces = new List<SubSessionDTO>();
            // Only races whose scoring context is Race mode are kept.
            if (appData.Races != null)
            {
                subraces = appData.Races.Where(x => x.Interpretation.ScoringContext.SessionMode == SessionMode.Race).Select((MakeSubSessionDTO)).ToList();
            }
            var total = new List<SubSessionDTO>();
            // Tests and races are merged into one list ordered by start time. OrderBy is stable,
            // so when two start times are equal, the test comes before the race.
            total.AddRange(subSessions.Concat(subraces).OrderBy(ss => ss.FirstDataRecieved).ToList());

            // Each learner takes the whole session's start and end times, not times of its own.
            var learners = appData.IndividualsSummaries.Select(MakeLearnerDTO).ToList();
            foreach (var learnerDto in learners)
            {
                learnerDto.FirstDataRecieved = first;
                learnerDto.LastDataRecieved = last;
            }

            session.FirstDataRecieved = first;
            session.LastDataRecieved = last;
            // Organization and site are read from static settings at the moment of mapping, so
            // they reflect whatever is selected then.
            session.OrganizationId = Settings.Settings.SelectedOrganization;
            session.SiteId = Settings.Settings.SelectedSite;
            // Without a service or a known location, the location fields keep the DTO's default
            // values.
            if (_geolocationService != null && _geolocationService.LastKnownLocation != null)
            {
                session.Latitude = _geolocationService.LastKnownLocation.Latitude;
                session.Longitude = _geolocationService.LastKnownLocation.Longitude;
                session.Country = _geolocationService.LastKnownLocation.Country;
                session.CountryCode = _geolocationService.LastKnownLocation.CountryCode;
                session.AdminArea = _geolocationService.LastKnownLocation.AdminArea;
                session.Locality = _geolocationService.LastKnownLocation.Locality;
                session.SubLocality = _geolocationService.LastKnownLocation.SubLocality;
            }
            session.SessionId = appData.SessionId;
            session.Learners = learners;
            // The count is taken from the individual summaries, not from the subsessions' learner
            // counts.
            session.NumberOfLearners = learners.Count();
            session.SubSessions = total;
            return session;
        }

        /// <summary>
        /// Cretes a learner data transfer object from the domain participant object
        /// </summary>
        /// <param name="appIndividual">
        /// The individual learner
        /// </param>
        /// <returns>
        /// A data transfer object containing a subset of learner's information
        /// that needs to be sent to the server
        /// </returns>
        private LearnerDTO MakeLearnerDTO(IndividualResultDto appIndividual)
        {
            // After CreateBase, CprScore and the hint are overwritten with the individual's own
            // score and biggest flaw, in place of the values taken from the interpretation.
            var learner = CreateBase<LearnerDTO>(appIndividual.Interpretation);
            learner.SessionId = _sessionId;
            learner.ManikinName = appIndividual.ManikinName;
            learner.ManikinSensorUid = appIndividual.SensorId;
            learner.CprScore = Rounding.RoundToInt(appIndividual.CprScore);
            learner.HintOfImprovement = HintOfImprovementConverter(appIndividual.BiggestFlaw);
            return learner;
        }

        /// <summary>
        /// Creates a subsession data transfer object from the main session object.
        /// </summary>
        /// <param name="subsessionDto">
        /// This subsession's scoring data
        /// </param>
        /// <returns>
        /// A data transfer object containing a subset of subsession's information
        /// that needs to be sent to the server
        /// </returns>
        private SubSessionDTO MakeSubSessionDTO(SubSessionDataSetDto subsessionDto)
        {
            // Start, stop and learner count come straight from the subsession. One recording is
            // built for each individual result.
            var subSession = CreateBase<SubSessionDTO>(subsessionDto.Interpretation);
            subSession.FirstDataRecieved = subsessionDto.Start;
            subSession.LastDataRecieved = subsessionDto.Stop;
            subSession.SessionId = _sessionId;
            subSession.NumberOfLearners = subsessionDto.Learners;
            subSession.Recordings = subsessionDto.IndividualResults
              .Select(MakeRecordingDTO)
              .ToList();
            subSession.HintOfImprovement = HintOfImprovementConverter(subsessionDto.Interpretation.BiggestFlaw);
            // Each recording's times and battery level are taken from the samples that share its
            // sensor id. When there are no samples, or none for that sensor, those fields keep
            // their defaults.
            foreach (var recording in subSession.Recordings)
            {
                if(subsessionDto.Samples != null && subsessionDto.Samples.Any())
                {
                    var first = subsessionDto.Samples
                    .FirstOrDefault(d => d.SensorId == recording.ManikinSensorUid);
                    var last = subsessionDto.Samples
                    .LastOrDefault(d => d.SensorId == recording.ManikinSensorUid);
                    if (first != null && last != null)
                    {
                        // Length is the gap between the receive times of the first and last
                        // samples, plus the last sample's own span in milliseconds. For example,
                        // if the first sample is received at 10:00:00 and the last at 10:01:00,
                        // and the last runs from timestamp 5000 to 8000, the length is 60 s + 3 s
                        // = 63 s, so the end time is 10:01:03.
                        var length = (last.FirstDataReceived - first.FirstDataReceived).Add(TimeSpan.FromMilliseconds((last.LastTimeStamp - last.FirstTimeStamp)));
                        recording.FirstDataRecieved = first.FirstDataReceived;
                        recording.LastDataRecieved = first.FirstDataReceived.Add(length);
                        // FindLast picks the same last sample for this sensor as LastOrDefault
                        // above, so the battery level reported is the one from the sensor's final
                        // sample.
                        recording.BatteryLevel = (subsessionDto.Samples.FindLast((SampleDto d) => d.SensorId == recording.ManikinSensorUid)).BatteryLevel;
                    }
                }
            }
            return subSession;
        }

        /// <summary>
        /// Creates a recording data transfer object from the participant object
        /// </summary>
        /// <param name="appIndividual">
        /// The session learner
        /// </param>
        /// <returns>
        /// A data transfer object containing a subset of learner's information for the given subsession
        /// that needs to be sent to the server
        /// </returns>
        private RecordingDTO MakeRecordingDTO(IndividualResultDto appIndividual)
        {
            // Only the sensor id is added. The hint is set again from the individual's biggest
            // flaw rather than from the interpretation's.
            var recording = CreateBase<RecordingDTO>(appIndividual.Interpretation);
            recording.ManikinSensorUid = appIndividual.SensorId;
            recording.HintOfImprovement = HintOfImprovementConverter(appIndividual.BiggestFlaw);
            return recording;
        }

        /// <summary>
        /// The new() constraint lets every DTO type be built here. A null interpretation gives back
        /// an object whose fields all hold their defaults.
        /// </summary>
        private T CreateBase<T>(PerformanceDataInterpretationDto interpretation) where T : IResultBaseDTO, new()
        {
            var result = new T();
            if (interpretation == null)
                return result;

            // The score is rounded to an integer through Rounding.RoundToInt. The hint goes
            // through the same converter that all the other DTO hints use.
            result.CprScore = Rounding.RoundToInt(interpretation.QcprScore);
            result.HintOfImprovement = HintOfImprovementConverter(interpretation.BiggestFlaw);

            // Raw counts are copied unchanged. Measured values that may be absent go through
            // NullOrRounded, so a missing value stays null instead of becoming zero.
            result.Compressions = interpretation.Compressions;
            result.CompressionsWithAdequateDepth = interpretation.CompressionsWithAdequateDepth;
            result.CompressionsCompleteReleased = interpretation.CompressionsWithCompleteRelease;
            result.CompressionsWithLeaning = interpretation.CompressionsWithLeaning;
            result.CompressionDepth = NullOrRounded(interpretation.CompressionDepth);
            result.CompressionRate = NullOrRounded(interpretation.CompressionRate);
            result.CompressionScore = NullOrRounded(interpretation.CompressionScore);
            // With zero compressions the percentages are null, so an empty test reports no data
            // rather than 0 %.
            result.PercentageCompressionsCompletelyReleased = interpretation.Compressions > 0 ? interpretation.PercentCompleteReleased : (int?)null;
            result.PercentageCompressionsAdequateDepth = interpretation.Compressions > 0? interpretation.PercentAdequateDepth : (int?) null;


            result.Ventilations = interpretation.Ventilations;
            result.VentilationsWithTooMuchVolume = interpretation.VentilationsTooMuchVolume;
            result.VentilationsWithAdequateVolume = interpretation.VentilationsAdequateVolume;
            result.VentilationScore = NullOrRounded(interpretation.VentilationScore);

            // The same rule applies to ventilations: the percentages are null unless at least one
            // ventilation was counted.
            result.PercentageVentilationsAdequateVolume = interpretation.Ventilations > 0? interpretation.PercentAdequateVolume : (int?) null;
            result.PercentageVentilationsTooMuchVolume = interpretation.Ventilations > 0 ? interpretation.PercentTooMuchVolume : (int?)null;

            //Score reduction
            result.CompressionFlowFractionScoreReduction = NullOrRounded(interpretation.FlowFractionScoreReduction);
            result.IncompleteCompressionReleaseScoreReduction = NullOrRounded(interpretation.IncompleteReleaseScoreReduction);
            result.CompressionDepthScoreReduction = NullOrRounded(interpretation.DepthScoreReduction);
            result.TooLowCompressionRateScoreReduction = NullOrRounded(interpretation.TooLowCompressionRateScoreReduction);
            result.TooHighCompressionRateScoreReduction = NullOrRounded(interpretation.TooHighCompressionRateScoreReduction);
            result.PerSetCompressionsScoreReduction = NullOrRounded(interpretation.PerSetCompressionsScoreReduction);
            result.PerSetVentilationScoreReduction = NullOrRounded(interpretation.PerSetVentilationsScoreReduction);
            result.ExcessiveVentilationVolumeScoreReduction = NullOrRounded(interpretation.ExcessiveVentilationVolumeScoreReduction);
            // The inactivity reduction is filled from the interpretation's no-flow-time
            // percentage.
            result.InactivityScoreReduction = NullOrRounded(interpretation.PercentNoFlowTime);
            return result;
        }

        /// <summary>
        /// A null input returns null. Otherwise the float is rounded to an int through
        /// Rounding.RoundToInt.
        /// </summary>
        private int? NullOrRounded(float? number) => number.HasValue ?  Rounding.RoundToInt(number.Value) : (int?) null;

        /// <summary>
        /// ToUniversalTime treats a DateTime of Unspecified kind as local time. The result
        /// therefore always has a zero offset.
        /// </summary>
        private static DateTimeOffset ToDateTimeOffset(DateTime dateTime) => new DateTimeOffset(dateTime.ToUniversalTime());

        /// <summary>
        /// Maps the scoring library's hint to the database enum. A null hint maps to None.
        /// </summary>
        private HintOfImprovement HintOfImprovementConverter(QCPR.AdvertisedData.Scoring.Feedback.HintOfImprovement? appHint)
        {
            if(!appHint.HasValue)
            {
                return HintOfImprovement.None;
            }
            switch (appHint.Value)
            {
                // The scoring library's own hints (0 to UnKnown) have the database enum's names and numbers.
                case var libraryHint when libraryHint <= QCPR.AdvertisedData.Scoring.Feedback.HintOfImprovement.UnKnown: return (HintOfImprovement)libraryHint;
                // Values that match the guard in the first case never reach these named cases. The
                // values after UnKnown are matched one by one, by name, instead of by a cast.
                case QCPR.AdvertisedData.Scoring.Feedback.HintOfImprovement.CompressionsPerSetTooBig: return HintOfImprovement.CompressionsPerSetTooBig;
                case QCPR.AdvertisedData.Scoring.Feedback.HintOfImprovement.CompressionRateTooHigh: return HintOfImprovement.CompressionRateTooHigh;
                case QCPR.AdvertisedData.Scoring.Feedback.HintOfImprovement.Inactivity: return HintOfImprovement.Inactivity;
                case QCPR.AdvertisedData.Scoring.Feedback.HintOfImprovement.CompressionRateTooLow: return HintOfImprovement.CompressionRateTooLow;
                case QCPR.AdvertisedData.Scoring.Feedback.HintOfImprovement.CompressionsDepthTooHigh: return HintOfImprovement.CompressionsDepthTooHigh;
                case QCPR.AdvertisedData.Scoring.Feedback.HintOfImprovement.CompressionsDepthTooLow: return HintOfImprovement.CompressionsDepthTooLow;
                case QCPR.AdvertisedData.Scoring.Feedback.HintOfImprovement.IncompleteRecoil: return HintOfImprovement.IncompleteRecoil;
                case QCPR.AdvertisedData.Scoring.Feedback.HintOfImprovement.LittleCompressions: return HintOfImprovement.LittleCompressions;
                case QCPR.AdvertisedData.Scoring.Feedback.HintOfImprovement.LowVentilationVolume: return HintOfImprovement.LowVentilationVolume;
                case QCPR.AdvertisedData.Scoring.Feedback.HintOfImprovement.MediumVentilationVolume: return HintOfImprovement.MediumVentilationVolume;
                // The library's second none value is folded into the database's None.
                case QCPR.AdvertisedData.Scoring.Feedback.HintOfImprovement.None2: return HintOfImprovement.None;
                case QCPR.AdvertisedData.Scoring.Feedback.HintOfImprovement.VentilationsPerSetTooBig: return HintOfImprovement.VentilationsPerSetTooBig;
                case QCPR.AdvertisedData.Scoring.Feedback.HintOfImprovement.VentilationsWithTooMuchVolume: return HintOfImprovement.VentilationsWithTooMuchVolume;
                case QCPR.AdvertisedData.Scoring.Feedback.HintOfImprovement.WaitingForDevice: return HintOfImprovement.WaitingForDevice;            
                // Any hint that matches no case is logged under the code DBM1 and becomes None, so
                // a new library value never makes the mapping throw.
                default:
                    {
                        Log.Error("Hint of improvement could not be mappped to database enum", new NotImplementedException("Hint of improvement could not be mappped to database enum"), "DBM1");
                        return HintOfImprovement.None;
                    }
            }
        }
    }
}
