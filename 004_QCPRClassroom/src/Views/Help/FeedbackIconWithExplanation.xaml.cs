/*
 * Code-behind for a content view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QCPRClassroom.Views.Help
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedbackIconWithExplanation : ContentView
    {
        public FeedbackIconWithExplanation()
        {
            // Builds the view's elements from its XAML; nothing named in the markup exists before
            // this.
            InitializeComponent();
        }
    }

}
