// Stand-in for Zalrevel.Accessibility.Enums: the screen-reader traits an element can carry.
namespace Zalrevel.Accessibility.Enums
{
    /// <summary>
    /// What the screen reader calls an element.
    /// </summary>
    public enum AccessibilityTrait
    {
        /// <summary>No trait.</summary>
        None,

        /// <summary>A button.</summary>
        Button
    }
}
