// Stand-in for the phone's Bluetooth LE radio and the manikins around it: each simulated manikin advertises the
// packets that the scoring library reads, derived from what its rescuer does, and takes GATT connections (Gatt.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using QCPRClassroom.Interfaces;
using Zalrevel.PCL.Bluetooth.BLE;

namespace PhoneHost
{
	/// <summary>The radio: one adapter the app scans with, and the manikins in range.</summary>
	public sealed class Radio : IAdapterLocator
	{
		// Every 50 ms, so that a scan hears each manikin more than 50 times within the 4 s the app scans before it picks
		// the nearest one; a timer of System.Timers, so that the phone's UI loop counts the app's work on each
		// advertisement as background.
		private readonly System.Timers.Timer _timer = new System.Timers.Timer(50);
		private readonly SimulatedAdapter _adapter;

		/// <summary>Starts the radio; manikins advertise a new sample every second.</summary>
		public Radio()
		{
			_adapter = new SimulatedAdapter(this);
			_timer.Elapsed += (sender, e) => Tick();
			_timer.Start();
		}

		/// <summary>Gets the manikins, in the order they were switched on.</summary>
		public List<SimulatedManikin> Manikins { get; } = new List<SimulatedManikin>();

		/// <summary>Gets the adapters the app scans with.</summary>
		internal List<SimulatedAdapter> Adapters { get; } = new List<SimulatedAdapter>();

		/// <inheritdoc />
		public IAdapter Current() => _adapter;

		/// <summary>Switches the radio off.</summary>
		public void Stop() => _timer.Dispose();

		/// <summary>Gets the first manikin that advertises a two-digit number, or switches on a new one with it.</summary>
		public SimulatedManikin Manikin(string number)
		{
			lock (Manikins)
			{
				var manikin = Manikins.FirstOrDefault(m => m.Name == number);
				if (manikin == null)
					Manikins.Add(manikin = new SimulatedManikin(this, number));
				return manikin;
			}
		}

		/// <summary>
		/// Runs a device command: manikin NN cpr RATE DEPTH_MM | vent N | stop | off | on | battery PERCENT | firmware A.B.C.D
		/// | rssi DBM | name MM | dfufail.
		/// </summary>
		public void Command(string[] words)
		{
			var manikin = Manikin(words[1]);
			switch (words[2])
			{
				case "cpr": manikin.Rescue(int.Parse(words[3]), int.Parse(words[4])); break;
				case "vent": manikin.Ventilate(int.Parse(words[3])); break;
				case "stop": manikin.Rescue(0, 0); break;
				case "off": manikin.IsOn = false; break;
				case "on": manikin.IsOn = true; break;
				case "battery": manikin.Battery = byte.Parse(words[3]); break;
				case "firmware": manikin.Firmware = Version.Parse(words[3]).ToString(4).Split('.').Select(byte.Parse).ToArray(); break;
				case "rssi": manikin.Rssi = int.Parse(words[3]); break;
				case "name": manikin.Name = words[3]; break;
				case "dfufail": manikin.FailNextTransfer = true; break;
				default: throw new ArgumentException("unknown manikin command " + words[2]);
			}
		}

		private void Tick()
		{
			List<SimulatedManikin> manikins;
			lock (Manikins)
				manikins = Manikins.Where(m => m.IsOn).ToList();
			foreach (var manikin in manikins)
			{
				var record = manikin.NextAdvertisement();
				foreach (var adapter in Adapters.ToList().Where(a => a.IsScanning))
					adapter.Discovered(manikin, record);
			}
		}
	}

	/// <summary>The app's view of the radio: scanning and connections.</summary>
	internal sealed class SimulatedAdapter : IAdapter
	{
		private readonly Radio _radio;

		public SimulatedAdapter(Radio radio)
		{
			_radio = radio;
			lock (radio.Adapters)
				radio.Adapters.Add(this);
		}

		public event EventHandler<DeviceDiscoveredEventArgs> DeviceDiscovered;
		public event EventHandler<DeviceConnectionEventArgs> DeviceDisconnected;
		public event EventHandler<AdapterState> StateChanged { add { } remove { } }

		public AdapterState State => AdapterState.PoweredOn;
		public bool IsScanning { get; private set; }

		public Task StartScanningForDevices(bool lowLatency = true)
		{
			IsScanning = true;
			return Task.CompletedTask;
		}

		public void StopScanningForDevices() => IsScanning = false;

