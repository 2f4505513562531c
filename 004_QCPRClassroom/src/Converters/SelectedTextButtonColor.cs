/*
 * Chooses a selectable button's text colour from a bool: material green when true, and light black
 * otherwise. This pairs with the background converter for the same selection flag.
 */
using System;
using System.Globalization;
using QCPRClassroom.Styles;
using Xamarin.Forms;

namespace QCPRClassroom.Converters
{
    public class SelectedTextButtonColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or non-bool input falls through to light black.
            if (value is bool boolValue && boolValue)
            {
                return StyleGuide.Colors.MaterialGreen;
            }

            return StyleGuide.Colors.LightBlack;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
