/*
 * Keeps a button rounded by recomputing its padding and corner radius on attach and again each
 * time its size changes, until the behavior detaches.
 */
using System;
using Xamarin.Forms;

namespace QCPRClassroom.Behaviors
{
    public class ButtonCornerRadiusBehavior : Behavior<Button>
    {
        protected override void OnAttachedTo(Button bindable)
        {
            bindable.SizeChanged += Button_SizeChanged;
            UpdateSize(bindable);
        }

        /// <summary>
        /// Adds half the side difference to the padding across the longer side, e.g. width 100 and
        /// height 60 give padding 10,30,10,30 and corner radius 50; equal sides keep whatever
        /// padding was there.
        /// </summary>
        private void UpdateSize(Button b)
        {

            int padding = 10;
            if (b.Width > b.Height)
            {
                var hDifference = (b.Width - b.Height) / 2;
                Thickness hPadding = new Thickness(padding, padding + hDifference, padding, padding + hDifference);
                b.Padding = hPadding;
            }
            if (b.Height > b.Width)
            {
                var vDifference = (b.Height - b.Width) / 2;
                Thickness vPadding = new Thickness(padding + vDifference, padding, padding + vDifference, padding);
                b.Padding = vPadding;
            }


            // Width is cast to int before halving, so 101.7 gives 101 / 2 = 50.
            b.CornerRadius = (int)b.Width / 2;
        }

        void Button_SizeChanged(object sender, EventArgs e)
        {
            if (sender is Button b)
            {
                UpdateSize(b);
            }

        }
        protected override void OnDetachingFrom(Button bindable)
        {
            bindable.SizeChanged -= Button_SizeChanged;
        }
    }
}
