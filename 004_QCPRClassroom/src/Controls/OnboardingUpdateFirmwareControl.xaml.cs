/*
 * Hands each tapped manikin item to the page view model set as this control's binding context,
 * which starts its firmware update. A helper runs async work one caller at a time behind a
 * semaphore.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using QCPRClassroom.Controls.PopUps;
using QCPRClassroom.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QCPRClassroom.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnboardingUpdateFirmwareControl
    {
        private OnboardingFirmwareUpdatePageViewModel          _viewModel;
        private readonly PopupManager                          _popupManager;
        private readonly SemaphoreSlim                         _firmwareUpdateSemaphore;

        public OnboardingUpdateFirmwareControl() { 
            // A count of one admits a single holder at a time.
            _firmwareUpdateSemaphore    = new SemaphoreSlim(1);
            _popupManager               = new PopupManager();

            InitializeComponent();

            CurrentListView.ItemTapped += (sender, e) =>
                                          {
                                              if (e.Item == null) return;

                                              // Clearing the selection keeps the tapped row from
                                              // staying highlighted.
                                              if (sender is ListView lv) lv.SelectedItem = null;
                                          };
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A context of any other type makes this cast throw, and a null context leaves
            // _viewModel null.
            _viewModel = (OnboardingFirmwareUpdatePageViewModel)BindingContext;
        }

        private void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Null items and items of other types are ignored.
            if (!(e.Item is FirmwareUpdateManikinViewModel commandPackage)) return;

            _viewModel.UpdateFirmware(commandPackage);
        }

        public async Task<T> RunOnSemaphoreAsync<T>(Func<Task<T>> task, SemaphoreSlim semaphoreSlim)
        {
            await semaphoreSlim.WaitAsync();
            try
            {
                return await task.Invoke();
            }
            finally
            {
                // Releasing in finally frees the slot even when the task throws, so later waiters
                // are not blocked.
                semaphoreSlim.Release();
            }
        }
    }
}
