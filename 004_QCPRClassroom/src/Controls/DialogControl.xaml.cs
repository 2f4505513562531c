/*
 * A frame that drops its fixed height once the children stacked in its content grow taller than
 * that height, so it can size to them.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QCPRClassroom.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DialogControl : Frame
    {
        public DialogControl() => InitializeComponent();

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
        }

        //these are stacked so check the sum of the children heights
        protected override void OnChildMeasureInvalidated()
        {
            base.OnChildMeasureInvalidated();

            var sum = 0.0;
            // Only StackLayout content is summed; any other content leaves the sum at 0, and the
            // request is kept.
            if (Content is StackLayout stackLayout)
            {
                foreach (var child in stackLayout.Children)
                {
                    sum += child.Height;
                }
            }

            if (sum > HeightRequest)
            {
                // For example, children of 120 and 90 against a request of 200 sum to 210, so the
                // request becomes -1, which means no fixed height.
                HeightRequest = -1;
            }
        }
    }
}
