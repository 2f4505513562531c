/*
 * Picks a radio option's text colour from a bool: the debrief classroom background colour when
 * true, and the style guide's text background colour otherwise.
 */
using System;
using System.Globalization;
using QCPRClassroom.Styles;
using Xamarin.Forms;

namespace QCPRClassroom.Converters
{
    public class RadioTextColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-bool value is treated the same as false.
            if (value is bool boolValue && boolValue)
            {
                return DebriefStyle.Colors.ClassroomBackground;
            }

            return StyleGuide.Colors.TextBackground;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
