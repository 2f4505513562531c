/*
 * A ViewCell subclass that adds no members or behavior of its own.
 */
using QCPRClassroom.Controls;
using Xamarin.Forms;

namespace QCPRClassroom.Controls
{
    public class ViewCellNotHighlighted : ViewCell
    {
        public ViewCellNotHighlighted() { }
    }
}
