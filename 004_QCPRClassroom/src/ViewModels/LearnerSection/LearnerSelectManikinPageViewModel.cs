/*
 * Runs a page where a learner picks a nearby manikin found by a Bluetooth LE scan. OnNavigatedTo
 * and OnResume call Init, which binds the learner-service and adapter events, reads the adapter
 * state, starts a two-second timer and scans when Bluetooth (and on Android, location) is usable.
 * Discovery callbacks keep operational manikins in a concurrent dictionary keyed by device ID. On
 * each tick the timer sorts them by signal strength and, on the main thread, moves the strongest
 * to the top of the bound collection and drops stale entries. Stop reverses this setup and runs
 * before each command navigates away, on sleep and when the class ends.
 */
using Prism.AppModel;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using QCPRClassroom.Enums;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Models;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Zalrevel.PCL.Bluetooth.BLE;
using Zalrevel.PCL.Common.Helpers;
using QCPRClassroom.Helpers;
using QCPRClassroom.Language;
using Xamarin.Essentials;
using QCPRClassroom.Args;
using Xamarin.Forms;
using System.Windows.Input;
using Command = Xamarin.Forms.Command;
using Device = Xamarin.Forms.Device;
using QCPRClassroom.Constants;
using QCPRClassroom.Settings;

namespace QCPRClassroom.ViewModels.LearnerSection
{
    public class LearnerSelectManikinPageViewModel : ViewModelBase
    {
        #region Fields
        /// <summary>
        /// Age limit for a manikin's LastSeen. With the 2 s timer, a manikin last seen at t=0 is
        /// dropped on the first tick after 5 s, so somewhere between 5 and 7 s.
        /// </summary>
        private const int InactiveForMilliSeconds = 5000;

        private readonly IAdapter _adapter;
        /// <summary>
        /// Written from the discovery callback and read from the timer thread, which is why it is
        /// concurrent. Keying by device ID means repeated advertisements from one manikin update a
        /// single ManikinModel instead of adding duplicates.
        /// </summary>
        private ConcurrentDictionary<Guid, ManikinModel> _discoveredDevices;
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so UpdateTimerElapsed posts
        /// every change to the bound collection to the main thread.
        /// </summary>
        private readonly Timer _updateTimer;
        /// <summary>
        /// True between StartScanning and StopScanning. ToggleBluetooth, Init and Stop check it so
        /// the discovery handler is attached once and a scan is only stopped while running.
        /// </summary>
        private bool _scanningStarted;
        private bool _hasItems;
        /// <summary>
        /// Set by OnSleep and cleared only after OnResume's Init. While it is set, ToggleBluetooth
        /// will not start a scan on a state change.
        /// </summary>
        private bool _suspended;
        private bool _isReselctingManikin;
        private bool _isSwitchingFromDigitalToManikin;

        #endregion


