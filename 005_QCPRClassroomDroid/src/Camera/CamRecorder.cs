/*
 * Hosts an Android camera2 preview inside a view and passes every other preview frame's first
 * image plane to ImageAquired subscribers. It also records MPEG-4 video to a file. Work starts
 * when the texture view's surface becomes available: a background handler thread starts, a camera
 * facing the selected way is opened under a semaphore, and the device-opened callback builds a
 * preview session that feeds both the screen and a YUV image reader. StartRecording swaps that
 * session for one that feeds the screen and a MediaRecorder, and StopRecording stops the recorder
 * and rebuilds the preview session. CloseCamera clears the shared device, session, reader and
 * recorder fields.
 */
using Android.Content;
using Android.Graphics;
using Android.Hardware.Camera2;
using Android.Hardware.Camera2.Params;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Zalrevel.PCL.Common.Helpers;
using Java.IO;
using Java.Lang;
using Java.Util;
using Java.Util.Concurrent;
using QCPRClassroom.Camera;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Console = System.Console;
using Log = Zalrevel.PCL.Common.Helpers.Log;
using Size = Android.Util.Size;

namespace QCPRClassroom.Droid.Camera
{
    public class CamRecorder : FrameLayout, TextureView.ISurfaceTextureListener,  ImageReader.IOnImageAvailableListener
    {
        private Context _context;

        private AutoFitTextureView _videoRecordTextureView;
        private Size _videoSize;

        /// <summary>
        /// Sensor rotation in degrees, read from the camera characteristics in OpenCamera and used
        /// for the recording orientation hint.
        /// </summary>
        private int _sensorOrientation;
        private Size _previewSize;
        /// <summary>
        /// Lens direction used when choosing a camera. It starts at front and is flipped by
        /// SwitchCamera.
        /// </summary>
        private LensFacing _currentLensFacing = LensFacing.Front;

        /// <summary>
        /// Single permit taken at the start of OpenCamera and returned by whichever device callback
        /// fires. CloseCamera and CloseCameraVideo block on it, so they wait for an open that is
        /// still in flight.
        /// </summary>
        private Semaphore _cameraOpenCloseLock = new Semaphore(1);
        /// <summary>
        /// Static table from display rotation to degrees, filled in the constructor and read in
        /// SetUpMediaRecorder.
        /// </summary>
        private static readonly SparseIntArray ORIENTATIONS = new SparseIntArray();

        /// <summary>
        /// Looper thread whose handler runs image-reader frames and capture-session callbacks. It
        /// is null while stopped.
        /// </summary>
        private HandlerThread _backgroundThread;
        private Handler _backgroundHandler;

        private CameraDevice _cameraDevice;
        /// <summary>
        /// Builder for the current repeating request. StartPreview rebuilds it with the preview
        /// template and StartRecording with the record template.
        /// </summary>
        private CaptureRequest.Builder _previewRequestBuilder;
        private CameraCaptureSession _captureSession;

        private MediaRecorder _mediaRecorder;

        /// <summary>
        /// Receives the copied bytes of each delivered frame. Subscribers are called on the
        /// background camera thread, not the UI thread.
        /// </summary>
        public EventHandler<byte[]> ImageAquired = (e, dd) => { };

        /// <summary>
        /// Reader for 640x480 YUV frames. StartPreview recreates it each time and CloseCamera
        /// closes it.
        /// </summary>
        private ImageReader _imageReader;

