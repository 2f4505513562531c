/*
 * Turns a bound TimeSpan into help text through AccessabilityHelper.TimespanToHelpText; converting
 * back always yields an empty string.
 */
using System;
using System.Globalization;
using QCPRClassroom.Helpers;
using Xamarin.Forms;

namespace QCPRClassroom.Converters
{ 
    public class WcagConverterTimeToText : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // The unboxing cast throws for null or any non-TimeSpan value.
            return AccessabilityHelper.TimespanToHelpText((TimeSpan)value);
        }
        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            return "";
        }
    }
}
