/*
 * Each SetFontIcon call restyles the label, overwriting any size, font, alignment and text set
 * elsewhere.
 */
using Zalrevel.PCL.Common;
using Xamarin.Forms;

namespace QCPRClassroom.Controls
{
    //Label showing a font icon
    public class IconLabel : Label
    {
        //set the font icon.
        public void SetFontIcon(Icon icon)
        {
            FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
            VerticalOptions = LayoutOptions.Center;
            FontFamily = icon.GetFontFamily();
            VerticalTextAlignment = TextAlignment.Center;
            // Symbol becomes text through ToString and only shows as the icon with the font family
            // set above.
            Text = icon.Symbol.ToString();
        }
    }
}
