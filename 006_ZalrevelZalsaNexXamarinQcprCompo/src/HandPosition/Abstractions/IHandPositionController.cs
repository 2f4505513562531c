namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.HandPosition.Abstractions
{
    /// <summary>
    /// What the hand position view hands on to its controller.
    /// </summary>
    public interface IHandPositionController
    {
        void OnInactivityReceived();
        void OnHandPositionReceived(bool value);
    }
}
