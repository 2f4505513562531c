/*
 * Button with its own press feedback. Pressing darkens the background and sets opacity to 0.7, and
 * releasing restores a transparent background and full opacity. The public SendPressed and
 * SendReleased let callers apply the same looks without a touch.
 */
using System;
using Xamarin.Forms;

namespace QCPRClassroom.Controls.Buttons
{
    public class SettingsButton : Button
    {
        public SettingsButton()
        {
            this.Pressed += Manage_pressed;
            this.Released += Manage_released;
        }

        private void Manage_released(object sender, EventArgs e)
        {
            SendReleased();
        }

        private void Manage_pressed(object sender, EventArgs e)
        {
            SendPressed();
        }
        public void SendReleased()
        {
            BackgroundColor = Color.Transparent;
            Opacity = 1;
        }

        public void SendPressed()
        {
            BackgroundColor = Color.FromHex("#313E4E");
            Opacity = 0.7;
        }
    }
}
