/*
 * Gives a radio option its background from a bool: the style guide's white when true, and the
 * string "Transparent" otherwise.
 */
using System;
using System.Globalization;
using QCPRClassroom.Styles;
using Xamarin.Forms;

namespace QCPRClassroom.Converters
{
    public class RadioBackgroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool boolValue && boolValue)
            {
                return StyleGuide.Colors.White;
            }

            // False, null and any non-bool value all reach this line.
            return "Transparent";
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
