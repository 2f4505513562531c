/*
 * Animates a GroupSelectionButton's WidthRequest when its visibility flips. Just before IsVisible
 * changes, a visible button shrinks from its current Width to 0 over 250 ms. Just after it becomes
 * visible, it grows from 0 to 150 with the default animation length. Both handlers are hooked when
 * the behavior attaches and unhooked when it detaches.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace QCPRClassroom.Controls.Buttons.GroupSelectorButton
{
    public class AnimateSizeBehavior : Behavior<GroupSelectionButton>
    {
        protected override void OnAttachedTo(GroupSelectionButton bindable)
        {
            base.OnAttachedTo(bindable);
            bindable.PropertyChanging += Bindable_PropertyChanging;
            bindable.PropertyChanged += Bindable_PropertyChanged;
        }

        private void Bindable_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(VisualElement.IsVisible))
            {
                var button = sender as GroupSelectionButton;
                // This runs after the change, so IsVisible being true means the button has just
                // been shown.
                if (button != null && button.IsVisible)
                {
                    button.Animate("SizeUp", x =>
                    {
                        button.WidthRequest = x;
                    }, 0d, 150d, easing: Easing.BounceIn);
                }
            }
        }

        private void Bindable_PropertyChanging(object sender, PropertyChangingEventArgs e)
        {
            if (e.PropertyName == nameof(VisualElement.IsVisible))
            {
                var button = sender as GroupSelectionButton;

                // This runs before the change, so IsVisible still holds the old value, and true
                // means the button is about to be hidden.
                if (button != null && button.IsVisible)
                {
                    // Starts from the measured Width rather than WidthRequest, so the shrink
                    // begins at the size actually on screen even if WidthRequest was never set.
                    Animation a = new Animation(x =>
                    {
                            button.WidthRequest = x;
                    }, button.Width, 0, easing: Easing.SinOut );
                    button.Animate("SizeDown", a, length: 250);
                }
            }
        }

        protected override void OnDetachingFrom(GroupSelectionButton bindable)
        {
            bindable.PropertyChanging -= Bindable_PropertyChanging;
            bindable.PropertyChanged -= Bindable_PropertyChanged;
        }
    }
}
