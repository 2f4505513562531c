using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace __XamlGeneratedCode__
{
    public partial class __Type57177c018f104d04b1a6784772bb90f0 : global::Xamarin.Forms.ResourceDictionary
    {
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
