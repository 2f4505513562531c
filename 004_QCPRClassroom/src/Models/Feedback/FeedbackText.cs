/*
 * Turns scoring results into localized feedback strings for display. Each HintOfImprovement value,
 * in names such as TooHighRate as well as CompressionRate_TooFast, is mapped by a separate switch
 * to a header, an instructor explanation, a learner explanation, a topic word or a flaw word. A
 * race-style sentence is built by rating a speed or QCPR score against fixed thresholds, picking a
 * compliment and, unless the rating is top or there is no flaw, appending the instructor
 * explanation. A total session score picks a fixed or randomly chosen encouragement. All members
 * are static, and the only shared state is the random generator and the two encouragement arrays.
 */
using System;
using QCPR.AdvertisedData.Scoring.Context;
using QCPR.AdvertisedData.Scoring.Feedback;
using QCPR.AdvertisedData.Scoring.Records.Dtos;
using QCPR.Race.Results;
using QCPRClassroom.Language;

namespace QCPRClassroom.Models.Feedback
{
    public static class FeedbackText
    {
        /// <summary>
        /// Hints without a case fall back to the enum name, so untranslated identifier text can
        /// reach the UI. For example, CompressionHandPosition_Incorrect lands here.
        /// </summary>
        public static string GetHeader(HintOfImprovement hintOfImprovement)
        {
            // Rate, release, fraction and interruption hints all share the general Compressions
            // header, while depth hints get their own depth header, so the header names a broad
            // area rather than the exact flaw.
            switch (hintOfImprovement)
            {
                // The scoring library's own hints read as the app's names of the same flaws.
                case HintOfImprovement.VentilationCycles:
                case HintOfImprovement.VentilationFraction_TooFewOrFewMissed:
                case HintOfImprovement.VentilationVolume:
                case HintOfImprovement.VentilationDepth_NotDeepEnough:
                case HintOfImprovement.PreVentsTooFewScoreReduction:
                case HintOfImprovement.VentilationFraction_TooFewBeforeCompressions:
                case HintOfImprovement.PreVentsTooManyScoreReduction:
                case HintOfImprovement.VentilationFraction_TooManyBeforeCompressions:
                    return Localization.Ventilations;
                case HintOfImprovement.CompressDeeper:
                case HintOfImprovement.CompressionDepth_NotDeepEnough:
                case HintOfImprovement.CompressionDepth_TooDeep:
                    return Localization.testResultsHintHeaderDepth;
                case HintOfImprovement.TooHighRate:
                case HintOfImprovement.CompressionRate_TooFast:
                case HintOfImprovement.TooLowRate:
                case HintOfImprovement.CompressionRate_TooSlow:
                case HintOfImprovement.IncompleteRelease:
                case HintOfImprovement.CompressionRelease_NotDeepEnough:
                case HintOfImprovement.CompressionFraction_TooFewOrFewMissed:
                case HintOfImprovement.InterruptionTime_TooLong:
                    return Localization.Compressions;
                case HintOfImprovement.Good:
                case HintOfImprovement.Hints_None_GoodJob:
                    return Localization.testResultsHintHeaderGood;
                default:
                    return hintOfImprovement.ToString();
            }
        }
        /// <summary>
        /// Gives instructor-facing advice for a hint, and the session type matters only for the
        /// flow and interruption hints. A null hint, or any hint without a case here such as
        /// HandPosition or CompressionHandPosition_Incorrect, gives an empty string.
        /// </summary>
        public static string GetHintExplanation(HintOfImprovement? hintOfImprovement, SessionType sessionType)
        {
            if (hintOfImprovement != null)
            {
                switch (hintOfImprovement)
                {
                    // The scoring library's own hints give the same advice as the app's names.
                    case HintOfImprovement.CompressDeeper:
                    case HintOfImprovement.CompressionDepth_NotDeepEnough:
                        return Localization.EnsureYouCompressDeepEnough;
                    case HintOfImprovement.CompressionCycles:
                    case HintOfImprovement.CompressionFraction_TooFewOrFewMissed:
                        return Localization.AimForCompressionsPerCycle;
                    case HintOfImprovement.FlowFraction:
                    case HintOfImprovement.InterruptionTime_TooLong:
                        // Only Live sessions get the wording about interruptions while
                        // compressing, and every other SessionType value gets the shorter text.
                        if (sessionType == SessionType.Live)
                            return Localization.MinimizeInterruptionsWhileCompress;
                        else
                            return Localization.MinimizeInterruptions;
                    case HintOfImprovement.CompressionTooDeep:
                    case HintOfImprovement.CompressionDepth_TooDeep:
                        return Localization.EnsureDoNotCompressDeep;
                    // Too-slow and too-fast hints both return the same AimForACompression string
                    // here, and only GetLearnerHintExplanation separates faster from slower.
                    case HintOfImprovement.TooLowRate:
                    case HintOfImprovement.CompressionRate_TooSlow:
                        return Localization.AimForACompression;
                    case HintOfImprovement.TooHighRate:
                    case HintOfImprovement.CompressionRate_TooFast:
                        return Localization.AimForACompression;
                    case HintOfImprovement.IncompleteRelease:
                    case HintOfImprovement.CompressionRelease_NotDeepEnough:
                        return Localization.EnsureReleaseCompletely;
                    case HintOfImprovement.Good:
                    case HintOfImprovement.Hints_None_GoodJob:
                        return Localization.GoodJob;
                    case HintOfImprovement.VentilationCycles:
                    case HintOfImprovement.VentilationFraction_TooFewOrFewMissed:
                        return Localization.VentilateTwoTimesPerCycle;
                    case HintOfImprovement.VentilationVolume:
                    case HintOfImprovement.VentilationDepth_NotDeepEnough:
                        return Localization.VentilateUntilChestRise;
                    case HintOfImprovement.PreVentsTooFewScoreReduction:
                    case HintOfImprovement.VentilationFraction_TooFewBeforeCompressions:
                    case HintOfImprovement.PreVentsTooManyScoreReduction:
                    case HintOfImprovement.VentilationFraction_TooManyBeforeCompressions:
                        return Localization.StartingCPROnAChild;
                }
            }
            // Reached when the hint is null or matched no case above.
            return "";
        }

