/*
 * Turns Camera2 device state callbacks into assignable delegates, so callers can react to a camera
 * opening, disconnecting or failing without subclassing; each override passes its arguments to the
 * matching action.
 */
using System;
using Android.Hardware.Camera2;

namespace QCPRClassroom.Droid.Camera
{
    public class CameraDeviceStateCallback : CameraDevice.StateCallback
    {
        public Action<CameraDevice> OnOpenedAction { get; set; }
        public Action<CameraDevice> OnDisconnectedAction { get; set; }
        public Action<CameraDevice, CameraError> OnErrorAction { get; set; }

        public override void OnOpened(CameraDevice camera)
        {
            // If no action is assigned, the callback does nothing instead of throwing.
            OnOpenedAction?.Invoke(camera);
        }
        public override void OnDisconnected(CameraDevice camera)
        {
            OnDisconnectedAction?.Invoke(camera);
        }

        public override void OnError(CameraDevice camera, CameraError error)
        {
            OnErrorAction?.Invoke(camera, error);
        }
    }

}
