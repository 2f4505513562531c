// Stand-in for the phone's front camera and the platform's camera view renderer (005's CameraViewRenderer):
// 640x480 luma frames in real time of a scene whose total brightness rises and falls at the set rate.
using System;
using System.Diagnostics;
using System.Threading;
using QCPRClassroom.Camera;

namespace PhoneHost
{
	/// <summary>The camera: a learner's chest seen from the front, compressed at a rate.</summary>
	public sealed class Camera
	{
		private const int Width = 640, Height = 480, FramesPerSecond = 15;
		private CameraView _view;
		private Thread _thread;
		private volatile bool _running;

		/// <summary>Gets or sets the compressions per minute the learner gives (0 is a still scene).</summary>
		public int Rate { get; set; }

		/// <summary>Renders a camera view: fills its start and stop actions and starts the preview.</summary>
		public void Attach(CameraView view)
		{
			if (_view == view)
				return;
			_view = view;
			view.StartCameraRequested = Start;
			view.StopCameraRequested = Stop;
			Start();
		}

		/// <summary>Starts pushing frames to the view.</summary>
		public void Start()
		{
			if (_running)
				return;
			_running = true;
			_thread = new Thread(Run) { IsBackground = true, Name = "Camera" };
			_thread.Start();
		}

		/// <summary>Stops the frames.</summary>
		public void Stop() => _running = false;

		/// <summary>One frame: a bright bar anchored to the bottom edge whose top moves with the compressions.</summary>
		public static byte[] Frame(int ratePerMinute, double seconds)
		{
			int top = 240 + (int)(60 * Math.Sin(2 * Math.PI * ratePerMinute / 60.0 * seconds));
			var image = new byte[Width * Height];
			for (int y = 0; y < Height; y++)
				for (int x = 0; x < Width; x++)
					image[y * Width + x] = (byte)(y >= top && x >= 160 && x < 480 ? 235 : 16);
			return image;
		}

		private void Run()
		{
			var clock = Stopwatch.StartNew();
			for (int frame = 0; _running; frame++)
			{
				_view?.NewImage(Frame(Rate, clock.Elapsed.TotalSeconds));
				var next = TimeSpan.FromSeconds((frame + 1) / (double)FramesPerSecond) - clock.Elapsed;
				if (next > TimeSpan.Zero)
					Thread.Sleep(next);
			}
		}
	}
}
