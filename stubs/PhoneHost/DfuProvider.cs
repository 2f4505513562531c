// Stand-in for the platform head's firmware provider (005 registers its Android DfuProvider): the
// version of the firmware the app bundles and the version a manikin advertises.
using System;
using System.Linq;
using QCPR.AdvertisedData.Scoring.DataCollection;
using QCPR.Bluetooth;
using Zalrevel.PCL.BLE.DFU;
using Zalrevel.PCL.Bluetooth.BLE;

namespace PhoneHost
{
	/// <summary>The bundled firmware package is 1.4.2.165; the phone has no firmware transfer.</summary>
	public sealed class DfuProvider : IDfuProvider
	{
		private static readonly Version Bundled = new Version(1, 4, 2, 165);

		/// <inheritdoc />
		public Version LatestFirmwareVersion() => Bundled;

		/// <inheritdoc />
		public Version GetCurrentFirmwareVersion(IDevice device) =>
			DeviceInfoDataSet.DeserializeFirmwareVersion(device.ManufacturerData.ScanRecord.Skip(device.ManufacturerData.ScanRecordOffset).ToArray());

		/// <inheritdoc />
		public bool AllowUpgradeOfDevice(IDevice device, Version oldFirmwareVersion) =>
			(device.ManufacturerData?.HasQcprSensor ?? false) && (oldFirmwareVersion == null || oldFirmwareVersion < Bundled);

		/// <inheritdoc />
		public INordicDfu GetNordicDfu(IDevice device) => throw new NotSupportedException("The phone has no firmware transfer.");

		/// <inheritdoc />
		public INordicDfu GetOldNordicDfu(IDevice device) => throw new NotSupportedException("The phone has no firmware transfer.");
	}
}
