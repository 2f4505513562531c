 /*
  * Registered for every Xamarin.Forms Picker, it paints the element white. It also replaces the
  * native background with a plain drawable whose stroke is zero-width and transparent, so no
  * native border or underline is drawn.
  */
 using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using QCPRClassroom.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Picker), typeof(CustomPickerRenderer))]
namespace QCPRClassroom.Droid.Renderers
{
    public class CustomPickerRenderer : PickerRenderer
    {
        public CustomPickerRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);
            var element = e.NewElement;
            if (Control != null)
            {
                element.BackgroundColor = Xamarin.Forms.Color.White;
                var gd = new GradientDrawable();
                gd.SetStroke(0, Android.Graphics.Color.Transparent);
                Control.SetBackground(gd);
            }
        }
    }
}
