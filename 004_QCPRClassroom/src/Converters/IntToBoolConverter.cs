/*
 * Turns an int binding into a bool that is true only above zero.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace QCPRClassroom.Converters
{
    public class IntToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxes without a type check, so null or a non-int value throws.
            return (int)value > 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (int)value <= 0;
        }
    }
}
