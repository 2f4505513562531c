/*
 * Maps a bound int to a background: positive values take the LightGreen application resource,
 * negative values take LightRed, and zero or any non-int value falls back to white. Conversion
 * runs one way only.
 */
using System;
using Xamarin.Forms;

namespace QCPRClassroom.Converters
{
    public class ColorFromNumber : IValueConverter

    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is int intValue)
            {
                if (intValue > 0)
                {
                    return Application.Current.Resources["LightGreen"];
                }

                else if (intValue < 0)
                {
                    return Application.Current.Resources["LightRed"];
                }
            }

            // Reached for zero, null and any non-int input.
            return Color.White;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }


    }
}
