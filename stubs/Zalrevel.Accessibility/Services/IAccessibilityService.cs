// Stand-in for Zalrevel.Accessibility.Services.IAccessibilityService: the phone's screen reader.
using System;

namespace Zalrevel.Accessibility.Services
{
    /// <summary>
    /// The phone's screen reader (VoiceOver / TalkBack).
    /// </summary>
    public interface IAccessibilityService
    {
        /// <summary>
        /// True while the screen reader is on.
        /// </summary>
        bool IsVoiceOverRunning { get; }

        /// <summary>
        /// Raised with the new state when the screen reader is switched on or off.
        /// </summary>
        event EventHandler<bool> VoiceOverStatusChanged;

        /// <summary>
        /// Has the screen reader speak the text.
        /// </summary>
        void PostAnnouncement(string announcement);
    }
}
