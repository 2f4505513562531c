/*
 * Builds the bindable list of per-test summary rows for a scoring data set. The public constructor
 * turns every test in the data set into one SessionSummaryListItemViewModel, deriving a display
 * group tag, a rounded score and a spoken summary string. CreateDummy instead yields a fixed list
 * of five sample rows without any data.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using QCPR.AdvertisedData.Scoring.CustomMath;

namespace QCPRClassroom.ViewModels
{
    using Prism.Mvvm;
    using QCPR.AdvertisedData.Scoring.Context;
    using QCPR.AdvertisedData.Scoring.Records.Dtos;
    using System.Collections.Generic;

    public class SessionSummaryListViewModel : BindableBase
    {
        #region fields

        private ObservableCollection<SessionSummaryListItemViewModel> _items;

        #endregion

        #region Construction

        /// <summary>
        /// Returns an instance filled by the protected constructor's five hard-coded rows: Cpr 90,
        /// Test 70, Cpr 70, Tpr 100 and Cpr 85.
        /// </summary>
        public static SessionSummaryListViewModel CreateDummy()
        {
            return new SessionSummaryListViewModel();
        }

        protected SessionSummaryListViewModel()
        {
            Items = new ObservableCollection<SessionSummaryListItemViewModel>(new List<SessionSummaryListItemViewModel>
            {
                new SessionSummaryListItemViewModel {Type = SessionType.Cpr, Score = 90},
                new SessionSummaryListItemViewModel {Type = SessionType.Test, Score = 70},
                new SessionSummaryListItemViewModel {Type = SessionType.Cpr, Score = 70},
                new SessionSummaryListItemViewModel {Type = SessionType.Tpr, Score = 100},
                new SessionSummaryListItemViewModel {Type = SessionType.Cpr, Score = 85},
            });
        }

        public SessionSummaryListViewModel(ScoringDataSetDto data)
        {
            // Each test is first paired with its spoken group fragment: a null or empty GroupTag
            // gives "", and tag "A" gives " group A ". The display GroupTag becomes "( A )", while
            // a null or empty tag passes through unchanged. For type Cpr, tag "A" and a score
            // rounding to 85, the summary reads "Cpr  group A  score 85 %"; with no tag it reads
            // "Cpr  score 85 %". data and data.Tests must be non-null.
            Items = new ObservableCollection<SessionSummaryListItemViewModel>(data.Tests.Select(l => new
            {
                l,
                accessibilityGroupText = string.IsNullOrEmpty(l.GroupTag)
                    ? ""
                    : " group " + l.GroupTag + " "
            }).Select(a => new SessionSummaryListItemViewModel
            {
                Type = a.l.Type,
                GroupTag = string.IsNullOrEmpty(a.l.GroupTag) ? a.l.GroupTag : "( " + a.l.GroupTag + " )",
                Score = a.l.CprScore.RoundToInt(),
                SummaryAccessabilityText =
                    $"{a.l.Type} {a.accessibilityGroupText} score {a.l.CprScore.RoundToInt()} %",
            }));
        }

        #endregion

        #region Properties

        public ObservableCollection<SessionSummaryListItemViewModel> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }
        #endregion

    }

    public class SessionSummaryListItemViewModel :BindableBase
    {
        #region Properties

        public SessionType Type { get; set; }

        public string GroupTag { get; set; }

        public int Score { get; set; }

        public string SummaryAccessabilityText { get; set; }

        #endregion
    }
}
