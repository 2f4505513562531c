/*
 * Compares a bound SessionType with the session type named in the converter parameter and returns
 * true on a match; ConvertBack returns the opposite comparison.
 */
using System;
using System.Globalization;
using QCPR.PCL.Models;
using Xamarin.Forms;

namespace QCPRClassroom.Converters
{
    public class SessionTypeVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // If the parameter is null or names no member, TryParse returns false and leaves the
            // enum's zero value, which is then compared instead of failing.
            Enum.TryParse((string)parameter, out SessionType sessionTypeParam);

            return (SessionType) value == sessionTypeParam;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Enum.TryParse((string)parameter, out SessionType sessionTypeParam);

            return (SessionType) value != sessionTypeParam;
        }
    }
}
