/*
 * Maps a bool to an image file name: a green circle when true, a dark circle otherwise. Each
 * colour has a phone variant and a larger-idiom variant.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace QCPRClassroom.Converters
{
    public class PageIndexImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed true takes the green branch; false, null and non-bool values all fall
            // through to the dark circle.
            if (value is bool boolValue && boolValue)
            {
                // iOS names use a RenumberManikin/ folder path, while other platforms use a flat
                // lowercase name with an underscore. Each image therefore has two spellings to
                // keep in step.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    return Device.Idiom == TargetIdiom.Phone ? "RenumberManikin/MobileGreenCircle.png" : "RenumberManikin/GreenCircle.png";
                }
                else
                {
                    return Device.Idiom == TargetIdiom.Phone ? "renumberManikin_MobileGreenCircle.png" : "renumberManikin_GreenCircle.png";
                }
            }

            if (Device.RuntimePlatform == Device.iOS)
            {
                return Device.Idiom == TargetIdiom.Phone ? "RenumberManikin/MobileDarkCircle.png" : "RenumberManikin/DarkCircle.png";
            }
            else
            {
                return Device.Idiom == TargetIdiom.Phone ? "renumberManikin_MobileDarkCircle.png" : "renumberManikin_DarkCircle.png";
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