        /// <summary>
        /// Inflates the preview layout into this frame and registers for surface events. Nothing
        /// opens the camera until the texture becomes available. Without an inflater the
        /// constructor returns before any of this, so the texture view and listener stay unset.
        /// </summary>
        public CamRecorder(Context context) : base(context)
        {
            _context = context;

            var inflater = LayoutInflater.FromContext(context);
            if (inflater == null)
                return;

            var view = inflater.Inflate(Resource.Layout.CameraPreview, this);

            _videoRecordTextureView = view.FindViewById<AutoFitTextureView>(Resource.Id.video_record_texture_view);
            _videoRecordTextureView.SurfaceTextureListener = this;

            // Maps display rotation to the orientation hint for a back lens with a 90-degree
            // sensor, e.g. Rotation90 gives 0 and Rotation0 gives 90.
            ORIENTATIONS.Append((int)SurfaceOrientation.Rotation0, 90);
            ORIENTATIONS.Append((int)SurfaceOrientation.Rotation90, 0);
            ORIENTATIONS.Append((int)SurfaceOrientation.Rotation180, 270);
            ORIENTATIONS.Append((int)SurfaceOrientation.Rotation270, 180);
        }

        /// <summary>
        /// The background thread must exist before OpenCamera, because the preview session and
        /// image reader that opening triggers post their callbacks to _backgroundHandler.
        /// </summary>
        public void OnSurfaceTextureAvailable(Android.Graphics.SurfaceTexture surface, int width, int height)
        {
            StartBackgroundThread();
            OpenCamera(width, height);
        }

        /// <summary>
        /// Tears down in this order: session, device, reader and recorder, then the thread.
        /// Returning true tells the TextureView it may release the SurfaceTexture itself.
        /// </summary>
        public bool OnSurfaceTextureDestroyed(Android.Graphics.SurfaceTexture surface)
        {
            CloseCamera();
            CloseCameraVideo();
            StopBackgroundThread();

            return true;
        }

        public void OnSurfaceTextureSizeChanged(Android.Graphics.SurfaceTexture surface, int width, int height)
        {
            // Recomputes the rotation and scale matrix for the new view size.
            ConfigureTransform(width, height);
        }

        public void OnSurfaceTextureUpdated(Android.Graphics.SurfaceTexture surface)
        {
        }


        /// <summary>
        /// Needs an opened device and an available texture, and otherwise does nothing.
        /// Configuration completes asynchronously, so _captureSession holds the new session only
        /// after OnConfiguredAction has run on the background thread.
        /// </summary>
        public void StartPreview()
        {
            if (_cameraDevice == null || !_videoRecordTextureView.IsAvailable)
            {
                return;
            }

            try
            {
                // The old session is closed before a new one is created on the same device. The
                // old reader is closed so its surface is not left open.
                ClosePreviewSession();
                _imageReader?.Close();
                // maxImages of 2 means at most two frames can be held at once, which is why
                // OnImageAvailable closes every image it acquires.
                _imageReader = ImageReader.NewInstance(640, 480, ImageFormatType.Yuv420888, 2);
                _imageReader.SetOnImageAvailableListener(this, _backgroundHandler);

                var surfaceTexture = _videoRecordTextureView.SurfaceTexture;
                // The texture buffer matches the chosen video size, so preview and recording use
                // the same resolution.
                surfaceTexture.SetDefaultBufferSize(_previewSize.Width, _previewSize.Height);
                _previewRequestBuilder = _cameraDevice.CreateCaptureRequest(CameraTemplate.Preview);

                var previewSurface = new Surface(surfaceTexture);
                var surfaces = new List<Surface>
                {
                    previewSurface,
                    _imageReader.Surface
                };
                // Both outputs are targets of the repeating request, so each captured frame goes
                // to the screen and to the reader.
                _previewRequestBuilder.AddTarget(previewSurface);
                _previewRequestBuilder.AddTarget(_imageReader.Surface);

                _cameraDevice.CreateCaptureSession(surfaces, new CameraCaptureSessionStateCallback
                {
                    OnConfiguredAction = session =>
                    {
                        _captureSession = session;
                        UpdatePreview();
                    },
                    OnConfigureFailedAction = session =>
                    {
                        
                    }
                }, _backgroundHandler);
            }
            catch (CameraAccessException e)
            {
                e.PrintStackTrace();
            }
            catch (IOException e)
            {
                e.PrintStackTrace();
            }
        }

