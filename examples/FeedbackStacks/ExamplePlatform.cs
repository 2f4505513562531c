/*
 * Replaces the Xamarin.Forms device services so the stacks' views and animations run in a console
 * process. Start installs one instance as Device.PlatformServices and its FrameTicker as the
 * default Ticker. After that BeginInvokeOnMainThread only enqueues and StartTimer only records a
 * due time, and nothing runs until Run moves the shared clock _now. Services with nothing behind
 * them here return fixed values or throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FeedbackStacks
{
    /// <summary>
    /// The least of a Xamarin.Forms platform that lets the stacks run outside a phone: one thread, whose
    /// queued work, timers and animation frames run on a clock the example moves on with <see cref="Run"/>.
    /// </summary>
    sealed class ExamplePlatform : IPlatformServices
    {
        /// <summary>
        /// Length of one Run step: Run(400 ms) takes 25 steps (elapsed 0 to 384), and Run(50 ms)
        /// takes 4 steps, or 64 ms, since time is rounded up to whole frames.
        /// </summary>
        const int FrameMilliseconds = 16;

        readonly Queue<Action> _queue = new Queue<Action>();
        readonly List<(TimeSpan Interval, Func<bool> Callback, TimeSpan Due)> _timers = new List<(TimeSpan, Func<bool>, TimeSpan)>();
        readonly FrameTicker _ticker = new FrameTicker();
        /// <summary>
        /// Simulated time since Start, moved only by Run; timer due times are measured against it.
        /// </summary>
        TimeSpan _now;

        public static ExamplePlatform Start()
        {
            var platform = new ExamplePlatform();
            Device.PlatformServices = platform;
            Ticker.SetDefault(platform._ticker);
            return platform;
        }

        /// <summary>
        /// Lets the given time pass in animation frames, running what was queued for the UI thread.
        /// </summary>
        public void Run(TimeSpan time)
        {
            // Drains work queued before any time passes, so Run(TimeSpan.Zero) still runs it
            // without a frame.
            RunQueue();
            for (var elapsed = 0; elapsed < time.TotalMilliseconds; elapsed += FrameMilliseconds)
            {
                _now += TimeSpan.FromMilliseconds(FrameMilliseconds);
                // Animations step first, then due timers, then the queue, so work that either of
                // them queued runs within the same step.
                _ticker.Frame(FrameMilliseconds);
                RunTimers();
                RunQueue();
            }
        }

        void RunQueue()
        {
            while (_queue.Count > 0)
                _queue.Dequeue()();
        }

        void RunTimers()
        {
            for (var i = 0; i < _timers.Count; i++)
            {
                var timer = _timers[i];
                // A timer fires at most once a step and is rescheduled one interval after the
                // current clock, so missed intervals are not caught up.
                if (timer.Due > _now)
                    continue;
                // A callback returning true keeps the timer; false removes it, and the index steps
                // back so the timer moving into that slot is not skipped.
                if (timer.Callback())
                    _timers[i] = (timer.Interval, timer.Callback, _now + timer.Interval);
                else
                    _timers.RemoveAt(i--);
            }
        }

        public bool IsInvokeRequired => false;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// Nothing runs at enqueue time; the action waits for the next RunQueue inside Run.
        /// </summary>
        public void BeginInvokeOnMainThread(Action action) => _queue.Enqueue(action);
        public Ticker CreateTicker() => _ticker;
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(input)));
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10, NamedSize.Small => 12, NamedSize.Large => 20, _ => 14
        };
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException("No network in the example.");
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("No storage in the example.");
        public void OpenUriAction(Uri uri) => throw new NotSupportedException("No browser in the example.");
        /// <summary>
        /// The first call comes one interval after the current clock, never at once.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback) => _timers.Add((interval, callback, _now + interval));
        public void QuitApplication() { }
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));

        /// <summary>
        /// Animation frames come from <see cref="Run"/>, each a fixed step, not from a system timer.
        /// </summary>
        sealed class FrameTicker : Ticker
        {
            public override bool SystemEnabled => true;
            protected override void EnableTimer() { }
            protected override void DisableTimer() { }
            public void Frame(int milliseconds) => SendSignals(milliseconds);
        }
    }
}