        /// <summary>
        /// Learner-facing counterpart of GetHintExplanation. Here a null or unmatched hint falls
        /// back to StartPracticing, never to an empty string. So CompressionCycles, FlowFraction
        /// and VentilationCycles, which have cases in GetHintExplanation, end up with
        /// StartPracticing here.
        /// </summary>
        public static string GetLearnerHintExplanation(HintOfImprovement? hintOfImprovement)
        {
            if (hintOfImprovement != null)
            {
                switch (hintOfImprovement)
                {
                    // The scoring library's own hints (the manikin's packets) read as the same advice.
                    case HintOfImprovement.CompressDeeper:
                    case HintOfImprovement.CompressionDepth_NotDeepEnough:
                        return Localization.CompressDeeper;
                    // Fraction, interruption and too-deep hints are mapped explicitly to the same
                    // StartPracticing text the fallback returns, so these cases and the fallback
                    // give identical output.
                    case HintOfImprovement.CompressionFraction_TooFewOrFewMissed:
                        return Localization.StartPracticing;
                    case HintOfImprovement.InterruptionTime_TooLong:
                        return Localization.StartPracticing;
                    case HintOfImprovement.CompressionDepth_TooDeep:
                        return Localization.StartPracticing;
                    case HintOfImprovement.TooHighRate:
                    case HintOfImprovement.CompressionRate_TooFast:
                        return Localization.CompressSlower;
                    case HintOfImprovement.TooLowRate:
                    case HintOfImprovement.CompressionRate_TooSlow:
                        return Localization.CompressFaster;
                    case HintOfImprovement.IncompleteRelease:
                    case HintOfImprovement.CompressionRelease_NotDeepEnough:
                        return Localization.ReleaseCompressionFully;
                    case HintOfImprovement.Good:
                    case HintOfImprovement.Hints_None_GoodJob:
                        return Localization.Good;
                    case HintOfImprovement.VentilationFraction_TooFewOrFewMissed:
                        return Localization.StartPracticing;
                    // Matches GetFlawFromHint, which also gives VentilationDepth_NotDeepEnough the
                    // too-much wording.
                    case HintOfImprovement.VentilationVolume:
                    case HintOfImprovement.VentilationDepth_NotDeepEnough:
                        return Localization.TooMuchAir;
                    // Hand position hints have a case here but not in GetHintExplanation or
                    // GetHeader, where they give an empty string or the enum name instead.
                    case HintOfImprovement.HandPosition:
                    case HintOfImprovement.CompressionHandPosition_Incorrect:
                        return Localization.HandPosition;
                }
            }
            return Localization.StartPracticing;
        }

