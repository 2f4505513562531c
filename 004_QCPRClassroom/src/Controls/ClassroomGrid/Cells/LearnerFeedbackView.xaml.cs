/*
 * A Xamarin.Forms frame that shows one learner's CPR feedback as a grid cell: a picture chosen
 * from the current hint of improvement, a localized hint text, the learner's name and
 * screen-reader text. Callers push new state through UpdateCell, which stores whether the session
 * is running, picks the picture, sets the bindable properties and then rebuilds the accessibility
 * help text from them. OnLayoutOnOrientationChange rearranges the picture and label between a
 * stacked and a side-by-side layout. Picture names differ by platform: iOS gets folder paths,
 * other platforms get flat lower-case resource names.
 */
using FFImageLoading.Cache;
using Zalrevel.Accessibility;
using QCPR.AdvertisedData.Scoring.Context;
using QCPR.AdvertisedData.Scoring.Feedback;
using QCPRClassroom.Language;
using QCPRClassroom.Models.Feedback;
using QCPRClassroom.Styles;
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Hint = QCPR.AdvertisedData.Scoring.Feedback.HintOfImprovement;


namespace QCPRClassroom.Controls.ClassroomGrid.Cells
{
    [SuppressMessage("ReSharper", "UnusedMember.Global"), SuppressMessage("ReSharper", "RedundantBaseConstructorCall"), SuppressMessage("ReSharper", "UseIndexedProperty"), SuppressMessage("ReSharper", "InconsistentNaming")]
    public partial class LearnerFeedbackView : Frame
    {
        /// <summary>
        /// Both boolean properties default to true here, but the constructor sets them to false, so
        /// a new cell starts inactive and without a low-battery state until UpdateCell runs.
        /// </summary>
        public static readonly BindableProperty IsManikinActiveProperty = BindableProperty.Create("IsManikinActive", typeof(bool), typeof(LearnerFeedbackView), true, BindingMode.OneWay);
        public static readonly BindableProperty IsBatteryLowProperty = BindableProperty.Create("IsBatteryLow", typeof(bool), typeof(LearnerFeedbackView), true, BindingMode.OneWay);
        public static readonly BindableProperty FeedbackCellDataProperty = BindableProperty.Create("FeedbackCellData", typeof(IFeedbackCellData), typeof(LearnerFeedbackView), null, BindingMode.OneWay);
        public static readonly BindableProperty HintOfImprovementProperty = BindableProperty.Create("HintOfImprovement", typeof(string), typeof(LearnerFeedbackView), null, BindingMode.OneWay);
        /// <summary>
        /// Registered under the name "ImageSourceValue" to match the CLR property below, so
        /// bindings must use that name rather than "ImageSource".
        /// </summary>
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create("ImageSourceValue", typeof(ImageSource), typeof(LearnerFeedbackView), null, BindingMode.OneWay);
        public static readonly BindableProperty FeedbackTextColorProperty = BindableProperty.Create("FeedbackTextColor", typeof(Color), typeof(LearnerFeedbackView), null, BindingMode.OneWay);

        /// <summary>
        /// A plain property, not bindable, set only by UpdateCell. It chooses the active or
        /// inactive picture, the text colour and the session part of the help text, and is false
        /// until the first update.
        /// </summary>
        private bool IsSessionRunning { get; set; }

        public ImageSource ImageSourceValue
        {
            get => (ImageSource)GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        public string HintOfImprovement
        {
            get => (string)GetValue(HintOfImprovementProperty);
            set => SetValue(HintOfImprovementProperty, value);
        }

        public IFeedbackCellData FeedbackCellData
        {
            get => (IFeedbackCellData)GetValue(FeedbackCellDataProperty);
            set => SetValue(FeedbackCellDataProperty, value);
        }

        public bool IsManikinActive
        {
            get => (bool)GetValue(IsManikinActiveProperty);
            set => SetValue(IsManikinActiveProperty, value);
        }

        public bool IsBatteryLow
        {
            get => (bool)GetValue(IsBatteryLowProperty);
            set => SetValue(IsBatteryLowProperty, value);
        }

        public Color FeedbackTextColor
        {
            get => (Color)GetValue(FeedbackTextColorProperty);
            set => SetValue(FeedbackTextColorProperty, value);
        }

        public LearnerFeedbackView()
        {
            InitializeComponent();

            IsManikinActive = false;
            IsBatteryLow = false;

            // Runs while FeedbackCellData is still null, so the initial help text is the
            // manikin-off text followed by the do-a-few-compressions prompt.
            SetAccessabilityForCell();
        }

        /// <summary>
        /// Rebuilds the grid's definitions and re-places ImageContainer and FeedbackLabel for the
        /// given orientation. The Vertical branch stacks the picture above the label; the other
        /// branch puts them side by side in one row.
        /// </summary>
        public virtual void OnLayoutOnOrientationChange(ItemsLayoutOrientation orientation)
        {
            if (orientation == ItemsLayoutOrientation.Vertical)
            {
                GridContainer.RowDefinitions.Clear();
                GridContainer.ColumnDefinitions.Clear();

                GridContainer.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                // Star weights 50 and 45 split the height 50/95 and 45/95, so the picture row gets
                // about 53% and the label row about 47%.
                GridContainer.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50, GridUnitType.Star) });
                GridContainer.RowDefinitions.Add(new RowDefinition { Height = new GridLength(45, GridUnitType.Star) });

