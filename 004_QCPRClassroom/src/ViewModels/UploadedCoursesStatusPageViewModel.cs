/*
 * Lists saved classroom sessions from local storage and shows whether all of them have been
 * uploaded. The constructor starts loading the stored data file without awaiting it, so the list
 * fills after construction and the status is set when loading ends. Each stored data set becomes a
 * SavedSession with one spoken sentence built from localized labels. A file passed through
 * navigation parameters is kept in StoredDataFile.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using QCPRClassroom.Models;
using System.Threading.Tasks;
using QCPRClassroom.Interfaces;
using Xamarin.Essentials;
using Environment = System.Environment;
using QCPRClassroom.Constants;
using Newtonsoft.Json;

namespace QCPRClassroom.ViewModels
{
    public class UploadedCoursesStatusPageViewModel : ViewModelBase, IInitializeAsync
    {
        IStorageManager _storageManager;
        private StoredDataSetsFile _storedDataFile;
        private ObservableCollection<SavedSession> _savedSessions;

        bool _isSynchronized;
        bool _isNotSynchronized;

        string _databaseStatusText;

        public UploadedCoursesStatusPageViewModel(INavigationService navigationService, 
            IPageDialogService dialogService, 
            IAnalyticsService analyticsService,
            IStorageManager storageManager) 
            : base(navigationService, dialogService, analyticsService)
        {
            _storageManager = storageManager;
            SavedSessions = new ObservableCollection<SavedSession>();
            LoadData();

        }

        private async Task LoadData()
        {
            // Reads the file from the personal folder. A null file or an empty list of sets adds
            // no sessions, but the status update below still runs.
            var dataFile= await _storageManager.LoadFileAsync<StoredDataSetsFile>("StoredClassroomDatas", global::System.Environment.SpecialFolder.Personal);
            if (dataFile?.ClassroomDataSets != null && dataFile.ClassroomDataSets.Count > 0)
            {
                foreach (var set in dataFile.ClassroomDataSets)
                {
                    // A set counts as uploaded once it has a synchronization date.
                    var session = new SavedSession()
                    {
                        Learners = set.ScoringDataSetDto.Learners,
                        Date = set.ScoringDataSetDto.SessionSummary.SessionStart,
                        AverageNumberOfCompressions = set.ScoringDataSetDto.SessionSummary.Compressions,
                        IsSynchronized = set.SynchronizedDate.HasValue,
                    };

                    string synchronizationinformation = session.IsSynchronized ? QCPRClassroom.Language.Localization.DataIsUploaded : QCPRClassroom.Language.Localization.DataIsNotUploaded;
                    // Drops the text before the first comma of the long date, which in many
                    // cultures is the weekday. With no comma in the date the whole long date is
                    // used.
                    var splittedDate = session.Date.Date.ToLongDateString().Split(',');
                    // For example, a long date of the form weekday, month day, year keeps only the
                    // month day and year parts. They are joined back without their commas.
                    var splittedDateLastPart = splittedDate.Length > 1 ? splittedDate.Skip(1) : splittedDate;
                    // Builds one sentence for screen readers covering date, time, learners,
                    // average compressions and upload status, each part ending with a period. The
                    // no-break space keeps the learners label beside its count.
                    session.AccessabilityText =
                        " " + DateText + " " +
                        String.Join("", splittedDateLastPart) + ". "
                        + TimeText + " " + session.Time + ". "
                        + LearnersText + "\u00A0" + session.Learners + ". "
                        + Language.Localization.AverageNumberOfCompressionsLong + " " + session.AverageNumberOfCompressions + ". "
                        + Language.Localization.Status + ". " + synchronizationinformation;


                    SavedSessions.Add(session);
                }
            }


            UpdateSynchronizedStatus();
        }

        /// <summary>
        /// The database counts as not synchronized if any session is not. An empty list counts as
        /// synchronized. Both flags are always set to opposite values, so the view can bind to
        /// either one.
        /// </summary>
        public void UpdateSynchronizedStatus()
        {
            string databaseInformation = "";
            if (SavedSessions.Any(x => x.IsNotSynchronized))
            {
                IsNotSynchronized = true;
                IsSynchronized = false;
                databaseInformation = Language.Localization.DatabaseStatusNotUpdated;
            }
            else
            {
                IsSynchronized = true;
                IsNotSynchronized = false;
                databaseInformation = Language.Localization.DatabaseStatusUpdated;
            }

            DatabaseStatusText = databaseInformation;
        }

        public StoredDataSetsFile StoredDataFile
        {
            get { return _storedDataFile; }
            set 
            {
                _storedDataFile = value;
            }
        }

        public ObservableCollection<SavedSession> SavedSessions
        {
            get { return _savedSessions; }
            set { SetProperty(ref _savedSessions, value); }
        }

        public bool IsSynchronized
        {
            get { return _isSynchronized; }
            set { SetProperty(ref _isSynchronized, value); }
        }

        public bool IsNotSynchronized
        {
            get { return _isNotSynchronized; }
            set { SetProperty(ref _isNotSynchronized, value); }
        }

        public string DatabaseStatusText
        {
            get { return _databaseStatusText; }
            set { SetProperty(ref _databaseStatusText, value); }
        }

        public string SubTitle
        {
            get
            {
                return Language.Localization.CourseManagementSubTitle;
            }
        }

        public string DateText
        {
            get
            {
                return Language.Localization.Date;
            }
        }

        public string TimeText
        {
            get
            {
                return Language.Localization.Time;
            }
        }

        public string LearnersText
        {
            get
            {
                return Language.Localization.Learners;
            }
        }

        public string AverageNumberOfCompressionsText
        {
            get
            {
                return Language.Localization.AverageNumberOfCompressions;
            }
        }

        public DelegateCommand BackCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    NavigationService.GoBackAsync();
                });
            }
        }

        public Task InitializeAsync(INavigationParameters parameters)
        {
            // Only a non-null file replaces StoredDataFile, so a missing parameter keeps the
            // earlier value.
            if (parameters.GetValue<StoredDataSetsFile>(NavigationParametersConstants.EndSessionInitialParameters) != null)
            {
                StoredDataFile = parameters.GetValue<StoredDataSetsFile>(NavigationParametersConstants.EndSessionInitialParameters);
            }
            return Task.CompletedTask;
        }
    }
}
