// Stand-in for the platform implementation of Zalrevel.Accessibility's IAccessibilityService: screen-reader state set by the phone host.
using System;
using System.Collections.Generic;

namespace Zalrevel.Accessibility.Services
{
    /// <summary>
    /// The phone's screen reader. The phone host switches it with <see cref="VoiceOverRunning"/>
    /// and reads what it was asked to speak from <see cref="Announcements"/>.
    /// </summary>
    public class AccessibilityService : IAccessibilityService
    {
        private static readonly object _lock = new object();
        private static readonly List<string> _announcements = new List<string>();
        private static bool _voiceOverRunning;
        private static event EventHandler<bool> StatusChanged;

        /// <summary>
        /// Set by the phone host: whether the screen reader is on (default off). A change raises
        /// <see cref="VoiceOverStatusChanged"/>.
        /// </summary>
        public static bool VoiceOverRunning
        {
            get => _voiceOverRunning;
            set
            {
                if (_voiceOverRunning == value)
                {
                    return;
                }

                _voiceOverRunning = value;
                StatusChanged?.Invoke(null, value);
            }
        }

        /// <summary>
        /// What the app asked the screen reader to speak, oldest first (a copy).
        /// </summary>
        public static IReadOnlyList<string> Announcements
        {
            get
            {
                lock (_lock)
                {
                    return _announcements.ToArray();
                }
            }
        }

        /// <inheritdoc />
        public bool IsVoiceOverRunning => VoiceOverRunning;

        /// <inheritdoc />
        public event EventHandler<bool> VoiceOverStatusChanged
        {
            add => StatusChanged += value;
            remove => StatusChanged -= value;
        }

        /// <inheritdoc />
        public void PostAnnouncement(string announcement)
        {
            lock (_lock)
            {
                _announcements.Add(announcement);
            }

            Console.WriteLine($"ANNOUNCE {announcement}");
        }
    }
}
