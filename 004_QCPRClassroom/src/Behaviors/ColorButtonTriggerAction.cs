/*
 * Flashes an element with a fixed color at 0.7 opacity for about five milliseconds, then leaves it
 * transparent and fully invisible.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QCPRClassroom.Behaviors
{
	public class ColorButtonTriggerAction : TriggerAction<VisualElement>
	{
        protected override async void Invoke(VisualElement sender)
        {
            sender.BackgroundColor = Color.FromHex("#313E4E");
            sender.Opacity = 0.7;

            await Task.Delay(5);

            sender.BackgroundColor = Color.Transparent;
            sender.Opacity = 0;
        }
    }
}
