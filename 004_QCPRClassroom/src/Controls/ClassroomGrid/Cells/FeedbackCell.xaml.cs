/*
 * Shows one manikin's live feedback tile in the classroom grid as a Xamarin.Forms frame. The data
 * constructor sets an automation id and calls UpdateCell, which can also be called again later to
 * refresh the same cell. UpdateCell computes the border highlight, stores the test state, builds
 * an anonymous binding context with an icon chosen by hint, session type, test state and platform,
 * then records the data and hint. It then sets the screen reader text and fills the debug labels.
 * IsTestActive must be stored before the binding context is built, because the icon lookup reads
 * the property rather than a parameter.
 */
using System;
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static QCPRClassroom.Helpers.AccessabilityHelper;
using QCPRClassroom.Styles;
using QCPR.AdvertisedData.Scoring.Feedback;
using QCPR.AdvertisedData.Scoring.Context;

namespace QCPRClassroom.Controls.ClassroomGrid.Cells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedbackCell : Frame
    {
        /// <summary>
        /// Backing field for ManikinName; the number is kept as an int, and the shown label text is
        /// derived from it in the setter.
        /// </summary>
        int _manikinName;

        /// <summary>
        /// Set only as a side effect of FeedbackCellTypeToImageSource: true when no icon case
        /// matched and the empty image was returned.
        /// </summary>
        public bool IsEmpty { get; set; }

        public bool IsTestActive { get; set; }

        public int ManikinName
        {
            get => _manikinName;
            set
            {
                _manikinName = value;
                // The label is rewritten on every assignment, even when the value is unchanged.
                Name.Text = DebriefStyle.GridCellLabel.Text(value);
            }
        }

        public IFeedbackCellData FeedbackCellData { get; private set; }

        public HintOfImprovement? HintOfImprovement { get; private set; }

        /// <summary>
        /// Only loads the XAML; the cell shows nothing meaningful until UpdateCell runs.
        /// </summary>
        public FeedbackCell() 
            => InitializeComponent();

        public FeedbackCell(IFeedbackCellData data, SessionType sessionType, bool isTestActive, bool inDebugMode)
            : this()
        {
            // Name is turned into text and parsed as an int, so "07" becomes "Manikin 7"; text
            // that is not a whole number makes int.Parse throw before UpdateCell runs.
            AutomationId = $"Manikin {int.Parse( data.Name.ToString() )}";
            UpdateCell( data, sessionType, isTestActive, inDebugMode);
        }

        public void UpdateCell(IFeedbackCellData data, SessionType sessionType, bool isTestActive, bool inDebugMode)
        {
            // Worked from the arguments, so it does not depend on the order of the assignments
            // below.
            var borderHighlight = EnableBorder(data, isTestActive);
            // Must precede the binding context, whose Image entry calls
            // FeedbackCellTypeToImageSource, which reads this property.
            IsTestActive = isTestActive;

            // XAML bindings find these values by property name, so renaming a member here silently
            // breaks the binding. For example, an active test with a TooLowRate hint and the
            // sensor on gets ActiveCellBorderColor and Padding 2, which shows a two-unit coloured
            // rim; a Good hint gets the normal background and no padding.
            BindingContext = new
            {
                Data = data,
                SessionType = sessionType,
                IsTestActive = isTestActive,
                InDebugMode = inDebugMode,
                IsGood = data.HintOfImprovement == QCPR.AdvertisedData.Scoring.Feedback.HintOfImprovement.Good,
                Image = FeedbackCellTypeToImageSource(data.HintOfImprovement, sessionType),
                BackgroundColor = borderHighlight ? DebriefStyle.Colors.ActiveCellBorderColor : DebriefStyle.Colors.ClassroomCellBackground,
                Padding = borderHighlight ? 2 : 0,
            };

            FeedbackCellData = data;
            // Parsed again here so the Name label is refreshed on every update, not only at
            // construction.
            ManikinName = int.Parse(FeedbackCellData.Name.ToString());
            HintOfImprovement = data.HintOfImprovement;

            // Both calls read FeedbackCellData, HintOfImprovement and IsTestActive, so they must
            // come after those are assigned.
            SetAccessabilityForCell();
            ShowDebugInformation();
        }

        /// <summary>
        /// All three must hold: a Good hint, an inactive test or a turned-off sensor each turn the
        /// highlight off.
        /// </summary>
        private bool EnableBorder(IFeedbackCellData data, bool isTestActive)
            => data.HintOfImprovement != QCPR.AdvertisedData.Scoring.Feedback.HintOfImprovement.Good && isTestActive && !data.SensorIsTurnedOff;


        /// <summary>
        /// Sends the cell itself as sender with no payload; subscribers are matched only by the
        /// message string.
        /// </summary>
        void DuplicateTapped(System.Object sender, System.EventArgs e)
            => MessagingCenter.Send<object>(this, "DuplicateManikinsTapped");

        void SetAccessabilityForCell()
        {
            AutomationProperties.SetName(this, $"Manikin {ManikinName}");
            // Used when the sensor is off; in that case the hint is not consulted at all.
            var AccessabilityString = "Manikin is Off";
            if(!FeedbackCellData.SensorIsTurnedOff)
            {
                AccessabilityString = HintOfImprovementAccessabilityTranslation(HintOfImprovement);
                // An inactive test appends the word to the translated hint, giving text such as
                // the hint phrase followed by " inactive".
                if (!IsTestActive) AccessabilityString += " inactive";
            }

            AutomationProperties.SetHelpText(this, AccessabilityString);
        }

        Xamarin.Forms.ImageSource FeedbackCellTypeToImageSource(QCPR.AdvertisedData.Scoring.Feedback.HintOfImprovement? hint, SessionType sessionType)
        {
            // Reset first so a reused cell that was empty before does not keep a stale true.
            IsEmpty = false;
            // iOS uses folder paths with spaces in file names; other platforms use flat names with
            // active_ or inactive_ prefixes and underscores.
            var path = (IsTestActive ? "LiveCell/active/" : "LiveCell/inactive/");

            if (hint != null)
            {
                switch (hint)
                {
                    // The scoring library's and the debug simulator's names for the same flaws.
                    case QCPR.AdvertisedData.Scoring.Feedback.HintOfImprovement.IncompleteRelease:
                    case QCPR.AdvertisedData.Scoring.Feedback.HintOfImprovement.DidNotReleaseFully:
                    case QCPR.AdvertisedData.Scoring.Feedback.HintOfImprovement.UseFullRecoil:
                        // The returned string converts implicitly to a file-based ImageSource.
                        return Device.RuntimePlatform == "iOS" ? $"{path}not releasing.png" : IsTestActive ? "active_not_releasing.png" : "inactive_not_releasing.png";
                    case QCPR.AdvertisedData.Scoring.Feedback.HintOfImprovement.Good:
                    {
                        // For Good, NCH shows compressions, RCP shows a lung and every other
                        // session type shows CPR; for example an active RCP test off iOS gives
                        // "active_green_lung.png".
                        switch (sessionType)
                        {
                            case SessionType.Nch:
                                return Device.RuntimePlatform == "iOS" ? $"{path}" + (IsTestActive ? "good compressions.png" : "compressions.png") : IsTestActive ? "active_good_compressions.png" : "inactive_compressions.png";
                            case SessionType.Rcp:
                                return Device.RuntimePlatform == "iOS" ? $"{path}" + (IsTestActive ? "green lung.png" : "lung.png") : IsTestActive ? "active_green_lung.png" : "inactive_lung.png";
                            default:
                                return Device.RuntimePlatform == "iOS" ? $"{path}" + (IsTestActive ? "good cpr.png" : "cpr.png") : IsTestActive ? "active_good_cpr.png" : "inactive_cpr.png";
                        }
                    }
                    case QCPR.AdvertisedData.Scoring.Feedback.HintOfImprovement.TooHighRate:
                    case QCPR.AdvertisedData.Scoring.Feedback.HintOfImprovement.Faster:
                        return Device.RuntimePlatform == "iOS" ? $"{path}too fast.png" : IsTestActive ? "active_too_fast.png" : "inactive_too_fast.png";
                    case QCPR.AdvertisedData.Scoring.Feedback.HintOfImprovement.TooLowRate:
                    case QCPR.AdvertisedData.Scoring.Feedback.HintOfImprovement.Slower:
                    case QCPR.AdvertisedData.Scoring.Feedback.HintOfImprovement.PressFaster:
                        return Device.RuntimePlatform == "iOS" ? $"{path}too slow.png" : IsTestActive ? "active_too_slow.png" : "inactive_too_slow.png";
                    case QCPR.AdvertisedData.Scoring.Feedback.HintOfImprovement.CompressDeeper:
                    case QCPR.AdvertisedData.Scoring.Feedback.HintOfImprovement.Deeper:
                    case QCPR.AdvertisedData.Scoring.Feedback.HintOfImprovement.PressHarder:
                        return Device.RuntimePlatform == "iOS" ? $"{path}not deep enough.png" : IsTestActive ? "active_not_deep_enough.png" : "inactive_not_deep_enough.png";
                    case QCPR.AdvertisedData.Scoring.Feedback.HintOfImprovement.SensorIsTurnedOff:
                        // Always uses the inactive set regardless of IsTestActive, still picked by
                        // session type.
                        return Device.RuntimePlatform == "iOS" ? ($"LiveCell/inactive/" + (sessionType == SessionType.Nch ? "compressions.png" : sessionType == SessionType.Rcp ? "lung.png" : "cpr.png")) : (sessionType == SessionType.Nch ? "inactive_compressions.png" : sessionType == SessionType.Rcp ? "inactive_lung.png" : "inactive_cpr.png");
                    case QCPR.AdvertisedData.Scoring.Feedback.HintOfImprovement.InflationNotDone:
                        return Device.RuntimePlatform == "iOS" ? $"{path}yellow lung.png" : IsTestActive ? "active_yellow_lung.png" : "inactive_yellow_lung.png";
                    case QCPR.AdvertisedData.Scoring.Feedback.HintOfImprovement.GoodInflation:
                        return Device.RuntimePlatform == "iOS" ? $"{path}green lung.png" : IsTestActive ? "active_green_lung.png" : "inactive_green_lung.png";
                }
            }
            // Reached for a null hint and for any value not listed above.
            IsEmpty = true;
            return Device.RuntimePlatform == "iOS" ? "LiveCell/Empty.png" : "Empty.png";
        }

        private void ShowDebugInformation()
        {
            // Labels are written only when debug data exists; otherwise they keep whatever text
            // they held before.
            if (FeedbackCellData != null && FeedbackCellData.DebugData != null)
            {
                // Each label gets a short prefix followed by the raw value's default text.
                Compressions.Text = $"Comp: {FeedbackCellData.DebugData.Compressions}";
                Ventilations.Text = $"Vent: {FeedbackCellData.DebugData.Ventilations}";
                VentilationsWithAdequateVolume.Text = $"AVol: {FeedbackCellData.DebugData.VentilationsWithAdequateVolume}";
                CompressionsWithAdequateDepth.Text = $"ADepth: {FeedbackCellData.DebugData.CompressionsWithAdequateDepth}";
                CompressionsWithLeaning.Text = $"Lean: {FeedbackCellData.DebugData.CompressionsWithLeaning}";
                DepthScoreReduction.Text = $"DepthRed: {FeedbackCellData.DebugData.DepthScoreReduction}";
                IncompleteReleaseScoreReduction.Text = $"InRel: {FeedbackCellData.DebugData.IncompleteReleaseScoreReduction}";
                FlowFractionReduction.Text = $"FFrac: {FeedbackCellData.DebugData.FlowFractionReduction}";
                PerSetVentilationScoreReduction.Text = $"PVentRed: {FeedbackCellData.DebugData.PerSetVentilationScoreReduction}";
                TooLowCompressionRateScoreReduction.Text = $"CLow: {FeedbackCellData.DebugData.TooLowCompressionRateScoreReduction}";
                TooHighCompressionRateScoreReduction.Text = $"CHigh: {FeedbackCellData.DebugData.TooHighCompressionRateScoreReduction}";
                PerSetCompressionsScoreReduction.Text = $"ComRed: {FeedbackCellData.DebugData.PerSetCompressionsScoreReduction}";
                ExcessiveVentilationVolumeScoreReduction.Text = $"ExVent: {FeedbackCellData.DebugData.ExcessiveVentilationVolumeScoreReduction}";
                PreVentsTooFewScoreReduction.Text = $"PreVFew: {FeedbackCellData.DebugData.PreVentsTooFewScoreReduction}";
                PreVentsTooManyScoreReduction.Text = $"PreVMany: {FeedbackCellData.DebugData.PreVentsTooManyScoreReduction}";
            }
        }
    }
}