        /// <summary>
        /// Starts the repeating request on _captureSession with auto control mode. Callers invoke
        /// it only from session-configured callbacks, where that field has just been set.
        /// </summary>
        public void UpdatePreview()
        {
            if (_cameraDevice == null)
            {
                return;
            }

            try
            {
                SetUpCaptureRequestBuilder(_previewRequestBuilder);
                var thread = new HandlerThread("CameraPreview");
                thread.Start();
                thread.QuitSafely();
                _captureSession.SetRepeatingRequest(_previewRequestBuilder.Build(), null, _backgroundHandler);
            }
            catch (CameraAccessException e)
            {
                e.PrintStackTrace();
            }
        }

        /// <summary>
        /// Overload that uses the texture view's current size and does nothing until the texture is
        /// available.
        /// </summary>
        public void OpenCamera()
        {
            if (_videoRecordTextureView.IsAvailable)
            {
                OpenCamera(_videoRecordTextureView.Width, _videoRecordTextureView.Height);
            }
        }

        /// <summary>
        /// Picks the camera, reads its sensor orientation and output sizes, creates a recorder and
        /// asks the system to open the device asynchronously. Waiting longer than 2.5 seconds for
        /// the lock throws a RuntimeException. Once taken, the lock is released by a device
        /// callback or by the CameraAccessException handler.
        /// </summary>
        public void OpenCamera(int width, int height)
        {
            var manager = (CameraManager)_context.GetSystemService(Context.CameraService);
            try
            {
                if (!_cameraOpenCloseLock.TryAcquire(2500, TimeUnit.Milliseconds))
                {
                    throw new RuntimeException("Time out waiting to lock camera opening.");
                }

                // The first camera whose lens faces the selected way is used; if there is none,
                // the first camera in the list is used.
                string cameraId = null;
                foreach (var id in manager.GetCameraIdList())
                {
                    if ((int)manager.GetCameraCharacteristics(id).Get(CameraCharacteristics.LensFacing) == (int)_currentLensFacing)
                    {
                        cameraId = id;
                        break;
                    }
                }
                cameraId = cameraId ?? manager.GetCameraIdList()[0];

                var characteristics = manager.GetCameraCharacteristics(cameraId);

                StreamConfigurationMap map = (StreamConfigurationMap)characteristics.Get(CameraCharacteristics.ScalerStreamConfigurationMap);
                _sensorOrientation = (int)characteristics.Get(CameraCharacteristics.SensorOrientation);


                // Sizes come from those the camera supports for MediaRecorder output. The preview
                // reuses the same size so the view matches the recording.
                _videoSize = ChooseVideoSize(map.GetOutputSizes(Java.Lang.Class.FromType(typeof(MediaRecorder))));
                _previewSize = _videoSize;

              

                _mediaRecorder = new MediaRecorder();

                // A null handler delivers the device callbacks on the calling thread's looper.
                manager.OpenCamera(cameraId, new CameraDeviceStateCallback
                {
                    OnOpenedAction = camera =>
                    {
                        // The lock is released first so a waiting CloseCamera can proceed. The
                        // preview is then built for the newly opened device.
                        _cameraOpenCloseLock.Release();
                        _cameraDevice = camera;
                        StartPreview();
                        ConfigureTransform(_videoRecordTextureView.Width, _videoRecordTextureView.Height);
                    },
                    OnDisconnectedAction = camera =>
                    {
                        // On disconnect or error the device is closed and cleared, so StartPreview
                        // and StartRecording return early until the camera is reopened.
                        _cameraOpenCloseLock.Release();
                        camera.Close();
                        _cameraDevice = null;
                    },
                    OnErrorAction = (camera, error) =>
                    {
                        _cameraOpenCloseLock.Release();
                        camera.Close();
                        _cameraDevice = null;
                    }
                }, null);

            }
            catch (CameraAccessException e)
            {
                _cameraOpenCloseLock.Release();
                e.PrintStackTrace();
            }
            catch (InterruptedException e)
            {
                throw new RuntimeException("Interrupted while trying to lock camera opening.", e);
            }
        }

