// Stand-in for the phone's renderer: prints the top page as text and finds what a user can tap.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
	/// <summary>One numbered thing on the screen that a user can tap, type into or pick from.</summary>
	public sealed class Target
	{
		/// <summary>The element.</summary>
		public Element Element;
		/// <summary>The list view and cell index when the target is a list row.</summary>
		public ListView List;
		/// <summary>The row index.</summary>
		public int Row;
		/// <summary>The text shown for it.</summary>
		public string Text;
	}

	/// <summary>Walks a page's visual tree in order and prints what is visible.</summary>
	public sealed class Screen
	{
		private readonly StringBuilder _text = new StringBuilder();
		private readonly Camera _camera;

		/// <summary>Creates a screen that renders camera views with the phone's camera.</summary>
		public Screen(Camera camera) => _camera = camera;

		/// <summary>The numbered targets, in screen order.</summary>
		public List<Target> Targets { get; } = new List<Target>();

		/// <summary>Gets the printed screen.</summary>
		public override string ToString() => _text.ToString();

		/// <summary>Prints a page.</summary>
		public void Print(Page page)
		{
			_text.AppendLine("== " + (string.IsNullOrEmpty(page.Title) ? page.GetType().Name : page.Title + " (" + page.GetType().Name + ")"));
			Walk(page, 1);
		}

		/// <summary>Prints a line.</summary>
		public void Line(string line) => _text.AppendLine(line);

		private void Walk(Element element, int depth)
		{
			if (element is VisualElement visual)
			{
				visual.IsPlatformEnabled = true;
				if (!visual.IsVisible)
				{
					// A phone makes renderers for hidden views too, so showing one later doesn't make its children ready anew.
					EnablePlatform(visual);
					return;
				}
			}
			if (element is QCPRClassroom.Camera.CameraView cameraView)
				_camera.Attach(cameraView);
			string own = Describe(element);
			bool tappable = element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any()
				|| element is Button || element is ImageButton || element is Entry || element is Editor
				|| element is Switch || element is CheckBox || element is RadioButton || element is Picker;
			if (tappable)
			{
				if (own == null)
					own = FirstText(element) ?? element.AutomationId ?? FirstName(element) ?? element.GetType().Name;
				Add(element, null, 0, own, depth);
			}
			else if (own != null)
			{
				_text.Append(new string(' ', depth * 2)).AppendLine(own);
			}

			if (element is ListView list)
			{
				var rows = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
				for (int i = 0; i < rows.Count; i++)
				{
					var cell = rows[i];
					var text = cell is TextCell textCell ? textCell.Text + (string.IsNullOrEmpty(textCell.Detail) ? "" : " - " + textCell.Detail)
						: cell is ViewCell viewCell ? string.Join(" ", Texts(viewCell.View)) : cell.ToString();
					Add(cell, list, i, text, depth + 1);
				}
				return;
			}
			if (element is Picker || element is Entry)
				return;
			foreach (var child in ((IElementController)element).LogicalChildren.ToList())
				Walk(child, depth + 1);
		}

		private static void EnablePlatform(Element element)
		{
			if (element is VisualElement visual)
				visual.IsPlatformEnabled = true;
			foreach (var child in ((IElementController)element).LogicalChildren.ToList())
				EnablePlatform(child);
		}

		private void Add(Element element, ListView list, int row, string text, int depth)
		{
			Targets.Add(new Target { Element = element, List = list, Row = row, Text = text });
			_text.Append(new string(' ', depth * 2)).Append('[').Append(Targets.Count).Append("] ").AppendLine(text);
		}

		private static string Describe(Element element)
		{
			switch (element)
			{
				case Label label:
					var text = label.FormattedText?.ToString() ?? label.Text;
					if (label.TextType == TextType.Html && text != null)
						text = Regex.Replace(Regex.Replace(text, "<br ?/?>|</p>|</div>", "\n"), "<[^>]+>", "");
					return string.IsNullOrWhiteSpace(text) ? null : text.Trim();
				case Button button:
					return (string.IsNullOrEmpty(button.Text) ? button.AutomationId ?? "button" : button.Text) + (button.IsEnabled ? "" : " (disabled)")
						+ (Zalrevel.Accessibility.Effects.DynamicSelectedTrait.GetIsSelected(button) ? " (selected)" : "");
				case Entry entry:
					return "entry: " + (string.IsNullOrEmpty(entry.Text) ? "(" + entry.Placeholder + ")" : entry.Text);
				case Editor editor:
					return "editor: " + editor.Text;
				case Switch toggle:
					return "switch " + (toggle.IsToggled ? "on" : "off");
				case CheckBox check:
					return "checkbox " + (check.IsChecked ? "on" : "off");
				case RadioButton radio:
					return (radio.IsChecked ? "(o) " : "( ) ") + radio.Content;
				case Image image:
					return image.Source is FileImageSource file && !string.IsNullOrEmpty(file.File) ? "image: " + file.File : null;
				case QCPRClassroom.Controls.SettingsUpdateFirmwareProgressBarControl bar:
					return "progress " + (int)System.Math.Round((double)bar.GetValue(QCPRClassroom.Controls.SettingsUpdateFirmwareProgressBarControl.ProgressProperty) * 100) + "%";
				case Picker picker:
					return "picker: " + (picker.SelectedIndex >= 0 ? picker.Items[picker.SelectedIndex] : "(" + picker.Title + ")") + " {" + string.Join(", ", picker.Items) + "}";
				case Xamarin.Forms.PancakeView.PancakeView pancake when pancake.BorderThickness > 0 && pancake.BorderColor.A > 0:
					return "border " + ColourName(pancake.BorderColor);
				default:
					return null;
			}
		}

		/// <summary>A colour's common name, read from its hue.</summary>
		private static string ColourName(Color colour) =>
			colour.Saturation < 0.2 ? (colour.Luminosity > 0.8 ? "white" : colour.Luminosity < 0.2 ? "black" : "grey")
			: colour.Hue * 360 is var hue && hue < 15 ? "red" : hue < 45 ? "orange" : hue < 70 ? "yellow" : hue < 170 ? "green" : hue < 260 ? "blue" : hue < 330 ? "purple" : "red";

		private static string FirstText(Element element) => Texts(element).FirstOrDefault();

		/// <summary>The screen reader's name of a view without text, or of the first view in it that has one.</summary>
		private static string FirstName(Element element)
		{
			if (element is VisualElement visual && !visual.IsVisible)
				return null;
			var name = AutomationProperties.GetName(element);
			if (!string.IsNullOrEmpty(name))
				return name;
			return ((IElementController)element).LogicalChildren.Select(FirstName).FirstOrDefault(n => n != null);
		}

		private static IEnumerable<string> Texts(Element element)
		{
			if (element is VisualElement visual && !visual.IsVisible)
				yield break;
			if ((element is Label || element is QCPRClassroom.Controls.SettingsUpdateFirmwareProgressBarControl) && Describe(element) is string text)
				yield return text;
			foreach (var child in ((IElementController)element).LogicalChildren)
				foreach (var childText in Texts(child))
					yield return childText;
		}
	}
}
