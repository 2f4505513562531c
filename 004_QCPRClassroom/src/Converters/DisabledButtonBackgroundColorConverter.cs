/*
 * Picks one of two hex color strings for a button background from a bool binding. True gives the
 * first string, while false, null or any non-bool value gives the second. Conversion back is not
 * supported.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace QCPRClassroom.Converters
{
    public class DisabledButtonBackgroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value is bool && (bool)value)
            {
                return "#313E4E";
            }
            else
            {
                return "#3D4C60";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
