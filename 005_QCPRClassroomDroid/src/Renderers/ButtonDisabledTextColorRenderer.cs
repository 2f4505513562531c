 /*
  * Registered for every Xamarin.Forms Button, it makes disabled buttons gray. When an enabled
  * button has no TextColor of its own, it restores the native text colors. The native color list
  * is captured on the first element change that has a control, and SetColors reapplies the choice
  * on each element change and each IsEnabled change.
  */
 using Android.Content;
using Android.Graphics;
using QCPRClassroom.Droid.Renderers;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Button), typeof(ButtonDisabledTextColorRenderer))]
namespace QCPRClassroom.Droid.Renderers
{
    public class ButtonDisabledTextColorRenderer : ButtonRenderer
    {
        private Android.Content.Res.ColorStateList _defaultTextColors;

        public ButtonDisabledTextColorRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);
			if (Control != null)
			{
				// The ?? keeps the first captured list, so a later pass never records the gray set
				// by SetColors as the default.
				_defaultTextColors = _defaultTextColors ?? Control.TextColors;
				SetColors();
			}
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == "IsEnabled")
            {
                SetColors();
            }
        }

        private void SetColors()
        {
            if (Element.IsEnabled && Element.TextColor.IsDefault && _defaultTextColors != null)
            {
                Control.SetTextColor(_defaultTextColors);
                return;
            }
            Control.SetTextColor(Element.IsEnabled ? Element.TextColor.ToAndroid() : Android.Graphics.Color.Gray);
        }
    }
}
