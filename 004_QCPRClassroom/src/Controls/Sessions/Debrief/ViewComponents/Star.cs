/*
 * A yellow label showing the solid star icon, centered horizontally and aligned to the bottom of
 * its space.
 */
using Zalrevel.PCL.Common;
using Xamarin.Forms;

namespace QCPRClassroom.Controls.Sessions.Debrief.ViewComponents
{
    public class Star : Label
    {
        public Star()
        {
            TextColor = Color.Yellow;
            FontFamily = Icon.StarSolid.GetFontFamily();
            Text = Icon.StarSolid.Symbol.ToString();
            HorizontalOptions = LayoutOptions.Center;
            VerticalOptions = LayoutOptions.End;
        }
    }
}
