/*
 * Holds the fixed summary of one session's compression timing, built once from the calculator's
 * totals.
 */
using System;

namespace QCPRClassroom.CameraAlgorithm
{
    public class SessionResult
    {

	    public int SessionId { get; }
        public static string TAG { get; } = "SessionInfoResult";
        public double SecondsToFirstCompression { get; }

	    public double HandsOffTime { get; }

	    public double TotalCompressionTime { get; }

	    public double TotalTimeWithUnknownRate { get; }

	    public int TotalNumberOfCompressions { get; }

	    public int AverageCompressionRateOfRatesAboveZero { get; }

	    /// <summary>
	    /// TotalTimeWithUnknownRate has handsOffTime added in. The count and rate are rounded with
	    /// Math.Round's default to-even rule before the int cast, so 2.5 becomes 2 and 3.5 becomes
	    /// 4.
	    /// </summary>
	    public SessionResult(double secondsToFirstCompression, double handsOffTime,
	                         double totalCompressionTime, double totalTimeWithUnknownRate, double averageCompressionRateOfRatesAboveZero,
	                         double totalNumberOfCompressions)
	    {
		    this.SecondsToFirstCompression = secondsToFirstCompression;
		    this.HandsOffTime = handsOffTime;
		    this.TotalCompressionTime = totalCompressionTime;
		    this.TotalTimeWithUnknownRate = totalTimeWithUnknownRate + handsOffTime;
		    this.TotalNumberOfCompressions = (int) Math.Round(totalNumberOfCompressions);
		    this.AverageCompressionRateOfRatesAboveZero = (int) Math.Round(averageCompressionRateOfRatesAboveZero);
	    }

    }
}
