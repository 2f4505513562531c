/*
 * Camera view whose start, stop, recording and switch requests go out through delegates assigned
 * from outside, while captured images come back in through NewImage as an ImageAquired event.
 */
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace QCPRClassroom.Camera
{
    public class CameraView : View
    {
        public event System.EventHandler<byte[]> ImageAquired;

        /// <summary>
        /// Raises ImageAquired with the bytes as given; with no subscribers the image is simply
        /// dropped.
        /// </summary>
        public void NewImage(byte[] image)
        {
            ImageAquired?.Invoke(this, image);
        }

        public CameraSettings CameraSettings { get; set; }
        public System.Action StartRecordingRequested { get; set; }
        public System.Action StopRecordingRequested { get; set; }
        public System.Action SwitchCameraRequested { get; set; }
        public System.Action StartCameraRequested { get; set; }
        public System.Action StopCameraRequested { get; set; }

        public void StartCamera()
        {
            StartCameraRequested?.Invoke();
        }
        public void StopCamera()
        {
            StopCameraRequested?.Invoke();
        }
    }
}
