/*
 * Bottom button width is 200 on tablets and 150 elsewhere, checked on each read.
 */
using Xamarin.Forms;

namespace QCPRClassroom.Styles
{
    public static class RaceStyle
    {
        public static double BottomButtonWidth => Device.Idiom == TargetIdiom.Tablet ? 200 : 150;
    }
}
