/*
 * A content view whose layout comes entirely from its XAML.
 */
using Xamarin.Forms;

namespace QCPRClassroom.Controls
{
    public partial class OnboardingPageIndexControl : ContentView
    {
        public OnboardingPageIndexControl()
        {
            // Builds the child elements declared in the paired XAML.
            InitializeComponent();
        }
    }
}
