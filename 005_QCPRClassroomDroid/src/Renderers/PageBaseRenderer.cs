/*
 * Registered for every Xamarin.Forms Page, it applies the page's requested orientation to the
 * current activity when the renderer receives the page. It applies it again each time the page
 * appears, because the activity's orientation is shared by all pages and must be restored when
 * navigation returns to a page. Only PageBase pages carry an orientation.
 */
using Android.Content;
using Android.Content.PM;
using QCPRClassroom.Droid.Renderers;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using QCPRClassroom.Views;
using PageOrientation = QCPRClassroom.Enums.PageOrientation;

[assembly: ExportRenderer(typeof(Page), typeof(PageBaseRenderer))]
namespace QCPRClassroom.Droid.Renderers
{
    public class PageBaseRenderer : PageRenderer
    {
        private PageBase _pageBase;

        public PageBaseRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Page> e)
        {
            base.OnElementChanged(e);

            // Unsubscribing the old page stops it from changing the orientation after this
            // renderer moves on to a new element.
            if (e.OldElement != null)
            {
                e.OldElement.Appearing -= NewElement_Appearing;
            }

            if (e.NewElement != null)
            {
                if (e.NewElement is PageBase)
					_pageBase = 
                        e.NewElement as
                        PageBase;

                e.NewElement.Appearing += NewElement_Appearing;
                SetOrientation();
            }
        }

        private void NewElement_Appearing(object sender, EventArgs e)
        {
            SetOrientation();
        }

        private void SetOrientation()
        {
            if (_pageBase != null)
                Xamarin.Essentials.Platform.CurrentActivity.RequestedOrientation = GetOrientation(_pageBase.Orientation);
        }

        /// <summary>
        /// Either landscape flag, or both together, gives fixed Landscape, and either portrait flag
        /// gives Portrait. All, and any other value including unlisted flag combinations, lets the
        /// sensor decide.
        /// </summary>
        private ScreenOrientation GetOrientation(PageOrientation orientation)
        {
            switch (orientation)
            {
                case PageOrientation.Landscape:
                case PageOrientation.LandscapeFlipped:
                case PageOrientation.Landscape | PageOrientation.LandscapeFlipped:
                    return ScreenOrientation.Landscape;

                case PageOrientation.Portrait:
                case PageOrientation.PortraitFlipped:
                    return ScreenOrientation.Portrait;

                case PageOrientation.All:
                    return ScreenOrientation.Sensor;

                default:
                    return ScreenOrientation.Sensor;
            }
        }
    }
}
