// Stand-in for Rg.Plugins.Popup: where a popup moves in from or out to.
namespace Rg.Plugins.Popup.Enums
{
    /// <summary>Where a popup moves in from or out to.</summary>
    public enum MoveAnimationOptions
    {
        /// <summary>The centre: no move.</summary>
        Center,
    }
}