        /// <summary>
        /// Returns true when the sensor's axes are a quarter turn from the display's. For example,
        /// display Rotation0 with sensor 90 gives true, and Rotation90 with sensor 90 gives false.
        /// Sensor values other than 0, 90, 180 and 270 give false.
        /// </summary>
        private bool IsDimensionSwapped(int mSensorOrientation)
        {
            var _windowManager = _context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();
            SurfaceOrientation displayRotation = _windowManager.DefaultDisplay.Rotation;
            var swappedDimensions = false;
            switch (displayRotation)
            {
                case SurfaceOrientation.Rotation0:
                case SurfaceOrientation.Rotation180:
                    if (mSensorOrientation == 90 || mSensorOrientation == 270)
                        swappedDimensions = true;

                    break;
                case SurfaceOrientation.Rotation90:
                case SurfaceOrientation.Rotation270:
                    if (mSensorOrientation == 0 || mSensorOrientation == 180)
                        swappedDimensions = true;

                    break;
            }
            return swappedDimensions;
        }


        /// <summary>
        /// Flips the lens direction, closes the current device and restarts the background thread
        /// before reopening. If the texture is not available, re-registering the listener leaves
        /// opening to OnSurfaceTextureAvailable, which then uses the new lens direction.
        /// </summary>
        public void SwitchCamera()
        {
            _currentLensFacing = _currentLensFacing == LensFacing.Back ? LensFacing.Front : LensFacing.Back;

            CloseCamera();
            StopBackgroundThread();
            StartBackgroundThread();

            if (_videoRecordTextureView.IsAvailable)
                OpenCamera(_videoRecordTextureView.Width, _videoRecordTextureView.Height);
            else
                _videoRecordTextureView.SurfaceTextureListener = this;
        }

        public void CloseCamera()
        {
            try
            {
                _cameraOpenCloseLock.Acquire();
                // The session is closed before its device, and the reader and recorder after it.
                // Every field is nulled so later calls see the closed state, and the finally block
                // returns the permit taken above.
                ClosePreviewSession();
                _cameraDevice?.Close();
                _cameraDevice = null;
                _imageReader?.Close();
                _imageReader = null;
                _mediaRecorder?.Release();
                _mediaRecorder = null;
            }
            catch (InterruptedException e)
            {
                throw new RuntimeException("Interrupted while trying to lock camera closing.", e);
            }
            finally
            {
                _cameraOpenCloseLock.Release();
            }
        }

        /// <summary>
        /// Like CloseCamera but leaves the session and reader alone. After CloseCamera has run,
        /// both device and recorder are already null, so it only takes and returns the lock.
        /// </summary>
        public void CloseCameraVideo()
        {
            try
            {
                _cameraOpenCloseLock.Acquire();
                if (_cameraDevice != null)
                {
                    _cameraDevice.Close();
                    _cameraDevice = null;
                }

                if (_mediaRecorder != null)
                {
                    _mediaRecorder.Release();
                    _mediaRecorder = null;
                }
            }
            catch (InterruptedException e)
            {
                throw new RuntimeException("Interrupted while trying to lock camera closing.");
            }
            finally
            {
                _cameraOpenCloseLock.Release();
            }
        }

