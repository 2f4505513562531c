/*
 * Pairs a scoring data set with a nullable synchronization date for ISynchronized. The date stays
 * null until it is set.
 */
using QCPR.AdvertisedData.Scoring.Records.Dtos;
using QCPRClassroom.Interfaces;
using System;

namespace QCPRClassroom.Models
{
    public class SyncedScoringDataSetDto : ISynchronized
    {
        private ScoringDataSetDto _scoringDataSetDto;

        public ScoringDataSetDto ScoringDataSetDto
        {
            get => _scoringDataSetDto;
            set => _scoringDataSetDto = value;
        }
        public DateTime? SynchronizedDate { get; set; }
    }
}
