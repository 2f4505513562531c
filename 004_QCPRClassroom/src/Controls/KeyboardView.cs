/*
 * Declares a Grid subclass whose constructor adds nothing to Grid.
 */
using Xamarin.Forms;

namespace QCPRClassroom.Controls
{
    public class KeyboardView : Grid
    {
        public KeyboardView()
        {

        }
    }
}