        /// <summary>
        /// Maps the camera buffer onto the view. For Rotation90 and Rotation270, the buffer rect
        /// (width and height swapped) is centred on the view, fitted to it, scaled up to cover it
        /// and rotated. For Rotation180 only a half turn is applied. Rotation0 keeps the identity
        /// matrix.
        /// </summary>
        public void ConfigureTransform(int viewWidth, int viewHeight)
        {
            if (_videoRecordTextureView == null || _previewSize == null || _context == null)
            {
                return;
            }

            var _windowManager = _context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();
            int rotation = (int)_windowManager.DefaultDisplay.Rotation;
            Matrix matrix = new Matrix();
            RectF viewRect = new RectF(0, 0, viewWidth, viewHeight);
            RectF bufferRect = new RectF(0, 0, _previewSize.Height, _previewSize.Width);

            float centerX = viewRect.CenterX();
            float centerY = viewRect.CenterY();

            if (rotation == (int)SurfaceOrientation.Rotation90 || rotation == (int)SurfaceOrientation.Rotation270)
            {
                bufferRect.Offset(centerX - bufferRect.CenterX(), centerY - bufferRect.CenterY());
                matrix.SetRectToRect(viewRect, bufferRect, Matrix.ScaleToFit.Fill);
                // The scale covers the view on both axes. A 1280x720 view over a 640x480 preview
                // gives max(720/480, 1280/640) = max(1.5, 2) = 2.
                float scale = Java.Lang.Math.Max((float)viewHeight / _previewSize.Height, (float)viewWidth / _previewSize.Width);
                matrix.PostScale(scale, scale, centerX, centerY);
                // Rotation90 (value 1) gives 90*(1-2) = -90 degrees, and Rotation270 (value 3)
                // gives 90 degrees.
                matrix.PostRotate(90 * (rotation - 2), centerX, centerY);
            }
            else if (rotation == (int)SurfaceOrientation.Rotation180)
            {
                matrix.PostRotate(180, centerX, centerY);
            }

            _videoRecordTextureView.SetTransform(matrix);
        }

        /// <summary>
        /// Replaces the preview session with a record session whose request targets the screen and
        /// the recorder's input surface. The image reader is not a target, so ImageAquired gets no
        /// frames while recording. Does nothing without an opened device and an available texture.
        /// </summary>
        public void StartRecording(CameraSettings cameraSettings)
        {
            if (_cameraDevice == null || !_videoRecordTextureView.IsAvailable)
            {
                return;
            }

            try
            {
                ClosePreviewSession();
                // The recorder must be prepared before its Surface is read, because MediaRecorder
                // exposes the input surface only after Prepare.
                SetUpMediaRecorder(cameraSettings);
                var surfaceTexture = _videoRecordTextureView.SurfaceTexture;
                surfaceTexture.SetDefaultBufferSize(_previewSize.Width, _previewSize.Height);
                var previewSurface = new Surface(surfaceTexture);
                var recorderSurface = _mediaRecorder.Surface;
                var surfaces = new List<Surface>
                {
                    previewSurface,
                    recorderSurface,
                };
                _previewRequestBuilder = _cameraDevice.CreateCaptureRequest(CameraTemplate.Record);
                _previewRequestBuilder.AddTarget(previewSurface);
                _previewRequestBuilder.AddTarget(recorderSurface);

                _cameraDevice.CreateCaptureSession(surfaces, new CameraCaptureSessionStateCallback
                {
                    OnConfiguredAction = session =>
                    {
                        _captureSession = session;
                        UpdatePreview();
                        // The recorder starts only after the repeating request has been submitted,
                        // and it is posted to the main thread.
                        MainThread.BeginInvokeOnMainThread(() => 
                        {
                            _mediaRecorder?.Start();
                        });
                    },
                    OnConfigureFailedAction = session =>
                    {
                    }
                }, _backgroundHandler);
            }
            catch (CameraAccessException e)
            {
                e.PrintStackTrace();
            }
            catch (IOException e)
            {
                e.PrintStackTrace();
            }
        }

        /// <summary>
        /// The session is closed first so the camera stops writing into the recorder surface before
        /// Stop. Reset returns the recorder to its idle state, and the next StartRecording builds a
        /// new recorder anyway. StartPreview then restores the preview and frame delivery.
        /// </summary>
        public void StopRecording()
        {
            ClosePreviewSession();
            _mediaRecorder?.Stop();
            _mediaRecorder?.Reset();
            StartPreview();
        }

