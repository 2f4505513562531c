/*
 * Checks and enables location or Bluetooth, reporting results to callbacks; the
 * Bluetooth-with-dependent-service variant passes two flags.
 */
using System;
using System.Threading.Tasks;
using Prism.Services;

namespace QCPRClassroom.Interfaces
{
    public interface IDeviceService
    {
        Task CheckAndEnableLocation(IPageDialogService dialogService, Action<bool> callback);
        void CheckAndEnableBluetooth(Action<bool> callback);
        Task EnableBluetoothWithDependentService(IPageDialogService dialogService, Action<bool, bool> callback);
    }
}
