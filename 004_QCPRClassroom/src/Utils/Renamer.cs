/*
 * Renames a manikin over Bluetooth. The constructor starts connecting and authenticating in the
 * background and listens for disconnects on the manikin's adapter. Rename waits on that
 * connection, runs the rename service and updates the model only on success. Dispose detaches the
 * listener and disconnects once the connection attempt ends.
 */
using System;
using System.Threading.Tasks;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using QCPR;
using QCPR.Bluetooth;
using QCPRClassroom.Extensions;
using QCPRClassroom.Models;

namespace QCPRClassroom.Utils
{
    public class Renamer : IDisposable
    {
        public event EventHandler DeviceDisconnected;
        public const string NAME_CHANGED_MSG = "NAME_CHANGED";

        private Task<QcprDevice> _connectionTask;
        private ManikinModel     _manikin;

        public Renamer(ManikinModel manikin)
        {
            _manikin = manikin;

            // _connectionTask is assigned on a pool thread, possibly after the constructor has
            // returned.
            _ = Task.Run(() => _connectionTask = ConnectToManikinAsync());

            _manikin.Device.Adapter.DeviceDisconnected += Adapter_DeviceDisconnected;
        }

        public string CurrentNumber => _manikin.Number;
        public Guid   CurrentDeviceId => _manikin.Device.ID;

        public void Dispose()
        {
            _manikin.Device.Adapter.DeviceDisconnected -= Adapter_DeviceDisconnected;

            _connectionTask?.ContinueWith(connectionTask =>
            {
                // IsCompleted is also true for faulted tasks. ConnectToManikinAsync catches its
                // own errors and returns null, so Result yields null rather than throwing.
                if (connectionTask.IsCompleted)
                {
                    _connectionTask.Result?.Disconnect();
                }
            });
        }

        public Task<bool> Rename(string newName)
        {
            // Names shorter than two characters get a leading zero, so "7" becomes "07"; longer
            // names are unchanged.
            newName = newName.PadLeft(2, '0');

            // Set only after a successful connection, and then true or false depending on whether
            // the rename ran to completion. A failed connection leaves it pending, so the caller
            // sees the timeout.
            var completionTask = new TaskCompletionSource<bool>();

            _connectionTask.ContinueWith(connectTask =>
            {
                if (connectTask.IsCompleted)
                {
                    var device = connectTask.Result;

                    if (device != null)
                    {
                        new ManikinRenameService().RenameManikinAsync(new Manikin(device.Device), newName).ContinueWith(taskStatus =>
                        {
                            if (taskStatus.Status == TaskStatus.RanToCompletion)
                            {
                                _manikin.UpdateDeviceName(newName);
                            }

                            completionTask.SetResult(taskStatus.Status == TaskStatus.RanToCompletion);
                        });
                    }
                }
            });

            // The caller gets TimeoutException if connection and rename together take longer than
            // 500 ms from this call. The rename itself keeps running after that.
            return completionTask.Task.TimeoutAfter(TimeSpan.FromMilliseconds(500));

        }

        private async Task<QcprDevice> ConnectToManikinAsync()
        {
            try
            {
                var qcprManikin = new QcprDevice(_manikin.Device);
                await qcprManikin.ConnectAndAuthenticateAsync();
                return qcprManikin;
            }
            catch (Exception e)
            {
                Log.Error("Failed to connect", e, "RNCON01");

                // Null signals a failed connection to Rename and Dispose.
                return null;
            }
        }

        public void Adapter_DeviceDisconnected(object sender, DeviceConnectionEventArgs e)
        {
            // The adapter raises this event for every device, so only disconnects of this manikin
            // are forwarded.
            if (e.Device.ID == _manikin.Id)
            {
                DeviceDisconnected?.Invoke(this, new EventArgs());
            }
        }
    }
}
