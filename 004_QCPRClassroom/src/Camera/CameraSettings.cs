/*
 * Holds a video file name; CameraView exposes one through its CameraSettings property.
 */
namespace QCPRClassroom.Camera
{
    public class CameraSettings
    {
        public string VideoFileName { get; set; }

    }
}
