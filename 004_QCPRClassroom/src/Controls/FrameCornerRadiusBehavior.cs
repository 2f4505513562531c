using Xamarin.Forms;

namespace QCPRClassroom.Controls
{
    /// <summary>
    /// Keeps a Frame's corner radius at half its height, so a frame as wide as it is tall becomes a
    /// circle and a wider one a pill.
    /// </summary>
    public class FrameCornerRadiusBehavior : Behavior<Frame>
    {
        #region Overrides

        protected override void OnAttachedTo(Frame bindable)
        {
            // Radius is set only on size changes, so it follows every layout pass.
            bindable.SizeChanged += Frame_SizeChanged;
        }

        #endregion

        #region Event handling

        /// <summary>
        /// Fires when frame size is changed and changes corner radius
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event arguments</param>
        private void Frame_SizeChanged(object sender, System.EventArgs e)
        {
            ((Frame)sender).CornerRadius = (float)(((Frame)sender).Height / 2d);
        }

        #endregion

        #region Overrides

        protected override void OnDetachingFrom(Frame bindable)
        {
            // Unsubscribing stops further radius updates.
            bindable.SizeChanged -= Frame_SizeChanged;
        }

        #endregion
    }
}
