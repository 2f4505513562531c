/*
 * Displays the bad hand-position icon by loading its SVG when constructed.
 */
using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.HandPosition.ViewComponents
{
    public class BadHandPositionPlacement : BaseSkiaSvgImage
    {
        public BadHandPositionPlacement() => LoadImage("hand_position_bad_icon.svg");
    }
}
