// Stand-in for the phone's UI thread: one thread with a queue for BeginInvokeOnMainThread, awaits and timers.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace PhoneHost
{
	/// <summary>The single UI thread of the stand-in phone.</summary>
	public sealed class UiLoop : SynchronizationContext
	{
		private static readonly AsyncLocal<UiLoop> _own = new AsyncLocal<UiLoop>();
		private readonly object _lock = new object();
		private readonly Queue<(Action Action, bool FromTimer)> _queue = new Queue<(Action, bool)>();
		private readonly List<(TimeSpan Due, TimeSpan Interval, Func<bool> Callback)> _timers = new List<(TimeSpan, TimeSpan, Func<bool>)>();
		private readonly Stopwatch _clock = Stopwatch.StartNew();
		private readonly Thread _thread;
		private TimeSpan _lastWork;
		private bool _stopped;

		/// <summary>Starts the UI thread.</summary>
		public UiLoop()
		{
			_thread = new Thread(Run) { IsBackground = true, Name = "UI" };
			_thread.Start();
		}

		/// <summary>Gets the UI thread whose work started what runs now (its timers and tasks too), if any: an app's calls go back to its own phone.</summary>
		public static UiLoop Own => _own.Value;

		/// <summary>Gets whether the caller is not on the UI thread.</summary>
		public bool IsInvokeRequired => Thread.CurrentThread != _thread;

		/// <summary>Gets the last exception that escaped a queued action.</summary>
		public Exception LastError { get; private set; }

		/// <summary>Queues an action on the UI thread; work queued from a System.Timers.Timer tick counts as a timer.</summary>
		public void BeginInvoke(Action action)
		{
			bool fromTimer = new StackTrace(false).GetFrames().Any(f => f.GetMethod()?.DeclaringType == typeof(System.Timers.Timer));
			lock (_lock)
			{
				// A phone that is switched off takes no more work.
				if (_stopped)
					return;
				_queue.Enqueue((action, fromTimer));
				Monitor.Pulse(_lock);
			}
		}

		/// <inheritdoc />
		public override void Post(SendOrPostCallback d, object state) => BeginInvoke(() => d(state));

		/// <inheritdoc />
		public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));

		/// <summary>Runs a timer on the UI thread until its callback returns false.</summary>
		public void StartTimer(TimeSpan interval, Func<bool> callback)
		{
			lock (_lock)
			{
				_timers.Add((_clock.Elapsed + interval, interval, callback));
				Monitor.Pulse(_lock);
			}
		}

		/// <summary>Runs an action on the UI thread and waits for it.</summary>
		public void Invoke(Action action)
		{
			if (!IsInvokeRequired)
			{
				action();
				return;
			}
			Exception error = null;
			using (var done = new ManualResetEventSlim())
			{
				BeginInvoke(() =>
				{
					try { action(); }
					catch (Exception e) { error = e; }
					finally { done.Set(); }
				});
				done.Wait();
			}
			if (error != null)
				throw error;
		}

		/// <summary>Waits until queued work has stopped arriving for a short while (timers don't count).</summary>
		public void WaitIdle(int quietMilliseconds = 150, int maxMilliseconds = 5000)
		{
			var start = _clock.Elapsed;
			while ((_clock.Elapsed - start).TotalMilliseconds < maxMilliseconds)
			{
				lock (_lock)
				{
					if (_queue.All(q => q.FromTimer) && (_clock.Elapsed - _lastWork).TotalMilliseconds >= quietMilliseconds)
						return;
				}
				Thread.Sleep(20);
			}
		}

		/// <summary>Ends the UI thread; queued work is dropped.</summary>
		public void Stop()
		{
			lock (_lock)
			{
				_stopped = true;
				Monitor.Pulse(_lock);
			}
		}

		private void Run()
		{
			SetSynchronizationContext(this);
			_own.Value = this;
			while (!_stopped)
			{
				Action next = null;
				lock (_lock)
				{
					if (_stopped)
						return;
					if (_queue.Count > 0)
					{
						var queued = _queue.Dequeue();
						next = queued.Action;
						if (!queued.FromTimer)
							_lastWork = _clock.Elapsed;
					}
					else
					{
						var now = _clock.Elapsed;
						var index = _timers.FindIndex(t => t.Due <= now);
						if (index >= 0)
						{
							var timer = _timers[index];
							_timers.RemoveAt(index);
							next = () =>
							{
								if (timer.Callback())
									StartTimer(timer.Interval, timer.Callback);
							};
						}
						else
						{
							var wait = _timers.Count == 0 ? TimeSpan.FromMilliseconds(200) : TimeSpan.FromTicks(Math.Max(0, Math.Min(_timers.ConvertAll(t => (t.Due - now).Ticks).Min(), TimeSpan.TicksPerSecond)));
							Monitor.Wait(_lock, wait);
							continue;
						}
					}
				}
				try
				{
					next();
				}
				catch (Exception e)
				{
					LastError = e;
					Console.WriteLine("UI THREAD ERROR " + e);
				}
			}
		}
	}
}
