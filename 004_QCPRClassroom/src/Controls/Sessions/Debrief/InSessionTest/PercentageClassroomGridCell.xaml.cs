/*
 * A grid cell that shows a result's score as a bold white percentage label sized from the cell
 * height. GetPercentage is also used by ScoreAndStarsGridCell to build its spoken help text.
 */
using System.ComponentModel;
using QCPR.AdvertisedData.Scoring.CustomMath;
using QCPR.AdvertisedData.Scoring.Records.Dtos;
using Zalrevel.Accessibility;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QCPRClassroom.Controls.Sessions.Debrief.InSessionTest
{
    [DesignTimeVisible(true)]
    public partial class PercentageClassroomGridCell : ContentView
    {
        public PercentageClassroomGridCell()
        {
            InitializeComponent();

            // The designer gets a sample score of 89 at height 60, so the layout can be previewed
            // without data.
            if (DesignMode.IsDesignModeEnabled)
            {
                var stats = new IndividualResultDto();
                stats.CprScore = 89;
                Content = GetPercentageText(stats, 60);
            }
        }

        public PercentageClassroomGridCell(IndividualResultDto stats, double cellHeight) : this()
        {
            Content = GetPercentageText(stats, cellHeight);
        }

        private Label GetPercentageText(IndividualResultDto stats, double cellHeight)
        {
            var scorelabel = new Label {
                Text = GetPercentage(stats),
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White,
                LineBreakMode = LineBreakMode.WordWrap,
            };

            // The font is a quarter of the cell height, so an 80-unit cell gets a size of 20.
            scorelabel.SetDefaultFontSize(cellHeight * 0.25);
            // The label stays out of the accessibility tree; the enclosing cell is expected to
            // speak the score in its help text.
            AutomationProperties.SetIsInAccessibleTree(scorelabel, false);
            return scorelabel;
        }

        /// <summary>
        /// Summary results use their unweighted average over qualifying sessions instead of
        /// CprScore. The value is rounded to an integer and a percent sign is appended.
        /// </summary>
        public string GetPercentage(IndividualResultDto result)
        {
            var cellResult = result.CprScore;
            if (result is IndividualSummaryDto)
            {
                cellResult = ((IndividualSummaryDto)result).UnweightedAverageQcprScoreOverAllQualifyingSessions;
            }

            var percentage = Rounding.RoundToInt(cellResult);
            return $"{percentage}%";
        }
    }
}
