// Stand-in for Zalrevel.Accessibility's platform registration: its services are in Xamarin.Forms' DependencyService as soon as this assembly loads.
using Xamarin.Forms;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Marks a method the runtime runs when the assembly is first used (declared here, as
    /// netstandard2.0 lacks it).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}

namespace Zalrevel.Accessibility.Services
{
    internal static class Registration
    {
        /// <summary>
        /// Registers the default services, so DependencyService.Get never returns null for them.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Register()
        {
            DependencyService.Register<IAccessibilityService, AccessibilityService>();
            DependencyService.Register<IFontSizeSubscriber, FontSizeSubscriber>();
        }
    }
}
