using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace __XamlGeneratedCode__
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class __Type57177c018f104d04b1a6784772bb90f0 : global::Xamarin.Forms.ResourceDictionary
    {
        /// <summary>
        /// Styles/AppStyles.xaml names this class as its x:Class; App.xaml merges it by that path.
        /// </summary>
        public __Type57177c018f104d04b1a6784772bb90f0()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Parses the XAML for this dictionary at run time rather than using precompiled resource
        /// construction.
        /// </summary>
        private void __InitComponentRuntime()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(__Type57177c018f104d04b1a6784772bb90f0));
        }
    }
}
