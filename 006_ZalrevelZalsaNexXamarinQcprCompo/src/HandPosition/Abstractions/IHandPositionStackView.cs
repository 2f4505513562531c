namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.HandPosition.Abstractions
{
    /// <summary>
    /// The hand position icons the controller shows or hides.
    /// </summary>
    public interface IHandPositionStackView
    {
        void ShowGoodHandPosition(bool isVisible);
        void ShowBadHandPosition(bool isVisible);
    }
}
