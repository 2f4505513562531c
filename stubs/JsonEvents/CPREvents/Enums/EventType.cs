// Stand-in for JsonEvents.CPREvents.Enums.EventType: kinds of event.
namespace JsonEvents.CPREvents.Enums
{
    /// <summary>
    /// Kind of event.
    /// </summary>
    public enum EventType
    {
        /// <summary>The user did something in the app.</summary>
        UserInteraction
    }
}
