/*
 * Builds one manikin's debrief grid cell. A bordered frame holds the manikin number, the stars and
 * a hint image, and a percentage label is overlaid in the same grid position. CreateView chooses
 * the score, summary average or CprScore, and uses it for the stars, border colour and help text.
 * After construction, ShowScoreAndStars and ShowHint switch between two modes: the percentage with
 * stars, or the hint image. ShowHint falls back to the score mode when the rounded score is 100 or
 * more.
 */
using System.ComponentModel;
using QCPR.AdvertisedData.Scoring.Context;
using QCPR.AdvertisedData.Scoring.CustomMath;
using QCPR.AdvertisedData.Scoring.Feedback;
using QCPR.AdvertisedData.Scoring.Records.Dtos;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QCPRClassroom.Controls.Sessions.Debrief.ViewComponents;
using Zalrevel.Accessibility;
using QCPR.iOS.Classroom.Models.Feedback;
using QCPRClassroom.Styles;

namespace QCPRClassroom.Controls.Sessions.Debrief.InSessionTest
{
    [DesignTimeVisible(true)]
    public partial class ScoreAndStarsGridCell : Grid
    {
        /// <summary>
        /// These fields are assigned in CreateView, so the two Show methods only work on a cell
        /// built through a constructor.
        /// </summary>
        private ScoreAndStarsGridFrame _scoreAndStarsGridFrame;
        private PercentageClassroomGridCell _percentageClassroomGridCell;
        private IndividualResultDto _individualResult;
        private Image _imageHint;

        public ScoreAndStarsGridCell()
        {
            InitializeComponent();

            if (DesignMode.IsDesignModeEnabled)
            {
                var stats = new IndividualResultDto();
                stats.BiggestFlaw = HintOfImprovement.Depth2;
                stats.ManikinName = "10";
                stats.CprScore = 89;
                // Design-mode sample data, so the designer renders a cell with a score, a flaw and
                // a manikin number.
                CreateView(stats, 80, SessionType.TestingSession);
            }
        }

        public ScoreAndStarsGridCell(IndividualResultDto stats, double cellHeight, SessionType sessionType) : this()
        {
            CreateView(stats, cellHeight, sessionType);

            // Set after CreateView; UI tests locate the cell by this id.
            this.AutomationId = "gridCell";           
        }

        private void CreateView(IndividualResultDto stats, double cellHeight, SessionType sessionType)
        {
            // For a summary result the averaged score replaces CprScore. The same choice is
            // repeated in PercentageClassroomGridCell, ShowHint and SetScore, so all views show
            // one value.
            var cellResult = stats.CprScore;
            if (stats is IndividualSummaryDto)
            {
                cellResult = ((IndividualSummaryDto)stats).UnweightedAverageQcprScoreOverAllQualifyingSessions;
            }

            _percentageClassroomGridCell = new PercentageClassroomGridCell(stats, cellHeight);
            _percentageClassroomGridCell.VerticalOptions = LayoutOptions.Center;
            _percentageClassroomGridCell.HorizontalOptions = LayoutOptions.Center;

            _individualResult = stats;
            // The cell itself is the accessible element. Its help text combines the manikin name,
            // the percentage and the star count, and the child label and image are removed from
            // the tree below.
            AutomationProperties.SetIsInAccessibleTree(this, true);
            var score = Rounding.RoundToInt(cellResult);
            var helpText = $"Manikin {stats.ManikinName}. Score {_percentageClassroomGridCell.GetPercentage(stats)}. {TestResultScoreHelper.NumberOfStars(cellResult)} stars.";
            // The flaw's enum name is spoken only when the rounded score is below 100, matching
            // the point at which ShowHint stops showing a hint.
            if (score < 100)
            {
                helpText += $" {stats.BiggestFlaw}";
            }
            AutomationProperties.SetHelpText(this, helpText);
            AutomationProperties.SetIsInAccessibleTree(_percentageClassroomGridCell, false);


            // The image path depends on both the flaw and the session type.
            string imageFilePath = HintImages.GetImageFilePath(stats.BiggestFlaw, sessionType);
            _imageHint = new Image { Source = ImageSource.FromFile(imageFilePath), Margin = new Thickness(0, 2, 0, 2) };
            AutomationProperties.SetIsInAccessibleTree(_imageHint, false);

            // ManikinName must parse as an int; otherwise int.Parse throws a FormatException and
            // the cell is not built.
            _scoreAndStarsGridFrame = new ScoreAndStarsGridFrame(int.Parse(stats.ManikinName), _imageHint);
            // Both children occupy row 0, column 0. The percentage label is added second, so it
            // sits on top of the frame.
            Children.Add(_scoreAndStarsGridFrame, 0, 0);
            Children.Add(_percentageClassroomGridCell, 0, 0);

            // Starts the star animation and picks the border colour; the frame must already exist,
            // which is why this is the last step.
            _scoreAndStarsGridFrame.SetScore(_individualResult);
        }

        public void ShowScoreAndStars()
        {
            _imageHint.IsVisible = false;
            _scoreAndStarsGridFrame.HideStars(false);
            _percentageClassroomGridCell.IsVisible = true;
        }

