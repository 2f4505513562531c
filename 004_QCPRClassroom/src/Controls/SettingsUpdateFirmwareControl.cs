/*
 * Shows a list of manikins and passes each tapped manikin entry to the page view model taken from
 * the binding context. Each tapped row is deselected right away. A helper runs async work under a
 * semaphore so only one such task runs at a time.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using QCPRClassroom.Controls.PopUps;
using QCPRClassroom.Interfaces;
using QCPRClassroom.ViewModels;
using Xamarin.Forms;

namespace QCPRClassroom.Controls
{
    public partial class SettingsUpdateFirmwareControl : ContentView
    {
        private SettingsUpdateManikinFirmwarePageViewModel _viewModel;
        private PopUps.PopupManager _popupManager;
        private readonly SemaphoreSlim _firmwareUpdateSemaphore;
        private readonly IPopupService _popupService;

        public SettingsUpdateFirmwareControl()
        {
            // An initial count of 1 makes the semaphore work as an async lock.
            _firmwareUpdateSemaphore = new SemaphoreSlim(1);

            InitializeComponent();
            
            CurrentListView.ItemTapped += (sender, e) =>
            {
                if (e.Item == null) return;
                if (sender is ListView view) view.SelectedItem = null;
            };
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A direct cast, so a binding context of any other type throws; a null context leaves
            // _viewModel null.
            _viewModel = (SettingsUpdateManikinFirmwarePageViewModel)BindingContext;
        }

        private void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Taps on items of any other type are ignored.
            if (!(e.Item is FirmwareUpdateManikinViewModel viewModel))
            {
                return;
            }
            // This needs the binding context to have been set first.
            _viewModel.UpdateFirmware(viewModel);

        }

         public async Task<T> RunOnSemaphoreAsync<T>(Func<Task<T>> task, SemaphoreSlim semaphoreSlim)
        {
            await semaphoreSlim.WaitAsync();
            try
            {
                return await task();
            }
            finally
            {
                // Releasing in finally frees the slot even when the task throws, so later callers
                // are not left waiting.
                semaphoreSlim.Release();
            }
        }

    }
}