		/// <summary>Connects and discovers the manikin's GATT services, which fails when it is off.</summary>
		public async Task ConnectToDeviceAsync(IDevice device)
		{
			var advertisement = (Advertisement)device;
			await Task.Delay(Gatt.Latency);
			if (!advertisement.Manikin.IsOn)
				throw new InvalidOperationException("Device " + device.ID + " does not answer");
			lock (advertisement.Services)
			{
				advertisement.Services.Clear();
				foreach (var service in Gatt.Services(advertisement.Manikin))
					advertisement.Services.Add(service);
			}
		}

		public void Dispose()
		{
			IsScanning = false;
			lock (_radio.Adapters)
				_radio.Adapters.Remove(this);
		}

		internal void Discovered(SimulatedManikin manikin, byte[] record)
			=> DeviceDiscovered?.Invoke(this, new DeviceDiscoveredEventArgs(new Advertisement(this, manikin, record)));

		internal void Disconnected(IDevice device) => DeviceDisconnected?.Invoke(this, new DeviceConnectionEventArgs(device));
	}

	/// <summary>One received advertisement of a manikin, as the app sees the device.</summary>
	internal sealed class Advertisement : IDevice
	{
		private readonly SimulatedAdapter _adapter;

		public Advertisement(SimulatedAdapter adapter, SimulatedManikin manikin, byte[] record)
		{
			_adapter = adapter;
			Manikin = manikin;
			ManufacturerData = ManufacturerData.Parse(record);
			Rssi = manikin.Rssi;
		}

		public SimulatedManikin Manikin { get; }
		public Guid ID => Manikin.ID;
		public IAdapter Adapter => _adapter;
		public ManufacturerData ManufacturerData { get; }
		public int Rssi { get; }
		public string DisplayName => ManufacturerData.DeviceName;
		public string Address => Manikin.ID.ToString("N").Substring(0, 12);
		public IList<IService> Services { get; } = new List<IService>();
		public void Disconnect()
		{
			lock (Services)
				Services.Clear();
			_adapter.Disconnected(this);
		}

		public Task<IDevice> GetDeviceOnNewAdapterAsync()
			=> Task.FromResult<IDevice>(Manikin.IsOn ? new Advertisement(new SimulatedAdapter(Manikin.Radio), Manikin, ManufacturerData.ScanRecord) : null);
	}

	/// <summary>A manikin with a sensor: counts its rescuer's compressions and ventilations and advertises them.</summary>
	public sealed class SimulatedManikin
	{
		private const byte DeviceInfo = 0x0C, Scoring = 0x0A, Statistics = 0x0B, Uid = 0x0D;
		private const byte InProgress = 14, InActive = 15;
		private readonly object _lock = new object();
		private int _timestamp, _rate, _depth, _ventilations, _advertisement, _lastVentilation = -1000000000;
		private int _secondsSinceFirstCompression, _secondsWithoutCompressions;
		private double _compressions, _deepCompressions, _rateSum, _depthSum;

		internal SimulatedManikin(Radio radio, string number)
		{
			Radio = radio;
			Name = number;
		}

		/// <summary>Gets the radio.</summary>
		internal Radio Radio { get; }
		/// <summary>Gets the identity of the manikin's radio.</summary>
		public Guid ID { get; } = Guid.NewGuid();
		/// <summary>Gets or sets the advertised name, the manikin's number.</summary>
		public string Name { get; set; }
		/// <summary>Gets or sets whether it advertises.</summary>
		public bool IsOn { get; set; } = true;
		/// <summary>Gets or sets the signal strength at the phone.</summary>
		public int Rssi { get; set; } = -60;
		/// <summary>Gets or sets the firmware version bytes.</summary>
		public byte[] Firmware { get; set; } = { 1, 4, 2, 165 };
		/// <summary>Gets or sets the battery level in percent.</summary>
		public byte Battery { get; set; } = 80;
		/// <summary>Gets or sets whether the next firmware transfer to it breaks off halfway.</summary>
		public bool FailNextTransfer { get; set; }

		/// <summary>The rescuer compresses at a rate per minute and a depth in millimetres (0 stops).</summary>
		public void Rescue(int rate, int depth)
		{
			lock (_lock)
			{
				if (rate > 0)
					Wake();
				_rate = rate;
				_depth = depth;
			}
		}

		/// <summary>The rescuer gives ventilations.</summary>
		public void Ventilate(int count)
		{
			lock (_lock)
			{
				Wake();
				_ventilations += count;
				_lastVentilation = _timestamp;
			}
		}

		/// <summary>The rescuer is at work while compressing or within five seconds of a ventilation.</summary>
		private bool IsActive => _rate > 0 || _timestamp - _lastVentilation <= 5000;