        /// <summary>
        /// Keeps sizes whose height equals width*h/w in integer math and that are at least width by
        /// height, then returns the smallest of these by area. If none qualify it logs and returns
        /// the first choice. For example, an aspect of 4x3 accepts 640x480 because 640*3/4 = 480.
        /// </summary>
        private static Size ChooseOptimalSize(Size[] choices, int width, int height, Size aspectRatio)
        {
            var bigEnough = new List<Size>();
            int w = aspectRatio.Width;
            int h = aspectRatio.Height;
            for (int i = 0; i < choices.Length; i++)
            {
                Size option = choices[i];
                if ((option.Height == option.Width * h / w) && option.Width >= width && option.Height >= height)
                {
                    bigEnough.Add(option);
                }
            }

            if (bigEnough.Count > 0)
            {
                return (Size)Collections.Min(bigEnough, new CompareSizesByArea());
            }

            Log.Info("Couldn't find any suitable preview size", null, nameof(ChooseOptimalSize));
            return choices[0];
        }

        /// <summary>
        /// Sets up the recorder in the order MediaRecorder requires: source, output format, then
        /// file, frame rate, size, bit rate and encoder, with Prepare last. Frame rate and bit rate
        /// come from the 480p camcorder profile, while the size is _videoSize.
        /// </summary>
        private void SetUpMediaRecorder(CameraSettings cameraSettings)
        {
            if (_context == null)
                return;
            _mediaRecorder?.Release();
            _mediaRecorder = new MediaRecorder();
            _mediaRecorder.SetVideoSource(VideoSource.Surface);
            _mediaRecorder.SetOutputFormat(OutputFormat.Mpeg4);
            // Output goes to the app-specific external files directory. A null file name becomes
            // an empty name.
            var file = new File(_context.GetExternalFilesDir(null), cameraSettings.VideoFileName ?? "");
            _mediaRecorder.SetOutputFile(file.AbsolutePath);
            var profile = CamcorderProfile.Get(CamcorderQuality.Q480p);
            _mediaRecorder.SetVideoFrameRate(profile.VideoFrameRate);
            _mediaRecorder.SetVideoSize(_videoSize.Width, _videoSize.Height);
            _mediaRecorder.SetVideoEncodingBitRate(profile.VideoBitRate);
            _mediaRecorder.SetVideoEncoder(VideoEncoder.H264);

            var _windowManager = _context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();
            var displayRotation = _windowManager.DefaultDisplay.Rotation;
            // A front lens turns with the display and a back lens against it.
            var rotation = _currentLensFacing == LensFacing.Front
                ? (_sensorOrientation + 450 - ORIENTATIONS.Get((int)displayRotation)) % 360
                : (ORIENTATIONS.Get((int)displayRotation) + _sensorOrientation + 270) % 360;

            // Worked values: a front lens with sensor 270 at Rotation0 gives (270 + 450 - 90) %
            // 360 = 270. A back lens with sensor 90 at Rotation0 gives (90 + 90 + 270) % 360 = 90.
            _mediaRecorder.SetOrientationHint(rotation);
            _mediaRecorder.Prepare();
        }

        private void ClosePreviewSession()
        {
            _captureSession?.Close();
            _captureSession = null;
        }

        private void SetUpCaptureRequestBuilder(CaptureRequest.Builder builder)
        {
            // Turns on automatic 3A control for requests built from this builder.
            builder.Set(CaptureRequest.ControlMode, new Integer((int)ControlMode.Auto));
        }

        /// <summary>
        /// Returns the first 640x480 size offered. Otherwise it logs and falls back to the last
        /// size in the list, and an empty list throws an index error.
        /// </summary>
        private Size ChooseVideoSize(Size[] choices)
        {
            foreach (var size in choices)
            {
                if (size.Width == 640 && size.Height == 480) 
                    return size;
            }
            Log.Info("Couldn't find any suitable video size", null, nameof(ChooseVideoSize));
            return choices[choices.Length - 1];
        }

        /// <summary>
        /// A second call while the thread is running keeps the existing thread and handler.
        /// </summary>
        private void StartBackgroundThread()
        {
            if (_backgroundThread != null)
                return;
            _backgroundThread = new HandlerThread("CameraBackground");
            _backgroundThread.Start();
            _backgroundHandler = new Handler(_backgroundThread.Looper);
        }