                GridContainer.Children.Add(ImageContainer, 0, 0);
                GridContainer.Children.Add(FeedbackLabel, 0, 1);

                // Pushes the picture to the bottom of its row so it sits right above the label
                // when stacked.
                FeedbackImage.VerticalOptions = LayoutOptions.End;
            }
            else
            {
                GridContainer.RowDefinitions.Clear();
                GridContainer.ColumnDefinitions.Clear();

                GridContainer.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                // Equal weights of 4 and 4 give each column half of the width.
                GridContainer.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
                GridContainer.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });

                GridContainer.Children.Add(ImageContainer, 0, 0);
                GridContainer.Children.Add(FeedbackLabel, 1, 0);

                // Side by side, the picture is centred vertically instead, matching the label next
                // to it.
                FeedbackImage.VerticalOptions = LayoutOptions.Center;
            }
        }

        /// <summary>
        /// The order of steps matters: IsSessionRunning must be set first because the picture
        /// lookup and the text colour read it, and the help text is rebuilt last because it reads
        /// FeedbackCellData, HintOfImprovement and IsSessionRunning. data is dereferenced at once,
        /// so it must not be null.
        /// </summary>
        public void UpdateCell(IFeedbackCellData data, SessionType sessionType, bool isSessionRunning, bool inDebugMode)
        {
            IsSessionRunning = isSessionRunning;
            ImageSourceValue = FeedbackCellTypeToImageSource(data.HintOfImprovement, sessionType);
            IsBatteryLow = data.LowBattery;
            // Any update marks the manikin as active, whatever the data holds.
            IsManikinActive = true;
            FeedbackCellData = data;
            HintOfImprovement = FeedbackText.GetLearnerHintExplanation(data.HintOfImprovement);
            FeedbackTextColor = IsSessionRunning ? DebriefStyle.Colors.FeedbackActiveTextColor : DebriefStyle.Colors.FeedbackInactiveTextColor;

            SetAccessabilityForCell();
        }

        /// <summary>
        /// Builds the screen-reader help text. When data exists and the sensor is on, the text is
        /// the hint text, a comma, then the session state; for example, a hint with a stopped
        /// session gives "&lt;hint&gt;," followed by SessionNotStarted. With no data or the sensor
        /// turned off, ManikinOff is followed directly by the compression prompt.
        /// </summary>
        private void SetAccessabilityForCell()
        {
            var description = Localization.ManikinOff;

            if (FeedbackCellData != null && !FeedbackCellData.SensorIsTurnedOff)
            {
                description = HintOfImprovement + ",";

                if (!IsSessionRunning)
                {
                    description += Localization.SessionNotStarted;
                }
                else
                {
                    description += Localization.SessionInProgress;
                }
            }
            else
            {
                description += Localization.DoAFewCompressionsToActiveManikin;
            }

            AutomationProperties.SetHelpText(this, description);
        }

        /// <summary>
        /// Sets the visible name and the accessible name. The accessible name is the LearnerName
        /// text joined straight to the name, with no added separator.
        /// </summary>
        public void SetName(string name)
        {
            NameLabel.Text = name;

            AutomationProperties.SetName(this, Localization.LearnerName + NameLabel.Text);
        }

        /// <summary>
        /// Maps a hint to a picture. Each pair of cases shares one picture, and the helper gets
        /// IsSessionRunning to choose the active or inactive variant. A null hint or any hint not
        /// listed falls back to the manikin picture. The returned strings become ImageSource
        /// through Xamarin.Forms' implicit conversion from a file name.
        /// </summary>
        private ImageSource FeedbackCellTypeToImageSource(Hint? hint, SessionType sessionType)
        {
            if (hint != null)
            {
                switch (hint)
                {
                    // The scoring library's own hints (the manikin's packets) show the same pictures.
                    case Hint.IncompleteRelease:
                    case Hint.OptimalRelease:
                        return ReleaseImage(IsSessionRunning);
                    case Hint.Good:
                    case Hint.OptimalCompressionCombined:
                        return GoodImage(IsSessionRunning);
                    case Hint.TooHighRate:
                    case Hint.HighRateOfCompression:
                        return HighRateImage(IsSessionRunning);
                    case Hint.TooLowRate:
                    case Hint.LowRateOfCompression:
                        return LowRateImage(IsSessionRunning);
                    case Hint.CompressDeeper:
                    case Hint.OptimalCompressionDepth:
                        return DepthImage(IsSessionRunning);
                    case Hint.VentilationVolume:
                    case Hint.OptimalVentilation:
                        return VentilationImage(IsSessionRunning);
                    case Hint.HandPosition:
                    case Hint.OptimalHandPosition:
                        return HandPositionImage(IsSessionRunning);
                    default:
                        return ManikinImage;
                }
            }

            return ManikinImage;
        }

        /// <summary>
        /// The fallback picture has a single variant per platform, so it looks the same whether or
        /// not the session is running.
        /// </summary>
        private string ManikinImage
        {
            get
            {
                return Device.RuntimePlatform == Device.iOS
                    ? "ZalsaNex/Manikin.png"
                    : "zalsanex_manikin.png";
            }
        }

        /// <summary>
        /// Checks the active flag first and the platform second, giving four results; for example,
        /// active on Android returns "zalsanex_active_release.png" and inactive on iOS returns
        /// "ZalsaNex/Inactive/Release.png".
        /// </summary>
        private string ReleaseImage(bool active)
        {
            return active
                ? Device.RuntimePlatform == Device.iOS
                    ? "ZalsaNex/Active/Release.png"
                    : "zalsanex_active_release.png"
                : Device.RuntimePlatform == Device.iOS
                    ? "ZalsaNex/Inactive/Release.png"
                    : "zalsanex_inactive_release.png";
        }

        /// <summary>
        /// Shared by Good and OptimalCompressionCombined; same active-then-platform choice as the
        /// release picture.
        /// </summary>
        private string GoodImage(bool active)
        {
            return active
                ? Device.RuntimePlatform == Device.iOS
                    ? "ZalsaNex/Active/Thumbs_up.png"
                    : "zalsanex_active_thumbs_up.png"
                : Device.RuntimePlatform == Device.iOS
                    ? "ZalsaNex/Inactive/Thumbs_up.png"
                    : "zalsanex_inactive_thumbs_up.png";
        }

        /// <summary>
        /// Shared by TooHighRate and HighRateOfCompression.
        /// </summary>
        private string HighRateImage(bool active)
        {
            return active
                ? Device.RuntimePlatform == Device.iOS
                    ? "ZalsaNex/Active/Rate_too_fast.png"
                    : "zalsanex_active_rate_too_fast.png"
                : Device.RuntimePlatform == Device.iOS
                    ? "ZalsaNex/Inactive/Rate_too_fast.png"
                    : "zalsanex_inactive_rate_too_fast.png";
        }

        /// <summary>
        /// Shared by TooLowRate and LowRateOfCompression.
        /// </summary>
        private string LowRateImage(bool active)
        {
            return active
                ? Device.RuntimePlatform == Device.iOS
                    ? "ZalsaNex/Active/Rate_too_slow.png"
                    : "zalsanex_active_rate_too_slow.png"
                : Device.RuntimePlatform == Device.iOS
                    ? "ZalsaNex/Inactive/Rate_too_slow.png"
                    : "zalsanex_inactive_rate_too_slow.png";
        }

        /// <summary>
        /// Shared by CompressDeeper and OptimalCompressionDepth.
        /// </summary>
        private string DepthImage(bool active)
        {
            return active
                ? Device.RuntimePlatform == Device.iOS
                    ? "ZalsaNex/Active/Depth.png"
                    : "zalsanex_active_depth.png"
                : Device.RuntimePlatform == Device.iOS
                    ? "ZalsaNex/Inactive/Depth.png"
                    : "zalsanex_inactive_depth.png";
        }

        /// <summary>
        /// Shared by VentilationVolume and OptimalVentilation. The iOS file name here is
        /// lower-case, unlike most other iOS pictures, and is used exactly as written.
        /// </summary>
        private string VentilationImage(bool active)
        {
            return active
                ? Device.RuntimePlatform == Device.iOS
                    ? "ZalsaNex/Active/ventilation.png"
                    : "zalsanex_active_ventilation.png"
                : Device.RuntimePlatform == Device.iOS
                    ? "ZalsaNex/Inactive/ventilation.png"
                    : "zalsanex_inactive_ventilation.png";
        }

        /// <summary>
        /// Shared by HandPosition and OptimalHandPosition; its iOS file name is also lower-case and
        /// used as written.
        /// </summary>
        private string HandPositionImage(bool active)
        {
            return active
                ? Device.RuntimePlatform == Device.iOS
                    ? "ZalsaNex/Active/hand_placement.png"
                    : "zalsanex_active_hand_placement.png"
                : Device.RuntimePlatform == Device.iOS
                    ? "ZalsaNex/Inactive/hand_placement.png"
                    : "zalsanex_inactive_hand_placement.png";
        }
    }
}