        #region Constructors
        public LearnerSelectManikinPageViewModel(
            ILearnerService learnerService,
            INavigationService navigationService,
            IPageDialogService dialogService,
            IAnalyticsService analyticsService,
            IPermissionService permissionService
            )
            : base(navigationService, dialogService, analyticsService)
        {
            try
            {
                // The adapter comes from a platform implementation registered with
                // DependencyService.
                _adapter = DependencyService.Get<IAdapterLocator>().Current();
                _learnerService = learnerService;

                // Needs camera permission. When granted, scanning and events are torn down before
                // going to the digital page with the onboarding-hints flag. When refused, the app
                // settings screen opens so the user can grant it.
                GoToTcprLinkCommand = new Command(async () => {
                    var CameraPermission =  await permissionService.CheckAndAskForCameraPermission();
                    if (CameraPermission)
                    {
                        Stop();
                        var parameters = new NavigationParameters
                        {
                        {
                            NavigationParametersConstants.ShowDigitalOnboardingHints,
                            true
                        }
                        };

                        await NavigationService.NavigateAsync(NavigationConstants.DigitalLearnerPage, parameters);
                    }
                    else
                    {
                        AppInfo.ShowSettingsUI();
                    }
                });

                // Overwrites the shared ScoreThreshold setting each time this view model is
                // constructed.
                Settings.Settings.ScoreThreshold = 95;
                UpdatedManikins = new ObservableCollection<ManikinModel>();
                // Keeps HasItems in step with every add, remove and clear of the list.
                UpdatedManikins.CollectionChanged += OnCollectionChanged;
                // Xamarin.Forms routes its binding accesses to UpdatedManikins through
                // ObservableCollectionCallback, which runs them under a lock on the collection.
                BindingBase.EnableCollectionSynchronization(UpdatedManikins, null, ObservableCollectionCallback);
                _discoveredDevices = new ConcurrentDictionary<Guid, ManikinModel>();
                // The Elapsed handler is attached only in StartTimer, so the timer does nothing
                // until Init runs.
                _updateTimer = new Timer
                {
                    Interval = TimeSpan.FromSeconds(2).TotalMilliseconds,
                };
            }
            catch (Exception ex)
            {
                // Construction errors are logged with code LSM001 and not rethrown.
                Log.Error("Learner select manikin page view model constructor.", ex, "LSM001");
            }
        }
        #endregion

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Recomputed from Count rather than toggled, so a Reset raised by Clear gives the same
            // result as single adds and removes.
            HasItems = UpdatedManikins.Count > 0;
        }

        public bool HasItems
        {
            get => _hasItems;
            set => SetProperty(ref _hasItems, value);
        }

        /// <summary>
        /// Null accessMethod is ignored. Reads and writes are handled alike, and the lock is held
        /// for the whole access.
        /// </summary>
        public void ObservableCollectionCallback(IEnumerable collection, object context, Action accessMethod, bool writeAccess)
        {

            lock (collection)
            {
                if (accessMethod == null)
                {
                    return;
                }
                accessMethod();
            }
        }

        #region Public properties

        public ObservableCollection<ManikinModel> UpdatedManikins { get; set; }


        public ILearnerService _learnerService { get; }

        public ICommand GoToTcprLinkCommand { get; }


        #endregion

        #region Private methods

        /// <summary>
        /// Subscribes before starting the scan so early advertisements are caught. Both stores are
        /// emptied so manikins from an earlier scan do not reappear.
        /// </summary>
        public void StartScanning()
        {
            _scanningStarted = true;
            _adapter.DeviceDiscovered += _adapter_DeviceDiscoveredAsync;
            _discoveredDevices.Clear();
            UpdatedManikins.Clear();
            _adapter.StartScanningForDevices();
            Log.Debug($"scanning started", nameof(StartScanning));
        }

        /// <summary>
        /// Detaching the handler stops further discoveries from reaching the dictionary. The lists
        /// are not cleared here; callers call Clear when needed.
        /// </summary>
        public void StopScanning()
        {
            _scanningStarted = false;
            _adapter.DeviceDiscovered -= _adapter_DeviceDiscoveredAsync;
            _adapter.StopScanningForDevices();
        }

        /// <summary>
        /// Calling StopTimer first removes any existing Elapsed subscription. Repeated Init calls,
        /// as in navigation followed by resume, therefore never attach UpdateTimerElapsed twice.
        /// </summary>
        private void StartTimer()
        {
            StopTimer();
            _updateTimer.Elapsed += UpdateTimerElapsed;
            _updateTimer.Start();
        }

        private void StopTimer()
        {
            _updateTimer.Elapsed -= UpdateTimerElapsed;
            _updateTimer.Stop();
        }

