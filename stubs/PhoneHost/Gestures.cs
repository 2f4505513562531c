// Stand-in for the phone's touch screen, the part that swipes: a finger drawn across the page.
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace PhoneHost
{
	/// <summary>A swipe left or right across the whole page.</summary>
	public static class Gestures
	{
		/// <summary>Swipe recognizers of the visible views see a swipe; pan recognizers see a finger moving 20 units at a time over 80 % of the page.</summary>
		public static void Swipe(Page page, string direction)
		{
			var swipe = direction == "left" ? SwipeDirection.Left : direction == "right" ? SwipeDirection.Right : throw new ArgumentException("swipe left or swipe right");
			double sign = swipe == SwipeDirection.Left ? -1 : 1;
			foreach (var view in Visible(page).OfType<View>().ToList())
			{
				foreach (var recognizer in view.GestureRecognizers.ToList())
				{
					if (recognizer is SwipeGestureRecognizer swiper && swiper.Direction.HasFlag(swipe))
						swiper.SendSwiped(view, swipe);
					else if (recognizer is PanGestureRecognizer pan)
					{
						pan.SendPanStarted(view, 1);
						for (double x = 20; x <= page.Width * 0.8; x += 20)
							pan.SendPan(view, sign * x, 0, 1);
						pan.SendPanCompleted(view, 1);
					}
				}
			}
		}

		private static IEnumerable<Element> Visible(Element element)
		{
			if (element is VisualElement visual && !visual.IsVisible)
				return Enumerable.Empty<Element>();
			return new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Visible));
		}
	}
}
