/*
 * Registered for every Entry, it swaps the native background for the round_border_entry drawable.
 * It also sets ImeFlagNoExtractUi, which stops the soft keyboard from opening its full-screen
 * extract editor, as it otherwise may in landscape.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using QCPRClassroom.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Entry), typeof(EntryRoundBorder))]
namespace QCPRClassroom.Droid.Renderers
{
	public class EntryRoundBorder : EntryRenderer
	{
		public EntryRoundBorder(Context context) : base(context)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
		{
			base.OnElementChanged(e);
			if (Control != null)
			{
				Control.Background = Android.App.Application.Context.GetDrawable(Resource.Drawable.round_border_entry);
				Control.ImeOptions = Android.Views.InputMethods.ImeAction.ImeFlagNoExtractUi;
				
			}
		}
	}
}
