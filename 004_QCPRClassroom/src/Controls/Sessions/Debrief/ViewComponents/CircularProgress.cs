/*
 * Draws a ring that fills from 0 to 1 by stacking five images in one grid cell and rotating two
 * cover-up images. Up to one half, only the right cover-up turns, through 0 to 180 degrees. Past
 * one half, the right cover-up sits at 180, a second copy of the right circle is shown on top, and
 * the left cover-up turns through the remaining angle. SetProgress jumps straight to that state
 * and AnimateProgress reaches it over time. Reset returns the ring to empty.
 */
using Xamarin.Forms;
using System;

namespace QCPRClassroom.Controls.Sessions.Debrief.ViewComponents
{
    public class CircularProgress : Grid
    {
        private readonly Image _rightCircle;
        private readonly Image _rightCircleTop;
        private readonly Image _leftCircle;
        private readonly Image _rightCoverUp;
        private readonly Image _leftCoverUp;

        public CircularProgress()
        {
            _rightCircle = new Image { Source = "GradientProgress/right_circle.png" };
            _rightCircleTop = new Image { Source = "GradientProgress/right_circle.png" };
            _leftCircle = new Image { Source = "GradientProgress/left_circle.png" };
            _rightCoverUp = new Image { Source = "GradientProgress/right_coverup.png" };
            _leftCoverUp = new Image { Source = "GradientProgress/left_coverup.png" };
            // Children added later are drawn above earlier ones in the same cell, so each cover-up
            // hides the circle half added just before it, and _rightCircleTop sits above
            // everything.
            Children.Add(_rightCircle);
            Children.Add(_rightCoverUp);
            Children.Add(_leftCircle);
            Children.Add(_leftCoverUp);
            Children.Add(_rightCircleTop);
            // Reset hides the top circle and zeroes both rotations, giving an empty ring; design
            // mode then overrides this with a sample partly filled state.
            Reset();
            if (DesignMode.IsDesignModeEnabled)
            {
                _rightCircleTop.IsVisible = true;
                _leftCoverUp.Rotation = 160;
            }
            // The whole control and each of its images are kept out of the accessibility tree.
            AutomationProperties.SetIsInAccessibleTree(this, false);
            AutomationProperties.SetIsInAccessibleTree(_rightCircle, false);
            AutomationProperties.SetIsInAccessibleTree(_rightCircleTop, false);
            AutomationProperties.SetIsInAccessibleTree(_leftCircle, false);
            AutomationProperties.SetIsInAccessibleTree(_rightCoverUp, false);
            AutomationProperties.SetIsInAccessibleTree(_leftCoverUp, false);
        }

        public void Reset()
        {
            _rightCircleTop.IsVisible = false;
            _rightCoverUp.Rotation = 0;
            _leftCoverUp.Rotation = 0;
        }

        public void AnimateProgress(double progress, uint animationDurationMs = 1000)
        {
            // Both bounds are inclusive, so 0 and 1 are accepted.
            if (progress < 0 || progress > 1)
            {
                throw new ArgumentException("Progress needs to be between 0 and 1");
            }
            if (progress > 0.5d)
            {
                // The first leg gets the share of time matching its 180 degrees, which keeps the
                // turning speed the same on both legs. For example, 1000 ms at 0.75 gives 666 ms
                // for 180 degrees, then 334 ms for the left cover-up's 90 degrees. Because
                // progress is above 0.5, the first leg is always shorter than the total, so the
                // subtraction cannot wrap.
                var firstAnimationDuration = (uint) (animationDurationMs * 0.5d / progress);
                _rightCoverUp.RotateTo(180, firstAnimationDuration).ContinueWith(task => 
                {
                    // The continuation may run off the UI thread, so the visibility change and the
                    // second rotation are marshalled to the main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        _rightCircleTop.IsVisible = true;
                        var toDegree = GetDegree(progress - 0.5d);
                        _leftCoverUp.RotateTo(toDegree, animationDurationMs - firstAnimationDuration);
                        
                    });
                    
                });
                return;
            }

            // RotateTo animates from the current rotation, so calling this without Reset animates
            // onward from whatever angle was there before.
            _rightCoverUp.RotateTo(GetDegree(progress), animationDurationMs);
        }

        public void SetProgress(double progress)
        {
            if (progress < 0 || progress > 1)
            {
                throw new ArgumentException("Progress needs to be between 0 and 1");
            }
            if (progress > 0.5d)
            {
                // This gives the same end state as the animated path, applied immediately: for
                // example, 0.8 gives 180 on the right and 108 on the left.
                _rightCoverUp.Rotation = 180;
                _rightCircleTop.IsVisible = true;
                var toDegree = GetDegree(progress - 0.5d);
                _leftCoverUp.Rotation = toDegree;
                
                return;
            }

            _rightCoverUp.Rotation = GetDegree(progress);
        }

        private double GetDegree(double progress)
        {
            // Scales progress to 360 degrees per unit, so 0.5 maps to 180 and 0.25 maps to 90.
            return (180d * progress) / 0.5d;
        }
        
        

    }
}
