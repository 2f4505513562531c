// Stand-in for Zalrevel.Accessibility.Text: a default font size that follows the phone's text-size setting.
using Xamarin.Forms;
using Zalrevel.Accessibility.Services;

namespace Zalrevel.Accessibility
{
    /// <summary>
    /// The attached property <c>Text.DefaultFontSize</c>: the font size an element has at the
    /// phone's normal text size. On a Label, Button, Entry or Picker it sets FontSize to that
    /// size times the phone's text scale (<see cref="FontSizeSubscriber.Scale"/>); other elements
    /// only keep the value, for their children to bind to.
    /// </summary>
    public static class Text
    {
        /// <summary>
        /// The attached property.
        /// </summary>
        public static readonly BindableProperty DefaultFontSizeProperty =
            BindableProperty.CreateAttached("DefaultFontSize", typeof(double), typeof(Text), -1d, propertyChanged: OnDefaultFontSizeChanged);

        /// <summary>
        /// The element's default font size (-1 when none is set).
        /// </summary>
        public static double GetDefaultFontSize(BindableObject view) => (double)view.GetValue(DefaultFontSizeProperty);

        /// <summary>
        /// Sets the element's default font size.
        /// </summary>
        public static void SetDefaultFontSize(this BindableObject view, double size) => view.SetValue(DefaultFontSizeProperty, size);

        private static void OnDefaultFontSizeChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var size = (double)newValue;
            if (size <= 0)
            {
                return;
            }

            var scaled = size * FontSizeSubscriber.Scale;
            switch (bindable)
            {
                case Label label:
                    label.FontSize = scaled;
                    break;
                case Button button:
                    button.FontSize = scaled;
                    break;
                case Entry entry:
                    entry.FontSize = scaled;
                    break;
                case Picker picker:
                    picker.FontSize = scaled;
                    break;
            }
        }
    }
}
