/*
 * Displays the good hand-position icon, loading its SVG image in the constructor.
 */
using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.HandPosition.ViewComponents
{
    public class GoodHandPositionPlacement : BaseSkiaSvgImage
    {
        public GoodHandPositionPlacement() => LoadImage("hand_position_good_icon.svg");
    }
}
