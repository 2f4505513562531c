// Stand-in for Prism.Forms: the XAML attached property that gives a page its view model.
using Prism.Navigation;
using Xamarin.Forms;

namespace Prism.Mvvm
{
    /// <summary>Sets a view's BindingContext to its view model, resolved from the application's container.</summary>
    public static class ViewModelLocator
    {
        /// <summary>
        /// When set to true, the view model registered for the view (or found by the convention
        /// X.Views.P to X.ViewModels.PViewModel) becomes its BindingContext; when none is found nothing changes.
        /// </summary>
        public static readonly BindableProperty AutowireViewModelProperty =
            BindableProperty.CreateAttached("AutowireViewModel", typeof(bool?), typeof(ViewModelLocator), null,
                propertyChanged: OnAutowireViewModelChanged);

        /// <summary>Gets whether the view's view model is wired; null when never set.</summary>
        public static bool? GetAutowireViewModel(BindableObject bindable) => (bool?)bindable.GetValue(AutowireViewModelProperty);

        /// <summary>Sets whether the view's view model is wired.</summary>
        public static void SetAutowireViewModel(BindableObject bindable, bool? value) => bindable.SetValue(AutowireViewModelProperty, value);

        private static void OnAutowireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (newValue is bool autowire && autowire)
            {
                PageUtilities.WireViewModel(bindable);
            }
        }
    }
}
