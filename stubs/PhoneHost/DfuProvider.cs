// Stand-in for the platform head's firmware provider (005's DfuProvider): the firmware package bundled with the app
// and what the manikins advertise of their own firmware. The transfers themselves are not here yet.
using System;
using QCPR.AdvertisedData.Scoring.DataCollection;
using QCPR.Bluetooth;
using QCPRClassroom.Helpers;
using QCPRClassroom.Resolvers;
using Zalrevel.PCL.BLE.DFU;
using Zalrevel.PCL.Bluetooth.BLE;

namespace PhoneHost
{
	/// <summary>The bundled firmware is 1.4.2.165; a manikin's own version is read from its DeviceInfo packets.</summary>
	public sealed class DfuProvider : IDfuProvider
	{
		private static readonly Version _bundled = new Version(1, 4, 2, 165);
		private static readonly Version _lastNotUpdatableVersion = new Version("1.0.50");

		/// <inheritdoc />
		public Version LatestFirmwareVersion() => _bundled;

		/// <inheritdoc />
		public bool AllowUpgradeOfDevice(IDevice device, Version oldFirmwareVersion)
		{
			if (oldFirmwareVersion == _bundled || !(device.ManufacturerData?.HasQcprSensor ?? true))
				return false;
			if (device.ManufacturerData.DeviceType != BleConstants.DeviceType.QcprFeedback)
				return false;
			if (oldFirmwareVersion == null)
				return true;
			if (oldFirmwareVersion <= _lastNotUpdatableVersion)
				return false;
			return !ClassroomFirmware.DeviceSupportsClassroom(device) || _bundled > oldFirmwareVersion;
		}

		/// <inheritdoc />
		public Version GetCurrentFirmwareVersion(IDevice device)
		{
			if (!ClassroomFirmware.DeviceSupportsClassroom(device))
				return new Version("1.0.51");
			var data = device.ManufacturerData;
			return DeviceInfoDataSet.DeserializeFirmwareVersion(data.ScanRecordOffset == 0 ? data.ScanRecord : Parser.CopyArray(data.ScanRecord, data.ScanRecordOffset));
		}

		/// <inheritdoc />
		public INordicDfu GetNordicDfu(IDevice device) => throw new NotSupportedException("firmware transfers are not simulated yet");

		/// <inheritdoc />
		public INordicDfu GetOldNordicDfu(IDevice device) => throw new NotSupportedException("firmware transfers are not simulated yet");
	}
}
