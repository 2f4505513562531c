// Stand-in for Lottie.Forms.AnimationView: a view that plays a Lottie animation file (its settings only; nothing is drawn here).
using Xamarin.Forms;

namespace Lottie.Forms
{
    /// <summary>
    /// Plays the animation named by <see cref="Animation"/>.
    /// </summary>
    public class AnimationView : View
    {
        /// <summary>The animation file.</summary>
        public static readonly BindableProperty AnimationProperty =
            BindableProperty.Create(nameof(Animation), typeof(string), typeof(AnimationView), null);

        /// <summary>Whether the animation starts by itself.</summary>
        public static readonly BindableProperty AutoPlayProperty =
            BindableProperty.Create(nameof(AutoPlay), typeof(bool), typeof(AnimationView), false);

        /// <summary>Whether the animation repeats.</summary>
        public static readonly BindableProperty LoopProperty =
            BindableProperty.Create(nameof(Loop), typeof(bool), typeof(AnimationView), false);

        /// <summary>Whether the animation plays now.</summary>
        public static readonly BindableProperty IsPlayingProperty =
            BindableProperty.Create(nameof(IsPlaying), typeof(bool), typeof(AnimationView), false);

        /// <summary>The animation file.</summary>
        public string Animation
        {
            get => (string)GetValue(AnimationProperty);
            set => SetValue(AnimationProperty, value);
        }

        /// <summary>Whether the animation starts by itself.</summary>
        public bool AutoPlay
        {
            get => (bool)GetValue(AutoPlayProperty);
            set => SetValue(AutoPlayProperty, value);
        }

        /// <summary>Whether the animation repeats.</summary>
        public bool Loop
        {
            get => (bool)GetValue(LoopProperty);
            set => SetValue(LoopProperty, value);
        }

        /// <summary>Whether the animation plays now.</summary>
        public bool IsPlaying
        {
            get => (bool)GetValue(IsPlayingProperty);
            set => SetValue(IsPlayingProperty, value);
        }
    }
}
