/*
 * Icon label preset to the Ok glyph, colored green from the debrief style palette.
 */
using Zalrevel.PCL.Common;
using static QCPRClassroom.Styles.DebriefStyle;

namespace QCPRClassroom.Controls.Icons
{
    public class IconOk : IconLabel
    {
        public IconOk()
        {
            TextColor = Colors.HelenGreenIcon;
            SetFontIcon(Icon.Ok);
        }
    }
}
