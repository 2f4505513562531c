/*
 * Bindable summary of a stored classroom session: its date, learner count, average compressions,
 * sync state and accessibility text. Each setter stores its value and raises a change notification
 * through NotifyPropertyChanged. DateString and Time are derived from Date in local time on each
 * read.
 */
using System;
using Newtonsoft.Json;
using QCPR.AdvertisedData.Scoring.Records.Dtos;
using QCPR.PCL.Forms.Common;

namespace QCPRClassroom.Models
{
    public class SavedSession : BindableBase
    {
        private DateTimeOffset _date;
        private ScoringDataSetDto _classroomDataSet;
        private bool _isSynchronized;
        private string _time;
        private int _learners;
        private int _averageNumberOfCompressions;
        private string _accessabilityText;

        public DateTimeOffset Date
        {
            get => _date;
            set
            {
                _date = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// The getter rebuilds the short date text from Date on every read, so a value stored by
        /// the setter is replaced the next time the property is read.
        /// </summary>
        public string DateString
        {
            get
            {
                _dateString = Date.ToLocalTime().ToString("d");
                return _dateString;
            }
            set
            {
                _dateString = value;
                NotifyPropertyChanged();
            }
        }

        public string Time
        {
            get
            {
                // Converts to local time and applies the current culture's short time pattern "t";
                // as with DateString, a value from the setter is overwritten on read.
                _time = Date.ToLocalTime().ToString("t");
                return _time;
            }
            set
            {
                _time = value;
                NotifyPropertyChanged();
            }
        }

        public int Learners
        {
            get => _learners;
            set
            {
                _learners = value;
                NotifyPropertyChanged();
            }
        }

        public int AverageNumberOfCompressions
        {
            get => _averageNumberOfCompressions;
            set
            {
                _averageNumberOfCompressions = value;
                NotifyPropertyChanged();
            }
        }
        
        public bool IsSynchronized
        {
            get => _isSynchronized;
            set
            {
                _isSynchronized = value;
                NotifyPropertyChanged();
            }
        }

        public string AccessabilityText
        {
            get => _accessabilityText;
            set
            {
                _accessabilityText = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Computed from IsSynchronized and excluded from JSON serialization.
        /// </summary>
        [JsonIgnore]
        public bool IsNotSynchronized => !IsSynchronized;

        /// <summary>
        /// Holds the last short date text built by the DateString getter, and is excluded from
        /// JSON.
        /// </summary>
        [JsonIgnore]
        public string _dateString { get; private set; }
    }
}
