/*
 * Plain holder of help text, an image name, colors and vertical layout options for display.
 */
using Xamarin.Forms;

namespace QCPRClassroom.Models
{
	public class HelpModel
	{
		public string ExplanationText { get; set; }
		public Color BorderColor { get; set; }
		public string Image { get; set; }
		public Color Background { get; set; }
		public LayoutOptions VerticalOptions { get; set; }
	}
}