        /// <summary>
        /// QuitSafely lets messages already queued run before the looper ends, and Join waits for
        /// that. The fields are cleared only when the join completes, so an interrupted join leaves
        /// them set.
        /// </summary>
        private void StopBackgroundThread()
        {
            if (_backgroundThread == null)
                return;
            _backgroundThread.QuitSafely();
            try
            {
                _backgroundThread.Join();
                _backgroundThread = null;
                _backgroundHandler = null;
            }
            catch (InterruptedException e)
            {
                e.PrintStackTrace();
            }
        }

        /// <summary>
        /// Counts callbacks so that every second frame is dropped: the call that sees 0 is
        /// delivered, 1 is drained, 2 is delivered, and so on.
        /// </summary>
        private int _imageCounter;
        public void OnImageAvailable(ImageReader reader)
        {
            try
            {
                // Skipped frames must still be acquired and closed. Otherwise the reader's two
                // image slots fill and the camera stops delivering to it.
                if ((_imageCounter++ % 2) != 0)
                {
                    if (reader != null)
                    {
                        var tmpImage = reader.AcquireLatestImage();
                        tmpImage?.Close();
                    }
                    
                    return;
                }
                // Only the delivering path can land on int.MaxValue (an even count plus one), so
                // resetting here keeps the counter from overflowing.
                if (_imageCounter == int.MaxValue)
                    _imageCounter = 0;

                var img = reader.AcquireLatestImage();
                if (img == null)
                {
                    return;
                }

                // Copies only the first plane, which in YUV_420_888 is the full-resolution
                // luminance channel. At 640x480 with no row padding that is 307,200 bytes. The
                // image is closed right after the copy to free its slot.
                var buffer = img.GetPlanes()[0].Buffer;
                var bytes = new byte[buffer.Capacity()];

                buffer.Get(bytes);
                img.Close();

                ImageAquired?.Invoke(this, bytes);
            }
            catch (System.Exception ex)
            {
                // Any exception is logged and swallowed so the reader keeps calling back.
                Log.Error("Failed getting image", ex, "IR01");
            }
        }
        
        /// <summary>
        /// Adapts the abstract session callback to settable delegates. Both delegates must be
        /// assigned, because each override calls its delegate without a null check.
        /// </summary>
        class CameraCaptureSessionStateCallback : CameraCaptureSession.StateCallback
        {
            public Action<CameraCaptureSession> OnConfiguredAction { get; set; }
            public Action<CameraCaptureSession> OnConfigureFailedAction { get; set; }

            public override void OnConfigured(CameraCaptureSession session)
            {
                OnConfiguredAction(session);
            }

            public override void OnConfigureFailed(CameraCaptureSession session)
            {
                OnConfigureFailedAction(session);
            }
        }

        /// <summary>
        /// Same delegate adapter for the device opened, disconnected and error callbacks.
        /// </summary>
        class CameraDeviceStateCallback : CameraDevice.StateCallback
        {
            public Action<CameraDevice> OnOpenedAction { get; set; }
            public Action<CameraDevice> OnDisconnectedAction { get; set; }
            public Action<CameraDevice, CameraError> OnErrorAction { get; set; }

            public override void OnOpened(CameraDevice camera)
            {
                OnOpenedAction(camera);
            }

            public override void OnDisconnected(CameraDevice camera)
            {
                OnDisconnectedAction(camera);
            }

            public override void OnError(CameraDevice camera, CameraError error)
            {
                OnErrorAction(camera, error);
            }
        }
    }

    /// <summary>
    /// Orders sizes by pixel count for Collections.Min. Widening to long keeps width*height from
    /// overflowing int before the subtraction, and Signum reduces the difference to -1, 0 or 1.
    /// </summary>
    public class CompareSizesByArea : Java.Lang.Object, IComparator
    {
        public int Compare(Java.Lang.Object lhs, Java.Lang.Object rhs)
        {
            var first = (Size)lhs;
            var second = (Size)rhs;

            return Long.Signum((long)first.Width * first.Height - (long)second.Width * second.Height);
        }
    }
}
