/*
 * Computes a view's position relative to its page by adding up the offsets of its layout
 * ancestors.
 */
using Xamarin.Forms;

namespace QCPRClassroom.Helpers
{
    public static class Utility
    {
        /// <summary>
        /// Gets the X/Y coordinates of the view relative to the screen
        /// </summary>
        public static Rectangle ScreenBound(View view)
        {
            if (view.Parent is ContentPage)
                return view.Bounds;

            // Rectangle is a struct, so the sums change this copy and not view.Bounds. The loop
            // stops at the first Page or non-VisualElement parent. A view at (10,5) inside a
            // layout at (20,40) on a page yields (30,45).
            Rectangle rectangle = view.Bounds;
            for (var current = view.Parent as VisualElement; current != null && !(current is Page); current = current.Parent as VisualElement)
            {
                rectangle.Left += current.Bounds.Left;
                rectangle.Top += current.Bounds.Top;
            }
            
            return rectangle;
        }
    }
}
