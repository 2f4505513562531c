// Stand-in for Zalrevel.Common.PCL.ViewComponents.MaterialButton: a Xamarin.Forms Button.
using Xamarin.Forms;

namespace Zalrevel.Common.PCL.ViewComponents
{
    /// <summary>
    /// A button in the material style; the app uses its bindable properties (e.g. CommandProperty).
    /// </summary>
    public class MaterialButton : Button
    {
    }
}
