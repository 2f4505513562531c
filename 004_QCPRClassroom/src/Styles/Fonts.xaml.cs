/*
 * Resource dictionary whose entries are loaded from its paired XAML markup.
 */
using Xamarin.Forms;

namespace QCPRClassroom.Styles
{
    public partial class Fonts : ResourceDictionary
    {
        public Fonts()
        {
            // Without this call the dictionary stays empty.
            InitializeComponent();
        }
    }
}
