/*
 * Negates a bool binding in both directions, so a two-way binding round-trips the original value.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace QCPRClassroom.Converters
{
    public class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxes directly, so null or a non-bool value throws.
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
    }
}