        /// <summary>
        /// Takes a snapshot sorted by Rssi, strongest first: readings of -70, -40 and -55 give the
        /// order -40, -55, -70. No work is posted while the dictionary is empty.
        /// </summary>
        private void UpdateTimerElapsed(object sender, ElapsedEventArgs e)
        {
            var manikins = _discoveredDevices.Values
                .OrderByDescending(maninikin => maninikin.Rssi)
                .ToList();

            if (manikins.Count > 0)
            {
                // Reordering runs before pruning, and both touch the bound collection, so they run
                // together on the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    UpdateManikin(manikins);
                    RemoveInactiveManikin(manikins);
                });
            }
        }

        /// <summary>
        /// Loops over the snapshot list, so removing from the dictionary during the loop is fine.
        /// For example, a LastSeen 6000 ms ago exceeds 5000 and is removed from both stores, while
        /// exactly 5000 ms is kept.
        /// </summary>
        private void RemoveInactiveManikin(List<ManikinModel> manikins)
        {
            foreach (var manikinModel in manikins)
            {
                if (DateTime.UtcNow.Subtract(manikinModel.LastSeen).TotalMilliseconds > InactiveForMilliSeconds)
                {
                    _discoveredDevices.TryRemove(manikinModel.Id, out _);
                    UpdatedManikins.Remove(manikinModel);
                }
            }
        }

        /// <summary>
        /// Only the strongest manikin moves; the rest keep their discovery order. For example, with
        /// [A,B,C] and C nearest at index 2, C is removed and reinserted, giving [C,A,B]; C is
        /// flagged nearest and A and B are unflagged. At index 0 only the first item's flag is set,
        /// and at -1 nothing changes.
        /// </summary>
        private void UpdateManikin(List<ManikinModel> manikins)
        {
            try
            {
                // The caller posts this only when the snapshot is non-empty, so First has an
                // element.
                var nearestManikin = manikins.First();

                // AddUpdateRssi stores the same instance in the dictionary and the collection.
                // Returns -1 while that add is still queued on the main thread.
                var currentIndex = UpdatedManikins.IndexOf(nearestManikin);

                Console.WriteLine($"Nearest Manikin: {nearestManikin.Name} index: {currentIndex}");

                if (currentIndex > 0)
                {
                    UpdatedManikins.Remove(nearestManikin);
                    UpdatedManikins.Insert(0, nearestManikin);
                    UpdatedManikins.First().IsNearestManikin = true;

                    for (int i = 1; i < UpdatedManikins.Count; i++)
                    {
                        UpdatedManikins.ElementAt(i).IsNearestManikin = false;
                    }
                }
                else if (currentIndex == 0)
                {
                    UpdatedManikins.First().IsNearestManikin = true;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Update Manikin", ex, "LSM004");
            }
        }

        /// <summary>
        /// Runs for each advertisement while scanning. Only devices that pass one of the two
        /// manufacturer-data checks are tracked.
        /// </summary>
        private void _adapter_DeviceDiscoveredAsync(object sender, DeviceDiscoveredEventArgs e)
        {
            var device = e.Device;

            if (IsLittleAnne(device) || IsLittleBaby(device))
            {
                AddUpdateRssi(device);
            }
        }

        /// <summary>
        /// A known ID only passes its new Rssi to the existing model. A new device goes into the
        /// dictionary at once, while its collection add is queued, so for a moment it can be in the
        /// dictionary but not in UpdatedManikins.
        /// </summary>
        private void AddUpdateRssi(IDevice device)
        {
            if (_discoveredDevices.TryGetValue(device.ID, out var existingDevice))
            {
                existingDevice.UpdateRssi(device.Rssi);
                return;
            }

            var manikinModel = new ManikinModel(device);
            _discoveredDevices.TryAdd(device.ID, manikinModel);
            manikinModel.IsNearestManikin = false;
            // This can run on the Bluetooth callback thread, so the add is posted to the main
            // thread, where the timer also reorders and prunes the bound collection.
            Device.BeginInvokeOnMainThread(() => UpdatedManikins.Add(manikinModel));
        }


        /// <summary>
        /// Runs on the caller's thread, unlike the queued adds in AddUpdateRssi.
        /// </summary>
        private void Clear()
        {
            _discoveredDevices.Clear();
            UpdatedManikins.Clear();
        }

        /// <summary>
        /// Null ManufacturerData short-circuits to false. A manikin must also report IsOperational
        /// to be listed.
        /// </summary>
        private bool IsLittleAnne(IDevice device)
        {
            //Check if device is operational
            if (device.ManufacturerData != null &&
                device.ManufacturerData.IsLittleManikin &&
                device.ManufacturerData.IsOperational)
            {
                return true;
            }
            return false;
        }
        private bool IsLittleBaby(IDevice device)
        {
            //Check if device is operational
            if (device.ManufacturerData != null &&
                device.ManufacturerData.IsLittleBaby &&
                device.ManufacturerData.IsOperational)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Changes of the adapter's power state flow through the AdapterState setter into
        /// ToggleBluetooth.
        /// </summary>
        private void _adapter_StateChanged(object sender, AdapterState e)
        {
            AdapterState = e;

            Log.Debug($"{AdapterState}", nameof(_adapter_StateChanged));
        }

        /// <summary>
        /// Stop comes first, then the flag keeps ToggleBluetooth from restarting a scan until
        /// OnResume has run Init.
        /// </summary>
        public override void OnSleep()
        {
            Stop();

            _suspended = true;

            base.OnSleep();
        }

        /// <summary>
        /// Init(true) skips the enable-Bluetooth prompt and rebinds events, restarts the timer and
        /// scans again after OnSleep's Stop.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            Init(true);

            _suspended = false;
        }

        /// <summary>
        /// The navigation task is not awaited, so the handler returns before going back.
        /// </summary>
        private void _learnerService_ClassEndedByInstructor(object sender, EventArgs e)
        {
            Stop();

            NavigationService.GoBackToRootAsync();
        }

        #endregion

        #region Commands

        /// <summary>
        /// Stop runs before either path. When reselecting, the chosen device goes back to the
        /// previous page; otherwise the app goes forward to LearnerManikinPage with it.
        /// </summary>
        public DelegateCommand<ManikinModel> SelectManikinCommand
        {
            get
            {
                return new DelegateCommand<ManikinModel>(async item =>
                {
                    try
                    {
                        Console.WriteLine($"Manikin Selected: {item.Name}");
                        var device = item.Device;
                        var navigationParams = new NavigationParameters
                        {
                            {
                                NavigationParametersConstants.ManikinSelectedPageParameters,
                                device
                            }
                        };

                        Stop();

                        if (IsReselectingManikin)
                        {
                            await NavigationService.GoBackAsync(navigationParams);
                        }
                        else
                        {
                            await NavigationService.NavigateAsync(NavigationConstants.LearnerManikinPage, navigationParams);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error("Select manikin", ex, "LSM006");
                    }
                });
            }
        }

        /// <summary>
        /// Acts only when the user confirms. LeaveClass is awaited before Disconnect, and both are
        /// awaited before returning to the root page.
        /// </summary>
        public DelegateCommand QuitCommand
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    try
                    {
                        var answer = await DialogService.DisplayAlertAsync("Are you sure you want to quit?", "You will leave the class you are participating in.", "Quit", "Cancel");
                        if (answer)
                        {
                            Stop();
                            await _learnerService.LeaveClass();
                            await _learnerService.Disconnect();
                            await NavigationService.GoBackToRootAsync();
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error("Quit from manikin selection page", ex, "LSM003");
                    }
                });
            }
        }

        /// <summary>
        /// Leaves without a confirmation after stopping scanning and the timer.
        /// </summary>
        public DelegateCommand CloseCommand
        {
            get
            {
                return new DelegateCommand(async () =>
                {
                    Stop();
                    await NavigationService.GoBackAsync();
                });
            }
        }

        /// <summary>
        /// Set on every OnNavigatedTo and read by SelectManikinCommand to choose between going back
        /// and going forward.
        /// </summary>
        public bool IsReselectingManikin
        {
            get => _isReselctingManikin;
            set => SetProperty(ref _isReselctingManikin, value);
        }

        public bool IsSwitchingFromDigitalToManikin
        {
            get => _isSwitchingFromDigitalToManikin;
            set => SetProperty(ref _isSwitchingFromDigitalToManikin, value);
        }
        #endregion

        #region ConnectivityState Changed
        private AdapterState _adapterState;

        /// <summary>
        /// ToggleBluetooth runs only when the value actually changes.
        /// </summary>
        private AdapterState AdapterState
        {
            get => _adapterState;
            set
            {
                if (SetProperty(ref _adapterState, value))
                {
                    ToggleBluetooth();
                }
            }
        }

        /// <summary>
        /// Refreshes the three bound indicators, then matches scanning to BluetoothEnabled. A scan
        /// starts when Bluetooth is usable, none is running and the app is not suspended. A running
        /// scan is stopped and cleared when Bluetooth becomes unusable. Any other combination
        /// changes nothing.
        /// </summary>
        private void ToggleBluetooth()
        {
            NotifyPropertyChanged(nameof(ConnectivityImage));
            NotifyPropertyChanged(nameof(ConnectivityText));
            NotifyPropertyChanged(nameof(ConnectivityImageWidth));

            if (this.BluetoothEnabled && !_scanningStarted && !_suspended)
            {
                this.StartScanning();
            }
            else if (!this.BluetoothEnabled && _scanningStarted)
            {
                this.StopScanning();
                this.Clear();
            }
        }
        #endregion

        #region Location
        private bool _locationEnabled;
        /// <summary>
        /// Set only through OnEnableServiceRequest; it affects BluetoothEnabled only on Android.
        /// </summary>
        private bool LocationEnabled
        {
            get => _locationEnabled;
            set
            {
                if (SetProperty(ref _locationEnabled, value))
                {
                    ToggleBluetooth();
                }
            }
        }
        #endregion

        #region CmdPnlModel Visibility

        /// <summary>
        /// On Android, scanning also needs location, so both must hold; other platforms check only
        /// the adapter power state.
        /// </summary>
        private bool BluetoothEnabled
        {
            get
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    return LocationEnabled && AdapterState == AdapterState.PoweredOn;
                }
                return AdapterState == AdapterState.PoweredOn;
            }
        }

        private LearnerConnectionStatus _connectionStatus;

        /// <summary>
        /// Android and iOS use different resource naming forms for the same images.
        /// </summary>
        public string ConnectivityImage
        {
            get
            {
                if (!this.BluetoothEnabled)
                {
                    return Device.RuntimePlatform == Device.Android ? "SelectManikin_EnableBluetooth" : "SelectManikin/EnableBluetooth.png";
                }

                return Device.RuntimePlatform == Device.Android ? "SelectManikin_Compressions" : "SelectManikin/Compressions.png";
            }
        }

        public string ConnectivityText
        {
            get
            {

                if (!this.BluetoothEnabled)
                {
                    return Device.RuntimePlatform == Device.iOS ? Localization.ActivateBluetoothIOS : Localization.ActivateBluetoothAndroid;
                }

                return Localization.CompressManikinToActivate;
            }
        }

        /// <summary>
        /// For example, horizontal with Bluetooth off gives 219, while vertical with Bluetooth on
        /// gives 92.
        /// </summary>
        public int ConnectivityImageWidth
        {
            get
            {
                if (DeviceOrientation == ItemsLayoutOrientation.Horizontal)
                {
                    return !this.BluetoothEnabled ? 219 : 122;
                }

                return !this.BluetoothEnabled ? 165 : 92;
            }
        }
        #endregion
        /// <summary>
        /// Of the three indicators, only the width depends on orientation, so only it is
        /// re-notified.
        /// </summary>
        public override void OnPageOrientationChange(ItemsLayoutOrientation orientation)
        {
            base.OnPageOrientationChange(orientation);

            this.NotifyPropertyChanged("ConnectivityImageWidth");
        }

        #region Bind and Unbind
        /// <summary>
        /// Each call adds one more subscription, so calls must alternate with UnbindServiceEvent,
        /// as Init and Stop do.
        /// </summary>
        private void BindServiceEvent()
        {
            _learnerService.ClassEndedByInstructor += _learnerService_ClassEndedByInstructor;
            _learnerService.ConnectionStateUpdated += _learnerService_ConnectionStateUpdated;

            _adapter.StateChanged += _adapter_StateChanged;
        }

        private void UnbindServiceEvent()
        {
            _learnerService.ClassEndedByInstructor -= _learnerService_ClassEndedByInstructor;
            _learnerService.ConnectionStateUpdated -= _learnerService_ConnectionStateUpdated;

            _adapter.StateChanged -= _adapter_StateChanged;
        }
        #endregion
        private void _learnerService_ConnectionStateUpdated(object sender, LearnerConnectionStatusArgs e)
        {
            this.ConnectionStatus = e.Status;
        }

        #region INavigationAware
        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Missing keys read as false, so a plain navigation leaves both modes off.
            var isReselectingManikin = parameters.GetValue<bool>("ReselectingManikin");
            IsReselectingManikin = isReselectingManikin;

            var isSwitchingFromDigitalToManikin = parameters.GetValue<bool>("SwitchingFromDigitalToManikin");
            IsSwitchingFromDigitalToManikin = isSwitchingFromDigitalToManikin;

            // The task is discarded; Init catches and logs its own exceptions.
            _ = this.Init();
        }

        /// <summary>
        /// Events are bound before reading the adapter state so later changes are not missed.
        /// Setting AdapterState may already start a scan through ToggleBluetooth, which the final
        /// _scanningStarted check accounts for.
        /// </summary>
        private async Task Init(bool resume = false)
        {
            try
            {
                this.BindServiceEvent();

                this.AdapterState = _adapter.State;


                if (Device.RuntimePlatform == Device.Android)
                {
                    DependencyService.Get<IBluetoothService>().Register();
                }
                if (!resume)
                {
                    // The prompt reports back through OnEnableServiceRequest, which can change
                    // LocationEnabled and so start scanning on Android.
                    await DependencyService.Get<IDeviceService>().EnableBluetoothWithDependentService(this.DialogService, this.OnEnableServiceRequest);
                }

                this.StartTimer();

                if (BluetoothEnabled && !_scanningStarted)
                {
                    this.StartScanning();
                }
            }
            catch (Exception ex)
            {
                Log.Error("Manikin selection init", ex, "MS1004");
            }
        }

        #endregion
        /// <summary>
        /// The bluetooth flag is not used; adapter power comes from StateChanged instead.
        /// </summary>
        private void OnEnableServiceRequest(bool location, bool bluetooth)
        {
            this.LocationEnabled = location;
        }

        /// <summary>
        /// Scanning is stopped and cleared only when running. A second call finds no scan and only
        /// repeats the unsubscriptions and timer stop.
        /// </summary>
        private void Stop()
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                DependencyService.Get<IBluetoothService>().UnRegister();
            }

            this.UnbindServiceEvent();

            if (_scanningStarted)
            {
                this.StopScanning();
                this.Clear();
            }

            this.StopTimer();
        }

        /// <summary>
        /// A change here also refreshes isVisibleConnectionStatus, which is derived from it.
        /// </summary>
        public LearnerConnectionStatus ConnectionStatus
        {
            get => _connectionStatus;
            set
            {
                if (SetProperty(ref _connectionStatus, value))
                {
                    NotifyPropertyChanged(nameof(isVisibleConnectionStatus));
                }
            }
        }
        /// <summary>
        /// True for every status except Idle.
        /// </summary>
        public bool isVisibleConnectionStatus => ConnectionStatus != LearnerConnectionStatus.Idle;
    }
}
