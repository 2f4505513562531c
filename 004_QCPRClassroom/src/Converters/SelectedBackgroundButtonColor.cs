/*
 * Chooses a selectable button's background from a bool: the style guide's white when selected, and
 * its disabled-button background colour otherwise. The conversion is one-way.
 */
using System;
using System.Globalization;
using QCPRClassroom.Styles;
using Xamarin.Forms;

namespace QCPRClassroom.Converters
{
    public class SelectedBackgroundButtonColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed true counts as selected; null and non-bool values get the disabled
            // colour.
            if (value is bool boolValue && boolValue)
            {
                return StyleGuide.Colors.White;
            }

            return StyleGuide.Colors.DisabledButtonBackgroundColor;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
