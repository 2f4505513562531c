/*
 * A row of three star-icon labels, all drawn unlit at first and lit in yellow either at once or
 * with a sequential scale animation. In triangle alignment the middle star is raised by a bottom
 * margin of half the font size. Both lighting paths also set the accessible name to "n of 3
 * stars", while the individual labels are hidden from accessibility.
 */
using System.Threading.Tasks;
using static Zalrevel.PCL.Common.Icon;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QCPRClassroom.Controls.Sessions.Debrief.InSessionTest
{
    public class Stars : StackLayout
    {
        private static readonly Color UnlitStarColor = Color.FromHex("25303E");
        private static readonly Color LitStarColor = Color.Yellow;

        private Label _star1;
        private Label _star2;
        private Label _star3;
        private StarAlignment _starAlignment;

        public Stars(StarAlignment starAlignment)
        {
            _starAlignment = starAlignment;

            _star1 = GetStarLabelSolid();
            _star2 = GetStarLabelSolid();
            // In triangle mode the middle star is lifted by half the first star's font size,
            // forming a peak.
            _star2.Margin = _starAlignment == StarAlignment.Triangle ? new Thickness(0, 0, 0, _star1.FontSize / 2) : new Thickness(0);
            _star3 = GetStarLabelSolid();

            Orientation = StackOrientation.Horizontal;
            Children.Add(_star1);
            Children.Add(_star2);
            Children.Add(_star3);

            AutomationProperties.SetIsInAccessibleTree(this, true);
        }

        /// <summary>
        /// Parameterless construction, used by XAML, defaults to the triangle layout.
        /// </summary>
        public Stars() : this(StarAlignment.Triangle)
        {
        }

        public double StarSize
        {
            get => _star1.FontSize;
            set => SetStarSizeAndAlignStars(value);
        }

        /// <summary>
        /// Changing the alignment re-runs sizing with the current size so the middle star's margin
        /// is recomputed.
        /// </summary>
        public StarAlignment StarAlignment
        {
            get => _starAlignment;
            set
            {
                _starAlignment = value;
                SetStarSizeAndAlignStars(StarSize);
            }
        }

        public void SetStarSizeAndAlignStars(double starSize)
        {
            _star2.Margin = _starAlignment == StarAlignment.Triangle ? new Thickness(0, 0, 0, _star1.FontSize / 2) : new Thickness(0);
            _star1.FontSize = starSize;
            _star2.FontSize = starSize;
            _star3.FontSize = starSize;
        }

        /// <summary>
        /// Lights stars cumulatively from the left. A count below 1 lights none, and 3 or more
        /// lights all three.
        /// </summary>
        public void LightStars(int numberOfStarsToShow)
        {
            AutomationProperties.SetName(this, $"{numberOfStarsToShow} of 3 stars ");
            if (numberOfStarsToShow < 1)
            {
                return;
            }

            LightStar(_star1);
            if (numberOfStarsToShow < 2)
            {
                return;
            }

            LightStar(_star2);
            if (numberOfStarsToShow < 3)
            {
                return;
            }

            LightStar(_star3);
        }

        public void AnimateResultScore(int numberOfStarsToShow, uint animationDurationMs = 1000)
        {
            if (numberOfStarsToShow < 0 || numberOfStarsToShow > 3)
            {
                throw new System.ArgumentOutOfRangeException(nameof(numberOfStarsToShow), "Number of stars cannot be less than 0 and more than 3");
            }

            // A count of 0 returns before the division below, so no star animates and the
            // accessible name is left unset.
            if (numberOfStarsToShow == 0)
            {
                return;
            }

            var noOfStars = numberOfStarsToShow;
            // The total time is split evenly with integer division: 1000 ms over 3 stars gives 333
            // ms per star.
            var singleAnimationDuration = (uint)(animationDurationMs / noOfStars);
            var animationTask = AnimateStar(_star1, singleAnimationDuration);
            if (noOfStars > 1)
            {
                // The stars animate one after another because each one starts in a continuation of
                // the previous star's task.
                animationTask = animationTask.ContinueWith(task => AnimateStar(_star2, singleAnimationDuration));
                if (noOfStars > 2)
                {
                    animationTask.ContinueWith(task => AnimateStar(_star3, singleAnimationDuration));
                }
            }
            AutomationProperties.SetName(this, $"{numberOfStarsToShow} of 3 stars ");
        }

        /// <summary>
        /// Lighting is posted to the main thread because this can run inside a task continuation
        /// off the UI thread. The star then grows to double size over half the slot and shrinks
        /// back over the other half, so 333 ms becomes 166 ms each way.
        /// </summary>
        private Task AnimateStar(Label star, uint animationDuration)
        {
            Device.BeginInvokeOnMainThread(() => {
                LightStar(star);
            });

            return star.ScaleTo(2, animationDuration / 2).ContinueWith(task => star.ScaleTo(1, animationDuration / 2));
        }

        private void LightStar(Label star)
        {
            star.Text = StarSolid.Symbol.ToString();
            star.TextColor = LitStarColor;
            star.FontFamily = StarSolid.GetFontFamily();
        }

        /// <summary>
        /// Every star starts with the same solid glyph and font as a lit one, differing only in
        /// colour. Lighting a star therefore just switches it to yellow.
        /// </summary>
        private Label GetStarLabelSolid()
        {
            var starLabel = new Label
            {
                TextColor = UnlitStarColor,
                FontFamily = StarSolid.GetFontFamily(),
                Text = StarSolid.Symbol.ToString(),
                VerticalOptions = LayoutOptions.End
            };
            AutomationProperties.SetIsInAccessibleTree(starLabel, false);

            return starLabel;
        }
    }
}
