/*
 * A routing effect that the platform effect registered under this id resolves to, carrying
 * LineBreakMode for a button.
 */
using Xamarin.Forms;

namespace QCPRClassroom.Effects
{
    public class ButtonLineBreakModeEffect : RoutingEffect
    {
        public ButtonLineBreakModeEffect() : base("QCPRClassroom.Effects.ButtonLineBreakModeEffect")
        {
        }

        public LineBreakMode LineBreakMode { get; set; }
    }
}
