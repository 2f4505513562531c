using System;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using QCPRClassroom.Controls.PopUps;

namespace QCPRClassroom.Controls.PopUp
{
    /// <summary>
    /// this class is a reusable pop up that can be used by simply setting its view model title, content displayed, confirm button title and deny buttons titles and visibility
    ///
    /// note that somewhere an origin page should subscribe to the Answered event
    /// </summary>
    /// <seealso cref="T:Rg.Plugins.Popup.Pages.PopupPage"/>
    public partial class PopUp : PopupPage
    {
        /// <summary>
        /// Occurs when Popup is answered.
        /// returns true if answered Yes, false if he answered No. 
        /// </summary>
        public event EventHandler<bool> Answered;

        /// <summary>
        /// Default constructor
        /// </summary>
        public PopUp()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor with view model
        /// </summary>
        /// <param name="viewModel">View model to bind</param>
        public PopUp(PopupViewModel viewModel) : this()
        {
            // Set after this() runs InitializeComponent, so the Title, Content, YesText, NoText
            // and ShowNoButton bindings resolve against this view model. It replaces any context
            // set while the XAML loaded.
            BindingContext = viewModel;
        }

        /// <summary>
        /// Called when clicked on the No button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NoButtonClicked(object sender, EventArgs e)
        {
            // The sender passed on is the clicked button, not this popup. Nothing here closes the
            // popup: the subscriber must dismiss it. Each click raises the event again, and with
            // no subscriber the answer is lost.
            Answered?.Invoke(sender, false);
        }

        /// <summary>
        /// Called when clicked on the yes button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void YesButtonClicked(object sender, EventArgs e)
        {
            // Raises true on the same terms as the No button.
            Answered?.Invoke(sender, true);
        }
    }
}
