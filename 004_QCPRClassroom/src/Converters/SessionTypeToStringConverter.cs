/*
 * Turns a SessionType into its localized label for display; three of the enum's cases have a
 * label, and the conversion is one-way.
 */
using System;
using System.Globalization;
using QCPR.PCL.Models;
using QCPRClassroom.Language;
using Xamarin.Forms;

namespace QCPRClassroom.Converters
{
    public class SessionTypeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws if value is null or not a SessionType, so this converter
            // only suits properties of that enum type.
            switch ((SessionType)value)
            {
                case SessionType.Compressions:
                    return Localization.compressionsOnly;
                case SessionType.Ventilations:
                    return Localization.ventilationsOnly;
                case SessionType.ThirtyTwoCompressionsTwoVentilations:
                    return Localization.thirtyTwoCpr;
            }

            // Any other SessionType value yields null instead of a label.
            return null;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
