/*
 * Icon label preset to the Time glyph, colored red from the debrief style palette.
 */
using Zalrevel.PCL.Common;
using static QCPRClassroom.Styles.DebriefStyle;

namespace QCPRClassroom.Controls.Icons
{
    public class IconTime : IconLabel
    {
        public IconTime()
        {
            TextColor = Colors.RedIcon;
            SetFontIcon(Icon.Time);
        }
    }
}
