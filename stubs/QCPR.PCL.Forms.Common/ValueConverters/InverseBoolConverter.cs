// Stand-in for QCPR.PCL.Forms.Common.ValueConverters.InverseBoolConverter: true to false and back.
using System;
using System.Globalization;
using Xamarin.Forms;

namespace QCPR.PCL.Forms.Common.ValueConverters
{
    /// <summary>
    /// Turns a bool into its opposite, both ways.
    /// </summary>
    public class InverseBoolConverter : IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => !(value is bool b && b);
    }
}
