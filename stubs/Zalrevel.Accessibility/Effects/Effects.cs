// Stand-in for Zalrevel.Accessibility.Effects: screen-reader traits attached to elements.
using Xamarin.Forms;
using Zalrevel.Accessibility.Enums;

namespace Zalrevel.Accessibility.Effects
{
    /// <summary>
    /// Has the screen reader announce the element as a button.
    /// </summary>
    public class ButtonTraitEffect : RoutingEffect
    {
        /// <summary>
        /// Creates the effect.
        /// </summary>
        public ButtonTraitEffect()
            : base("Zalrevel.ButtonTraitEffect")
        {
        }
    }

    /// <summary>
    /// Has the screen reader announce the element with the given trait.
    /// </summary>
    public class ElementTraitEffect : RoutingEffect
    {
        /// <summary>
        /// Creates the effect.
        /// </summary>
        public ElementTraitEffect()
            : base("Zalrevel.ElementTraitEffect")
        {
        }

        /// <summary>
        /// The trait announced.
        /// </summary>
        public AccessibilityTrait Trait { get; set; }
    }

    /// <summary>
    /// Has the screen reader announce the element as a header.
    /// </summary>
    public class AccessibilityHeaderTraitEffect : RoutingEffect
    {
        /// <summary>
        /// Creates the effect.
        /// </summary>
        public AccessibilityHeaderTraitEffect()
            : base("Zalrevel.AccessibilityHeaderTraitEffect")
        {
        }
    }

    /// <summary>
    /// The attached property <c>DynamicSelectedTrait.IsSelected</c>: whether the screen reader
    /// announces the element as selected.
    /// </summary>
    public static class DynamicSelectedTrait
    {
        /// <summary>
        /// The attached property.
        /// </summary>
        public static readonly BindableProperty IsSelectedProperty =
            BindableProperty.CreateAttached("IsSelected", typeof(bool), typeof(DynamicSelectedTrait), false);

        /// <summary>
        /// Whether the element is announced as selected.
        /// </summary>
        public static bool GetIsSelected(BindableObject view) => (bool)view.GetValue(IsSelectedProperty);

        /// <summary>
        /// Sets whether the element is announced as selected.
        /// </summary>
        public static void SetIsSelected(BindableObject view, bool value) => view.SetValue(IsSelectedProperty, value);
    }
}
