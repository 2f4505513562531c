/*
 * Searches the name scope of each direct child for an element of the given name and type,
 * returning the first match or null.
 */
using Xamarin.Forms;

namespace QCPRClassroom.Extensions
{
    public static class XamarinExtensions
    {
        public static T FindTemplateElementByName<T>(this ILayoutController control, string name) where T : Element
        {
            // Children are checked in order, so the earliest child with a match wins.
            foreach (var child in control.Children)
            {
                var found = child.FindByName<T>(name);
                if (found is null)
                    continue;
                return found;
            }

            return null;
        }
    }
}
