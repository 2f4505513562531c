/*
 * Turns the session summary of a scoring data set into display strings and accessibility texts for
 * the class summary page. InitializeAsync is the only entry point. When the navigation parameter
 * holds a data set, it fills the counters through PopulateSessionProperty, builds the list view
 * model, and formats the date, learner count and duration. It then picks the tip from the biggest
 * flaw, rounds the score and chooses an encouragement from it. RoundedPercentScore drives
 * RoundedPercentScoreText and NumberOfStars, which are computed on read, so its setter raises
 * their change notices.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using QCPR.AdvertisedData.Scoring.CustomMath;
using QCPR.AdvertisedData.Scoring.Records.Dtos;
using QCPRClassroom.Constants;
using QCPRClassroom.Controls.Sessions.Debrief.ViewComponents;
using QCPRClassroom.Helpers;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Language;
using QCPRClassroom.Models.Feedback;

namespace QCPRClassroom.ViewModels
{
    public class ClassSummaryPageViewModel : ViewModelBase, IInitializeAsync
    {
        private ScoringDataSetDto _classroomDataSet;
        public ScoringDataSetDto ClassroomDataSet => _classroomDataSet;

        private int _roundedPercentScore;
        /// <summary>
        /// The derived notices are raised only when SetProperty reports a real change, so assigning
        /// the same score twice notifies nothing.
        /// </summary>
        public int RoundedPercentScore
        {
            get { return _roundedPercentScore; }
            set
            {
                if (SetProperty(ref _roundedPercentScore, value))
                {
                    NotifyPropertyChanged(nameof(RoundedPercentScoreText));
                    NotifyPropertyChanged(nameof(NumberOfStars));
                }
            }
        }
        /// <summary>
        /// A score of 87 shows as "87 %".
        /// </summary>
        public string RoundedPercentScoreText => $"{RoundedPercentScore} %";

        /// <summary>
        /// Computed by TestResultScoreHelper on every read; it has no backing field, so it depends
        /// on the notice raised from the RoundedPercentScore setter.
        /// </summary>
        public int NumberOfStars => TestResultScoreHelper.NumberOfStars(RoundedPercentScore);

        private string _encouragement;
        public string Encouragement
        {
            get { return _encouragement; }
            set { SetProperty(ref _encouragement, value); }
        }

        private string _dateTime;
        public string DateTime
        {
            get { return _dateTime; }
            set { SetProperty(ref _dateTime, value); }
        }

        private string _numberOfCompressions;
        public string NumberOfCompressions
        {
            get { return _numberOfCompressions; }
            set { SetProperty(ref _numberOfCompressions, value); }
        }

        private string _numberOfCompressionsFullyReleased;
        public string NumberOfCompressionsFullyReleased
        {
            get { return _numberOfCompressionsFullyReleased; }
            set { SetProperty(ref _numberOfCompressionsFullyReleased, value); }
        }

        private string _averageCompressionDepth;
        public string AverageCompressionDepth
        {
            get { return _averageCompressionDepth; }
            set { SetProperty(ref _averageCompressionDepth, value); }
        }

        private string _averageCompressionDepthAccessabilityText;
        public string AverageCompressionDepthAccessabilityText
        {
            get { return _averageCompressionDepthAccessabilityText; }
            set { SetProperty(ref _averageCompressionDepthAccessabilityText, value); }
        }

        private string _averageCompressionRate;
        public string AverageCompressionRate
        {
            get { return _averageCompressionRate; }
            set { SetProperty(ref _averageCompressionRate, value); }
        }

        private string _numberOfVentilations;
        public string NumberOfVentilations
        {
            get { return _numberOfVentilations; }
            set { SetProperty(ref _numberOfVentilations, value); }
        }

        private string _numberOfCorrectVentilations;
        public string NumberOfCorrectVentilations
        {
            get { return _numberOfCorrectVentilations; }
            set { SetProperty(ref _numberOfCorrectVentilations, value); }
        }

        private string _numberOfCompressionsFullyReleasedOf;
        public string NumberOfCompressionsFullyReleasedOf
        {
            get { return _numberOfCompressionsFullyReleasedOf; }
            set { SetProperty(ref _numberOfCompressionsFullyReleasedOf, value); }
        }

        private string _numberOfCorrectVentilationsOf;
        public string NumberOfCorrectVentilationsOf
        {
            get { return _numberOfCorrectVentilationsOf; }
            set { SetProperty(ref _numberOfCorrectVentilationsOf, value); }
        }

        private string _numberOfCompressionsFullyReleasedAccessabilityText;
        public string NumberOfCompressionsFullyReleasedAccessabilityText
        {
            get { return _numberOfCompressionsFullyReleasedAccessabilityText; }
            set { SetProperty(ref _numberOfCompressionsFullyReleasedAccessabilityText, value); }
        }

        private string _averageCompressionRateAccessabilityText;
        public string AverageCompressionRateAccessabilityText
        {
            get { return _averageCompressionRateAccessabilityText; }
            set { SetProperty(ref _averageCompressionRateAccessabilityText, value); }
        }

        private string _numberOfCompressionsAccessabilityText;
        public string NumberOfCompressionsAccessabilityText
        {
            get { return _numberOfCompressionsAccessabilityText; }
            set { SetProperty(ref _numberOfCompressionsAccessabilityText, value); }
        }

        private string _numberOfCorrectVentilationsAccessabilityText;
        public string NumberOfCorrectVentilationsAccessabilityText
        {
            get { return _numberOfCorrectVentilationsAccessabilityText; }
            set { SetProperty(ref _numberOfCorrectVentilationsAccessabilityText, value); }
        }

        private string _numberOfVentilationsAccessabilityText;
        public string NumberOfVentilationsAccessabilityText
        {
            get { return _numberOfVentilationsAccessabilityText; }
            set { SetProperty(ref _numberOfVentilationsAccessabilityText, value); }
        }

        private string _numberOfLearners;
        public string NumberOfLearners
        {
            get { return _numberOfLearners; }
            set { SetProperty(ref _numberOfLearners, value); }
        }

        private string _duration;
        public string Duration
        {
            get { return _duration; }
            set { SetProperty(ref _duration, value); }
        }

        private string _tip;
        public string Tip
        {
            get { return _tip; }
            set { SetProperty(ref _tip, value); }
        }

        private string _hintAutomationProperty;
        public string HintAutomationProperty
        {
            get { return _hintAutomationProperty; }
            set { SetProperty(ref _hintAutomationProperty, value); }
        }

        private bool _ventilationDetailsVisible;
        public bool VentilationDetailsVisible
        {
            get { return _ventilationDetailsVisible; }
            set { SetProperty(ref _ventilationDetailsVisible, value); }
        }

        private SessionSummaryListViewModel _sessionSummarylistViewModel;
        public SessionSummaryListViewModel SessionSummary
        {
            get => _sessionSummarylistViewModel;
            set => SetProperty(ref _sessionSummarylistViewModel, value);
        }

        /// <summary>
        /// Built once in the constructor and reused by every run of GotToNewClassAsync.
        /// </summary>
        private NavigationParameters _navParameters;
        private ICommand _itemInSummaryTappedCommand;
        public ICommand ItemInSummaryTappedCommand
        {
            get => _itemInSummaryTappedCommand;
            set => SetProperty(ref _itemInSummaryTappedCommand, value);
        }

        public ClassSummaryPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IAnalyticsService analyticsService)
            : base(navigationService, dialogService, analyticsService)
        {
            // Carries the same "newClass" value under EndSessionFinalParameters that the
            // individual score page sends when it returns to the root.
            _navParameters = new NavigationParameters();
            _navParameters.Add(NavigationParametersConstants.EndSessionFinalParameters, "newClass");
        }

        public Task InitializeAsync(INavigationParameters parameters)
        {
            // Without a data set under this key, every display property keeps its default of null
            // or zero.
            if (parameters.GetValue<ScoringDataSetDto>(NavigationParametersConstants.ClassSummaryPageInitialParameters) != null)
            {
                _classroomDataSet = parameters.GetValue<ScoringDataSetDto>(NavigationParametersConstants.ClassSummaryPageInitialParameters);
                PopulateSessionProperty(_classroomDataSet);
                // The list view model receives the whole data set rather than only its session
                // summary.
                SessionSummary = new SessionSummaryListViewModel(_classroomDataSet);

                // The format is day.month.year followed by 24-hour hours and minutes.
                DateTime = _classroomDataSet.SessionSummary.SessionStart.ToString("dd.MM.yyyy HH:mm");
                // DateTime is a plain property, set after the page is bound.
                NotifyPropertyChanged(nameof(DateTime));
                NumberOfLearners = $"{Localization.Learners}: {_classroomDataSet.Learners}";
                // Duration is end minus start of the session summary.
                TimeSpan timeSpan = _classroomDataSet.SessionSummary.SessionEnd - _classroomDataSet.SessionSummary.SessionStart;

                // In TimeSpan custom formats the colons must be escaped; hh is the hours
                // component, so a run of 1 h 5 min 9 s shows "01:05:09".
                Duration = timeSpan.ToString("hh\\:mm\\:ss");

                // Tip must be set first, because HintAutomationProperty is derived from its text
                // for screen readers.
                Tip = FeedbackText.GetHintExplanation(_classroomDataSet.SessionSummary.BiggestFlaw, QCPR.AdvertisedData.Scoring.Context.SessionType.Debrief);
                HintAutomationProperty = AccessabilityHelper.HintOfImprovementMessageAdjustment(Tip);

                // The score must be stored before the next line, which reads RoundedPercentScore
                // to pick the encouragement. The unweighted average is turned into an int by
                // Rounding.RoundToInt.
                RoundedPercentScore = Rounding.RoundToInt(_classroomDataSet.SessionSummary.UnweightedAverageQcprTestScore);
                // Setting RoundedPercentScore also notifies views bound to its text and
                // NumberOfStars.
                Encouragement = FeedbackText.GetSessionEndEncouragement(RoundedPercentScore);
            }
            return Task.CompletedTask;
        }

        private void PopulateSessionProperty(ScoringDataSetDto classroomData)
        {
            // Requires SessionSummary to be set, because every field below dereferences it.
            SessionSummaryDto sessionSummary = classroomData.SessionSummary;

            // Each visible count gets a matching accessibility text that adds words, e.g. 30
            // compressions gives "30 compressions".
            NumberOfCompressions = sessionSummary.Compressions.ToString();
            NumberOfCompressionsAccessabilityText = NumberOfCompressions + " compressions";
            NumberOfCompressionsFullyReleased = sessionSummary.CompressionsWithCompleteRelease.ToString();

            // The depth value is followed by Localization.mm in both the visible and the
            // accessibility text.
            AverageCompressionDepth = $"{sessionSummary.CompressionDepth} {Localization.mm}";
            AverageCompressionDepthAccessabilityText = $"{sessionSummary.CompressionDepth} {Localization.mm} compression depth";

            AverageCompressionRate = $"{sessionSummary.CompressionRate} {Localization.min}";

            NumberOfVentilations = sessionSummary.Ventilations.ToString();
            NumberOfCorrectVentilations = sessionSummary.VentilationsAdequateVolume.ToString();

            // These are suffixes shown after a count, e.g. 30 compressions gives " /30", so the
            // view can read "28 /30".
            NumberOfCompressionsFullyReleasedOf = $" /{sessionSummary.Compressions}";
            NumberOfCorrectVentilationsOf = $" /{sessionSummary.Ventilations}";
            NumberOfVentilationsAccessabilityText = "Breaths " + NumberOfVentilations;
            // With 4 adequate breaths out of 6, this reads "Correct breaths 4 of 6".
            NumberOfCorrectVentilationsAccessabilityText = $"Correct breaths {NumberOfCorrectVentilations} of {sessionSummary.Ventilations}";
            // Ventilation details appear only with at least two breaths; a session with 0 or 1
            // breath hides them.
            VentilationDetailsVisible = sessionSummary.Ventilations > 1;

            // Built from strings already set above, e.g. "28 of 30 compressions fully released".
            NumberOfCompressionsFullyReleasedAccessabilityText = NumberOfCompressionsFullyReleased + " of " + NumberOfCompressions + " compressions fully released";
            AverageCompressionRateAccessabilityText = $"Compression rate {sessionSummary.CompressionRate} per minute";
        }

        /// <summary>
        /// Unlike the individual score page, this command awaits the return to the root and uses
        /// the prebuilt parameters.
        /// </summary>
        public DelegateCommand GotToNewClassAsync => new DelegateCommand(async () =>
        {
            await NavigationService.GoBackToRootAsync(_navParameters);
        });

        /// <summary>
        /// Goes back one page with no parameters; the last argument turns off animation.
        /// </summary>
        public DelegateCommand GoBackToPreviousPageAsync => new DelegateCommand(() =>
        {
            NavigationService.GoBackAsync(null, null, false);
        });
    }
}
