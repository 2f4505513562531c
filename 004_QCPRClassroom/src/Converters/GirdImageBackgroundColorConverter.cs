/*
 * Chooses a grid image background from a bool binding. True gives white, while false, null or any
 * non-bool input gives the shared grid background color from StyleGuide. Conversion back is not
 * supported.
 */
using QCPRClassroom.Styles;
using System;
using System.Globalization;
using Xamarin.Forms;

namespace QCPRClassroom.Converters
{
    public class GirdImageBackgroundColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is bool && (bool)value)
            {
                return Color.White;
            }
            else
            {
                return StyleGuide.Colors.GridBackgroundColor;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