        /// <summary>
        /// Extension method that builds one race result sentence per participant. When avgSpeed is
        /// given it replaces the QCPR score as the value rated against the compliment thresholds,
        /// so passing null rates by score. Example: with no speed and a QcprScore whose rounded
        /// value is 96, the level is Nice. With a BiggestFlaw of CompressionRate_TooFast, the
        /// result is the Nice compliment, a space, then the AimForACompression text.
        /// </summary>
        public static string GetRaceStyleFeedbackPerIndividual(this PerformanceDataInterpretationDto interpretation, double? avgSpeed)
        {
            // Without any recorded activity, no score is rated and the fixed default encouragement
            // is returned.
            if (!interpretation.AnyActivity)
                return Localization.Encouragement_DefaultForConstructiveFeedback;

            var awesomenessLevel = GetAwesomenessLevel(avgSpeed ?? interpretation.QcprScore);
            var result = GetComplimentText(awesomenessLevel);

            // An Awesome rating stands alone even when a flaw exists, and a missing flaw also
            // leaves just the compliment, which is an empty string at the None level.
            if (awesomenessLevel == RaceResultComplimentLevel.Awesome || interpretation.BiggestFlaw == null)
                return result;

            // BiggestFlaw is read through Value only after the null check above. The session type
            // comes from the interpretation's scoring context, so Live sessions get the
            // interruption wording.
            string explanation = GetHintExplanation(interpretation.BiggestFlaw.Value, interpretation.ScoringContext.SessionType);
            return string.Format(result + " " + explanation);

        }

        #region 'Race' style text functions



        // tweak these if necessary
        private const float RACE_RESULT_COMPLIMENT_LEVEL_Awesome_THRESHOLD = 99.995f;
        /// <summary>
        /// Thresholds descend from Awesome to Wonderful and are tested highest first, so Wonderful
        /// is the lowest tier despite coming last in the enum, and anything below 90 gives None.
        /// </summary>
        private const float RACE_RESULT_COMPLIMENT_LEVEL_Excellent_THRESHOLD = 97f;
        private const float RACE_RESULT_COMPLIMENT_LEVEL_Nice_THRESHOLD = 95f;
        private const float RACE_RESULT_COMPLIMENT_LEVEL_Wonderful_THRESHOLD = 90f;
        /// <summary>
        /// Compliment tiers, where None means no compliment and GetComplimentText turns it into an
        /// empty string.
        /// </summary>
        private enum RaceResultComplimentLevel
        {
            None,
            Awesome,
            Excellent,
            Nice,
            Wonderful,
        }

        /// can be used in lieu of score to alter encouragement value
        private static RaceResultComplimentLevel GetAwesomenessLevel(double score)
        {
            // The comparisons use the value returned by RaceScoreCalculator.RoundRaceScore, not
            // the raw score. For example, a rounded 97 is Excellent, a rounded 94.9 is Wonderful
            // and a rounded 89 is None.
            double roundedScore = RaceScoreCalculator.RoundRaceScore(score);

            if (roundedScore >= RACE_RESULT_COMPLIMENT_LEVEL_Awesome_THRESHOLD)
                return RaceResultComplimentLevel.Awesome;
            if (roundedScore >= RACE_RESULT_COMPLIMENT_LEVEL_Excellent_THRESHOLD)
                return RaceResultComplimentLevel.Excellent;
            if (roundedScore >= RACE_RESULT_COMPLIMENT_LEVEL_Nice_THRESHOLD)
                return RaceResultComplimentLevel.Nice;
            if (roundedScore >= RACE_RESULT_COMPLIMENT_LEVEL_Wonderful_THRESHOLD)
                return RaceResultComplimentLevel.Wonderful;
            return RaceResultComplimentLevel.None;
        }

        private static string GetComplimentText(RaceResultComplimentLevel level)
        {
            switch (level)
            {
                case RaceResultComplimentLevel.Awesome:
                    return Localization.Compliment_Race_Awesome;
                case RaceResultComplimentLevel.Excellent:
                    return Localization.Compliment_Race_Excellent;
                case RaceResultComplimentLevel.Nice:
                    return Localization.Compliment_Race_Nice;
                case RaceResultComplimentLevel.Wonderful:
                    return Localization.Compliment_Race_Wonderfull;
                default:
                    // None yields an empty string rather than null, so the concatenation in
                    // GetRaceStyleFeedbackPerIndividual still produces text.
                    return string.Empty;
            }
        }

        #endregion

        #region Session End Encouragement

        /// <summary>
        /// Session encouragement based upon total session score
        /// </summary>
        /// <param name="score"></param>
        /// <returns></returns>
        public static string GetSessionEndEncouragement(int score)
        {
            // Bands for an integer total: 100 or more is perfect, 86 to 99 picks a random
            // excellent line and 75 to 85 a random wonderful line. Exactly 0 gives the bad header,
            // and everything else, including 1 to 74 and negative values, gives the good header.
            // For example, 80 skips the first two checks and lands in the wonderful band.
            if (score >= 100)
                return Localization.Compliment_Session_End_Perfect;

            if (score >= 86)
                return GetRandomExcellentEncouragement();

            if (score >= 75)
                return GetRandomWonderfulEncouragement();

            if (score == 0)
                return Localization.testResultsHintHeaderBad;

            return Localization.testResultsHintHeaderGood;
        }

