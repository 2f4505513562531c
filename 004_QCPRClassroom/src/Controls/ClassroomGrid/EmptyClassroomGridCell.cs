/*
 * Draws a placeholder cell for a manikin number. An outer Frame's background acts as the border
 * around an inner Frame that holds the number label, with CellPadding between them. Setting
 * ManikinNumber updates both the label text and the accessible name. NumberLabelSelected toggles
 * the label between bold white text and normal text in the border color.
 */
using Zalrevel.Accessibility;
using QCPRClassroom.Styles;
using Xamarin.Forms;

namespace QCPRClassroom.Controls.ClassroomGrid
{
    public class EmptyClassroomGridCell : Frame
    {
        private readonly Frame _innerFrame;
        private Label _manikinLabel;
        private Color _innerCellBackgroundColor;

        /// <summary>
        /// Setting this rewrites the label and gives screen readers the name "Manikin N. Inactive".
        /// </summary>
        public int ManikinNumber
        {
            get => _manikinNumber;
            set
            {
                _manikinNumber = value;
                _manikinLabel.Text = DebriefStyle.GridCellLabel.Text(value);
                AutomationProperties.SetName(this, $"Manikin {value}. Inactive");
            }
        }

        /// <summary>
        /// Starts at 1 so the label built in the parameterless constructor has a number to show.
        /// </summary>
        private int _manikinNumber = 1;
        
        /// <summary>
        /// The border is the outer frame's background, visible in the CellPadding gap around the
        /// inner frame.
        /// </summary>
        public Color CellBorderColor
        {
            get => BackgroundColor;
            set => BackgroundColor = value;
        }

        public Color InnerCellBackgroundColor
        {
            get => _innerCellBackgroundColor;
            set
            {
                _innerCellBackgroundColor = value;
                _innerFrame.BackgroundColor = value;
            }
        }

        public void NumberLabelSelected(bool selected)
        {
            if (selected)
            {
                _manikinLabel.FontAttributes = FontAttributes.Bold;
                _manikinLabel.TextColor = Color.White;
            }
            else
            {   
                _manikinLabel.FontAttributes = FontAttributes.None;
                _manikinLabel.TextColor = DebriefStyle.Colors.GridBorderColor;
            }
        }

        public EmptyClassroomGridCell()
        {
            // The int constructor chains to this one, so the label exists before the ManikinNumber
            // setter writes to it.
            HasShadow = false;
            CornerRadius = 6;
            Padding = CellPadding;

            BackgroundColor = DebriefStyle.Colors.ClassroomCellBackground;

            _manikinLabel = new Label
            {
                Text = DebriefStyle.GridCellLabel.Text(_manikinNumber),
                TextColor = DebriefStyle.Colors.GridBorderColor,
                Margin = DebriefStyle.GridCellLabel.Margin,
                FontAttributes = FontAttributes.None
            };
            _manikinLabel.SetDefaultFontSize(DebriefStyle.GridCellLabel.FontSize);

            _innerFrame = new Frame
            {
                HasShadow = false,
                CornerRadius = 4,
                Padding = 0,
                Content = _manikinLabel
            };
            // Setting through the property keeps the field and the inner frame's color in step.
            InnerCellBackgroundColor = DebriefStyle.Colors.ClassroomCellBackground;

            Content = _innerFrame;

            // Only the outer frame is exposed to accessibility, so screen readers announce the
            // single name set by ManikinNumber rather than the label text.
            AutomationProperties.SetIsInAccessibleTree(this, true);
            AutomationProperties.SetIsInAccessibleTree(_manikinLabel, false);
            AutomationProperties.SetIsInAccessibleTree(_innerFrame, false);
        }

        public EmptyClassroomGridCell(int manikinNumber) : this()
        {
            ManikinNumber = manikinNumber;
        }

        /// <summary>
        /// Static, so every cell uses the same padding of 3.
        /// </summary>
        public static double CellPadding { get; } = 3;
    }
}
