// Stand-in for a manikin's GATT server and its firmware update over the air (what 005's Nordic DFU library talks to):
// the Generic Access service with the writable device name, the Device Information service with the firmware revision,
// and a firmware transfer that reports its progress.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using QCPR.Bluetooth;
using Xamarin.Forms;
using Zalrevel.PCL.BLE.DFU;
using Zalrevel.PCL.Bluetooth.BLE;

namespace PhoneHost
{
	/// <summary>The GATT services a simulated manikin offers once connected.</summary>
	internal static class Gatt
	{
		/// <summary>How long a connection or a read or write over the air takes.</summary>
		public const int Latency = 30;

		/// <summary>The manikin's services: its name can be read and written, its firmware revision read.</summary>
		public static IEnumerable<IService> Services(SimulatedManikin manikin)
		{
			yield return new Service(ManikinRenameService.GenericAccessServiceId,
				new Characteristic(manikin, ManikinRenameService.DeviceNameId, () => Encoding.UTF8.GetBytes(manikin.Name), value => manikin.Name = Encoding.UTF8.GetString(value)));
			yield return new Service(DeviceInformationService.ServiceId,
				new Characteristic(manikin, DeviceInformationService.FirmwareRevisionId, () => Encoding.UTF8.GetBytes(string.Join(".", manikin.Firmware)), null));
		}

		private sealed class Service : IService
		{
			public Service(Guid id, params ICharacteristic[] characteristics)
			{
				ID = id;
				Characteristics = characteristics.ToList();
			}

			public Guid ID { get; }
			public IList<ICharacteristic> Characteristics { get; }
		}

		private sealed class Characteristic : ICharacteristic
		{
			private readonly SimulatedManikin _manikin;
			private readonly Func<byte[]> _read;
			private readonly Action<byte[]> _write;

			public Characteristic(SimulatedManikin manikin, Guid id, Func<byte[]> read, Action<byte[]> write)
			{
				_manikin = manikin;
				ID = id;
				_read = read;
				_write = write;
			}

			public Guid ID { get; }
			public byte[] Value { get; private set; }

			public async Task ReadAsync()
			{
				await Reach();
				Value = _read();
			}

			public async Task WriteAsync(byte[] value)
			{
				await Reach();
				if (_write == null)
					throw new InvalidOperationException("Characteristic " + ID + " is not writable");
				_write(value);
				Value = value;
			}

			private async Task Reach()
			{
				await Task.Delay(Latency);
				if (!_manikin.IsOn)
					throw new InvalidOperationException("The manikin does not answer");
			}
		}
	}

	/// <summary>
	/// A firmware transfer to a simulated manikin: progress every quarter of a second in steps of 10 %, then the manikin
	/// runs the new firmware. It breaks off halfway when the manikin was told to fail it or is switched off.
	/// Events come on the UI thread, as the platform's DFU service delivers them; the transfer's own clock is a timer.
	/// </summary>
	internal sealed class FirmwareTransfer : INordicDfu
	{
		private readonly System.Timers.Timer _clock = new System.Timers.Timer(250);
		private readonly IDevice _device;
		private readonly SimulatedManikin _manikin;
		private readonly byte[] _firmware;
		private DfuOperationMode _mode;
		private bool _fail, _disposed;
		private int _percent;

		public FirmwareTransfer(IDevice device, Version firmware)
		{
			_device = device;
			_manikin = ((Advertisement)device).Manikin;
			_firmware = firmware.ToString(4).Split('.').Select(byte.Parse).ToArray();
			_clock.Elapsed += (sender, e) => Step();
		}

		public event EventHandler<DfuProgress> DfuProgress;
		public event EventHandler<DfuErrorEvent> DfuError;
		public event EventHandler<DfuState> DfuStateChange;

		public void Start(DfuOperationMode mode)
		{
			_mode = mode;
			_fail = _manikin.FailNextTransfer;
			_manikin.FailNextTransfer = false;
			_clock.Start();
		}

		public void Dispose()
		{
			_disposed = true;
			_clock.Dispose();
		}

		private void Step()
		{
			lock (_clock)
			{
				if (_disposed || !_clock.Enabled)
					return;
				if (!_manikin.IsOn || _fail && _percent == 50)
				{
					_clock.Stop();
					Raise(() => DfuError?.Invoke(this, new DfuErrorEvent("DeviceDisconnected: The manikin dropped the connection during the transfer.", _device, _mode)));
				}
				else if (_percent <= 100)
				{
					var progress = new DfuProgress(_percent);
					_percent += 10;
					Raise(() => DfuProgress?.Invoke(this, progress));
				}
				else
				{
					_clock.Stop();
					_manikin.Firmware = _firmware;
					Raise(() => DfuStateChange?.Invoke(this, DfuState.DfuCompleted));
				}
			}
		}

		private void Raise(Action raise)
			=> Device.BeginInvokeOnMainThread(() =>
			{
				if (!_disposed)
					raise();
			});
	}
}