		/// <summary>
		/// A rescuer who starts while the sensor is inactive wakes it, and a sensor that has counted before starts a new
		/// count: its timestamp starts again from its first value and its totals, sums and no-flow seconds go back to zero.
		/// </summary>
		private void Wake()
		{
			if (IsActive || _compressions == 0 && _ventilations == 0)
				return;
			_timestamp = _advertisement = 0;
			_lastVentilation = -1000000000;
			_ventilations = _secondsSinceFirstCompression = _secondsWithoutCompressions = 0;
			_compressions = _deepCompressions = _rateSum = _depthSum = 0;
		}

		/// <summary>Every twentieth of a second: a new sample every second, each packet of it repeated six times.</summary>
		internal byte[] NextAdvertisement()
		{
			lock (_lock)
			{
				int slot = _advertisement++ % 20;
				if (slot == 0)
				{
					_timestamp += 1000;
					if (_compressions > 0)
					{
						_secondsSinceFirstCompression++;
						if (_rate == 0)
							_secondsWithoutCompressions++;
					}
					_compressions += _rate / 60.0;
					_rateSum += _rate * _rate / 60.0;
					_depthSum += _depth * _rate / 60.0;
					if (_depth >= 50)
						_deepCompressions += _rate / 60.0;
				}
				var packet = slot < 6 ? DeviceInfo : slot < 12 ? Scoring : slot < 18 ? Statistics : Uid;
				return Record(Packet(packet));
			}
		}

		/// <summary>The averages of the compressions done so far (0 before the first), and the share of time without compressions since then, in percent.</summary>
		private int AverageRate => _compressions > 0 ? (int)Math.Round(_rateSum / _compressions) : 0;
		private int AverageDepth => _compressions > 0 ? (int)Math.Round(_depthSum / _compressions) : 0;
		private int PercentNoFlowTime => _secondsSinceFirstCompression > 0 ? 100 * _secondsWithoutCompressions / _secondsSinceFirstCompression : 0;

		private byte[] Packet(byte type)
		{
			var body = new byte[11];
			int rate = AverageRate, depth = AverageDepth;
			switch (type)
			{
				case DeviceInfo:
					Array.Copy(Firmware, body, 4);
					body[4] = IsActive ? InProgress : InActive;
					body[5] = Battery;
					// The flow-fraction reduction grows while nobody compresses.
					body[6] = (byte)PercentNoFlowTime;
					break;
				case Scoring:
					Put(body, 0, (int)_compressions);
					Put(body, 2, (int)_deepCompressions);
					body[6] = (byte)Math.Min(rate, 254);
					body[7] = (byte)Math.Min(depth, 254);
					body[8] = (byte)PercentNoFlowTime;
					Put(body, 9, _ventilations);
					break;
				case Statistics:
					// The manikin rates its rescuer's compressions so far: reductions of the score (0 to 100) for each fault.
					body[0] = (byte)Math.Max(0, 100 - Reduction(50 - depth, 2) - Reduction(100 - rate, 1) - Reduction(rate - 120, 1));
					body[2] = (byte)(_compressions > 0 ? Reduction(50 - depth, 2) : 0);
					body[3] = (byte)(_compressions > 0 ? Reduction(100 - rate, 1) : 0);
					body[4] = (byte)Reduction(rate - 120, 1);
					// Cycle reductions: breaths with no compressions, or a set of compressions with no breaths.
					body[5] = (byte)(_ventilations > 0 && _compressions < 1 ? 100 : 0);
					body[6] = 100;
					Put(body, 8, _ventilations);
					body[10] = (byte)(_compressions >= 30 && _ventilations == 0 ? 100 : 0);
					break;
				case Uid:
					// The sensor's own identity: eleven bytes of the radio's.
					Array.Copy(ID.ToByteArray(), body, 11);
					break;
			}
			var packet = new byte[20];
			packet[4] = type;
			BitConverter.GetBytes(_timestamp).CopyTo(packet, 5);
			body.CopyTo(packet, 9);
			return packet;
		}

		private static int Reduction(int shortfall, int weight) => Math.Max(0, Math.Min(100, shortfall * weight));

		private static void Put(byte[] body, int index, int value)
		{
			body[index] = (byte)value;
			body[index + 1] = (byte)(value >> 8);
		}

		/// <summary>The raw advertisement: flags, the name, and the maker's block holding the packet, device type and mode.</summary>
		private byte[] Record(byte[] packet)
		{
			var name = Encoding.UTF8.GetBytes(Name);
			var record = new List<byte> { 2, 0x01, 0x06, (byte)(name.Length + 1), 0x09 };
			record.AddRange(name);
			record.AddRange(new byte[] { 21, 0xFF, 0xCA, 0x01 });
			record.AddRange(packet.Skip(4));
			record.Add((byte)BleConstants.DeviceType.QcprFeedback);
			record.Add((byte)BleConstants.QcprOperatingMode.Operational);
			return record.ToArray();
		}
	}
}
