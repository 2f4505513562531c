/*
 * Binds the dynamic-size platform base effect to Android views and adds no members of its own.
 */
using Android.Content;
using Android.Views;
using Zalrevel.Accessibility.Text;
using Xamarin.Forms;

// ReSharper disable InconsistentNaming

namespace QCPRClassroom.Droid
{
    public class DynamicSizeEffect : DynamicSizePlatformBaseEffect<Android.Views.View, Android.Views.View>
    {
    }
}
