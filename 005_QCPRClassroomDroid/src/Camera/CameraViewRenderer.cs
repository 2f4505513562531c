/*
 * Connects the shared CameraView element to a native CamRecorder on Android. When a new element
 * arrives and no native control exists yet, the renderer creates the recorder, subscribes to its
 * captured images, installs it as the control, and gives the element a delegate that starts
 * recording with the element's camera settings. The recorder raises images, and the renderer
 * passes them back to the element through NewImage.
 */
using QCPRClassroom.Camera;
using QCPRClassroom.Droid.Camera;
using Android.Runtime;
using Xamarin.Forms.Platform.Android;
using Android.Content;
using Android.Graphics;

[assembly: Xamarin.Forms.ExportRenderer(typeof(CameraView), typeof(CameraViewRenderer))]
namespace QCPRClassroom.Droid.Camera
{
    public class CameraViewRenderer : ViewRenderer<CameraView, CamRecorder>
    {
        private CameraView _formsControl; // Formsコントロールの参照を保持しておく
        private CamRecorder _nativeControl; // Android側のコントロールの参照を保持しておく

        public CameraViewRenderer(Android.Content.Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<CameraView> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null)
            {
                // 前回登録したイベントの解除
                e.OldElement.ImageAquired -= ImageAquiredFromNativeControl;
            }

            if (e.NewElement != null)
            {
                // Only an element that arrives while Control is still null creates the recorder
                // and receives the recording delegate.
                if (Control == null)
                {
                    // ネイティブコントロールにイベント登録
                    _nativeControl = new CamRecorder(Context);
                    _nativeControl.ImageAquired += ImageAquiredFromNativeControl;

                    // Controlプロパティにネイティブコントロールを保持させる
                    SetNativeControl(_nativeControl);

                    e.NewElement.StartRecordingRequested = () =>
                    {
                        // CamRecoraderのStartRecordingメソッドを呼び出す
                        Control.StartRecording(e.NewElement.CameraSettings);
                    };
                    _formsControl = e.NewElement;
                }
            }
        }

        // カメラから取得したImageを引き取る処理
        private void ImageAquiredFromNativeControl(object sender, byte[] image)
        {
            // If no element has been stored yet, incoming images are dropped.
            _formsControl?.NewImage(image);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

    }
}