        /// <summary>
        /// Evaluated once during static initialization, not per call. The random pickers index into
        /// these arrays by remainder, so each array must stay non-empty or the modulo throws a
        /// divide-by-zero exception.
        /// </summary>
        private static readonly string[] _excellentEncouragements = new[]
        {
            Localization.Compliment_Race_Excellent,
            Localization.Compliment_Session_End_Fantastic,
        };

        private static readonly string[] _wonderfulEncouragements = new[]
        {
            Localization.Compliment_Race_Wonderfull,
            Localization.GreatJob,
        };

        /// <summary>
        /// Shared by both pickers and created once, when the class's static fields are initialized.
        /// </summary>
        private static readonly Random _randomGenerator = new Random();

        private static string GetRandomExcellentEncouragement()
        {
            // Next() returns a non-negative int, so the remainder is a valid index from 0 to
            // Length minus 1. With two entries, an even draw picks the first string and an odd
            // draw the second.
            return _excellentEncouragements[_randomGenerator.Next() % _excellentEncouragements.Length];
        }
        private static string GetRandomWonderfulEncouragement()
        {
            return _wonderfulEncouragements[_randomGenerator.Next() % _wonderfulEncouragements.Length];
        }

        #endregion


        /// <summary>
        /// Maps a hint to a lower-case topic word. Only the Category_Flaw style names have cases.
        /// Short names such as TooHighRate or VentilationVolume, and
        /// CompressionHandPosition_Incorrect, fall to the default topic.
        /// </summary>
        private static string GetTopicFromHint(HintOfImprovement hint)
        {
            switch (hint)
            {
                case HintOfImprovement.CompressionDepth_NotDeepEnough:
                case HintOfImprovement.CompressionDepth_TooDeep:
                    return Localization.CompressionDepth_allLowerCase;
                case HintOfImprovement.CompressionRate_TooSlow:
                case HintOfImprovement.CompressionRate_TooFast:
                    return Localization.CompressionRate_allLowerCase;
                case HintOfImprovement.CompressionRelease_NotDeepEnough:
                    return Localization.CompressionRelease_allLowerCase;
                case HintOfImprovement.CompressionFraction_TooFewOrFewMissed:
                    return Localization.NumberOfCompressionsPerCycle_allLowerCase;
                case HintOfImprovement.InterruptionTime_TooLong:
                    return Localization.Flow_lowerCase;

                case HintOfImprovement.VentilationDepth_NotDeepEnough:
                    return Localization.VentilationVolume_allLowerCase;
                case HintOfImprovement.VentilationFraction_TooFewOrFewMissed:
                    return Localization.NumberOfVentilationsPerCycle_allLowerCase;
                case HintOfImprovement.VentilationFraction_TooFewBeforeCompressions:
                case HintOfImprovement.VentilationFraction_TooManyBeforeCompressions:
                    return Localization.NumberOfVentilationsBeforeCompressions_allLowerCase;
                default:
                    return Localization.DefaultHintTopic_allLowerCase;
            }
        }

        /// <summary>
        /// Companion to GetTopicFromHint that gives the lower-case flaw word, so the two outputs
        /// pair up: CompressionRate_TooFast gives a rate topic and a too-fast flaw. Hints without a
        /// case, including VentilationFraction_TooFewOrFewMissed and
        /// CompressionFraction_TooFewOrFewMissed, get the not-accurate word.
        /// </summary>
        private static string GetFlawFromHint(HintOfImprovement hint)
        {
            switch (hint)
            {
                case HintOfImprovement.CompressionDepth_NotDeepEnough:
                    return Localization.NotDeepEnough_allLowerCase;
                case HintOfImprovement.CompressionDepth_TooDeep:
                    return Localization.TooDeep_allLowerCase;
                case HintOfImprovement.InterruptionTime_TooLong:
                    return Localization.Interrupted_lowerCase;
                case HintOfImprovement.CompressionRelease_NotDeepEnough:
                    return Localization.Incomplete_lowerCase;
                case HintOfImprovement.CompressionRate_TooFast:
                    return Localization.TooFast_allLowerCase;
                case HintOfImprovement.CompressionRate_TooSlow:
                    return Localization.TooSlow_allLowerCase;
                // No "TooMuchOrShallow"
                case HintOfImprovement.VentilationDepth_NotDeepEnough:
                    return Localization.TooMuch_allLowerCase;
                case HintOfImprovement.VentilationFraction_TooFewBeforeCompressions:
                    return Localization.TooFew_allLowerCase;
                case HintOfImprovement.VentilationFraction_TooManyBeforeCompressions:
                    return Localization.TooMany_allLowerCase;
                default:
                    return Localization.NotAccurate_allLowerCase;
            }

        }
    }
}
