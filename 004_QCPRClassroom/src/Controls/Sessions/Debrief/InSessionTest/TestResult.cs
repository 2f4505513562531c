/*
 * Holds the outcome of one in-session test for the debrief. It is built either from a score,
 * session type and feedback list, or from a full sub-session data set that also supplies duration,
 * compression and ventilation counts and derived feedback. HeaderText fills a localized format
 * with a label picked by session type.
 */
using QCPR.AdvertisedData.Scoring.Context;
using QCPR.AdvertisedData.Scoring.Records.Dtos;
using QCPRClassroom.Language;
using QCPRClassroom.Settings;
using System;
using System.Collections.Generic;

namespace QCPRClassroom.Controls.Sessions.Debrief.InSessionTest
{
	public class TestResult
	{
		public float TotalScore { get; }
		public SessionType SessionType { get; }
		public int TestDurationSeconds { get; }
		public int AverageTotalCompressions { get; }
		public int AverageTotalVentilations { get; }
		public List<Feedback> Feedback { get;  }
		public SubSessionDataSetDto DataSet { get; }

		public string HeaderText => string.Format(Localization.TestResultsHeader, GetSessionTypeText());

		/// <summary>
		/// Results built this way keep duration and both counts at zero and DataSet null, so only
		/// score, type and feedback carry meaning.
		/// </summary>
		public TestResult(
			int score, 
			SessionType type, 
			List<Feedback> hints)
		{
			TotalScore = score;
			SessionType = type;
			Feedback = hints;
        }

		private string GetSessionTypeText()
		{
			switch (SessionType)
			{
				case SessionType.Compression:
					return Localization.compressionsOnly;
				case SessionType.Ventilation:
					return Localization.ventilationsOnly;
				case SessionType.CompressionAndVentilation:
					return Localization.thirtyTwoCpr;
				default:
					// Any other session type makes HeaderText throw instead of producing a header.
					throw new Exception("Unknown session type");
			}
		}

		public TestResult(SubSessionDataSetDto dataSet)
		{
			TotalScore = dataSet.RoundedQcprScore;
			SessionType = dataSet.Type;
			TestDurationSeconds = dataSet.TestDurationSeconds;
			AverageTotalCompressions = ((RecordBaseDto)dataSet).Compressions;
			AverageTotalVentilations = ((RecordBaseDto)dataSet).Ventilations;
			// The namespace qualifier is needed because inside this class the name Feedback
			// resolves to the property, not the type.
			Feedback = InSessionTest.Feedback.GetFeedback(dataSet);
			DataSet = dataSet;
        }
	}
}
