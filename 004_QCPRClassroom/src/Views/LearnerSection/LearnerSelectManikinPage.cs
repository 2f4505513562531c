/*
 * Code-behind for a learner page with compiled XAML, built on PageBase, that only loads its
 * markup.
 */
using QCPR.Bluetooth;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QCPRClassroom.Views.LearnerSection
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LearnerSelectManikinPage : PageBase
    {
        public LearnerSelectManikinPage() : base(false)
        {
            // Named XAML elements stay null until this call builds them.
            InitializeComponent();
        }
    }
}