        /// <summary>
        /// Scores are rounded before comparing, so the comparison uses the same whole number the
        /// label shows.
        /// </summary>
        public void ShowHint()
        {
            var cellResult = Rounding.RoundToInt(_individualResult.CprScore);
            if (_individualResult is IndividualSummaryDto)
            {
                cellResult = Rounding.RoundToInt(((IndividualSummaryDto)_individualResult).UnweightedAverageQcprScoreOverAllQualifyingSessions);
            }

            // A full score has no hint to show, so the cell stays in score mode.
            if (cellResult >= 100)
            {
                ShowScoreAndStars();
                return;
            }

            // HideStars(true) hides the stars; the flag means "hide", not "visible".
            _scoreAndStarsGridFrame.HideStars(true);
            _percentageClassroomGridCell.IsVisible = false;
            _imageHint.IsVisible = true;
        }

        /// <summary>
        /// The outer frame's background acts as the border. Its 2-unit padding leaves a ring of
        /// that colour around the inner frame, which carries the cell's own fill colour.
        /// </summary>
        private class ScoreAndStarsGridFrame : Frame
        {
            private const double CellPadding = 2;

            private readonly Frame _innerFrame;
            private readonly Stars _stars;
            private Color _innerCellBackgroundColor;

            public Color CellBorderColor
            {
                get => BackgroundColor;
                set
                {
                    BackgroundColor = value;
                }
            }

            public bool IsHeartsaver { get; set; }

            /// <summary>
            /// Setting this also repaints the inner frame, which is the visible fill inside the
            /// border ring.
            /// </summary>
            public Color InnerCellBackgroundColor
            {
                get => _innerCellBackgroundColor;
                set
                {
                    _innerCellBackgroundColor = value;
                    _innerFrame.BackgroundColor = value;
                }
            }

            public ScoreAndStarsGridFrame(int manikinNumber, Image image)
            {
                Grid container = new Grid();

                BackgroundColor = DebriefStyle.Colors.GridBorderColor;
                HasShadow = false;
                CornerRadius = 6;
                Padding = CellPadding;

                FlexLayout inputsStack = new FlexLayout() { HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.Start, Direction = FlexDirection.Column, AlignItems = FlexAlignItems.Start};

                _stars = new Stars(StarAlignment.Horizontal) { HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.Start, Margin = new Thickness(5, 3, 0, 0) };
                FlexLayout.SetAlignSelf(_stars, FlexAlignSelf.Start);
                // Stars are 8 units on phones and 13 on other devices.
                _stars.SetStarSizeAndAlignStars(Device.Idiom == TargetIdiom.Phone ? 8 : 13);
                _stars.SetDefaultFontSize(13);

                Label lblManikinNumber3 = new Label() { Text = DebriefStyle.GridCellLabel.Text(manikinNumber), TextColor = Color.White };
                lblManikinNumber3.Margin = new Thickness(4, 0, 0, 0);
                lblManikinNumber3.FontSize = DebriefStyle.GridCellLabel.FontSize;
                lblManikinNumber3.FontAttributes = FontAttributes.Bold;
                lblManikinNumber3.VerticalTextAlignment = TextAlignment.Center;
                lblManikinNumber3.LineBreakMode = LineBreakMode.NoWrap;
                FlexLayout.SetAlignSelf(lblManikinNumber3, FlexAlignSelf.Start);
                lblManikinNumber3.SetDefaultFontSize(DebriefStyle.GridCellLabel.FontSize);
                AutomationProperties.SetIsInAccessibleTree(lblManikinNumber3, false);

                // A null image is allowed; the container then holds only the number and the stars.
                if (image != null)
                {
                    container.Children.Add(image);
                }
                inputsStack.Children.Add(lblManikinNumber3);
                inputsStack.Children.Add(_stars);

                container.Children.Add(inputsStack);

                _innerFrame = new Frame
                {
                    Padding = 0,
                    HasShadow = false,
                    CornerRadius = 4,
                    Content = container
                };
                // Assigned through the property so that _innerFrame picks up the colour, which
                // requires _innerFrame to be created first.
                InnerCellBackgroundColor = DebriefStyle.Colors.UnFilled;

                Content = _innerFrame;
            }

            public void SetScore(IndividualResultDto result)
            {
                var cellResult = result.CprScore;
                if (result is IndividualSummaryDto)
                {
                    cellResult = ((IndividualSummaryDto)result).UnweightedAverageQcprScoreOverAllQualifyingSessions;
                }

                // The star count is passed to Stars.AnimateResultScore, which throws if the count
                // is outside 0 to 3.
                _stars.AnimateResultScore(TestResultScoreHelper.NumberOfStars(cellResult), 1000);
                BorderColor = TestResultScoreHelper.ShouldHaveGreenBorder(result) ? DebriefStyle.Colors.Green : DebriefStyle.Colors.GridBorderColor;
                // The background is matched to the border colour, so a qualifying result turns the
                // whole padding ring green.
                BackgroundColor = BorderColor;
            }

            public void HideStars(bool visibility)
            {
                _stars.IsVisible = !visibility;
            }
        }
    }
}
