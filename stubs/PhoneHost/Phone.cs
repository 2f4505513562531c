// Stand-in for the phone that hosts the app: the platform head's part (005's activity) and the user's hands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
	/// <summary>Options of the stand-in phone.</summary>
	public sealed class PhoneOptions
	{
		/// <summary>Android or iOS: the shared code branches on Device.RuntimePlatform.</summary>
		public string Platform = Device.iOS;
		/// <summary>The folder that holds the phone's settings and app properties.</summary>
		public string SettingsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "QCPRClassroom");
		/// <summary>The phone's language and region, e.g. en-US or zh-CN.</summary>
		public string Locale = "en-US";

		/// <summary>Reads the options from command-line arguments.</summary>
		public static PhoneOptions Parse(string[] args)
		{
			var options = new PhoneOptions();
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				switch (args[i])
				{
					case "--platform": options.Platform = args[i + 1]; break;
					case "--settings": options.SettingsFolder = args[i + 1]; break;
					case "--locale": options.Locale = args[i + 1]; break;
					default: throw new ArgumentException("unknown option " + args[i]);
				}
			}
			return options;
		}
	}

	/// <summary>The stand-in phone: starts the app on a UI thread, prints its screen and takes a user's commands.</summary>
	public sealed class Phone
	{
		private readonly List<object> _dialogs = new List<object>();
		private Page _shown;
		private Page _page;
		private readonly HashSet<NavigationPage> _hooked = new HashSet<NavigationPage>();
		private Screen _screen;

		/// <summary>Creates the phone.</summary>
		public Phone(PhoneOptions options)
		{
			Options = options;
			Loop = new UiLoop();
		}

		/// <summary>Gets the options.</summary>
		public PhoneOptions Options { get; }
		/// <summary>Gets the UI thread.</summary>
		public UiLoop Loop { get; }
		/// <summary>Gets the platform services.</summary>
		public PlatformServices Platform { get; private set; }
		/// <summary>Gets the Bluetooth LE radio with the simulated manikins.</summary>
		public Radio Radio { get; } = new Radio();
		/// <summary>Gets the front camera.</summary>
		public Camera Camera { get; } = new Camera();
		/// <summary>Gets the app.</summary>
		public QCPRClassroom.App App { get; private set; }

		/// <summary>Sets the platform pieces, creates the app with the phone's services and starts it.</summary>
		public string Start()
		{
			Directory.CreateDirectory(Options.SettingsFolder);
			Environment.SetEnvironmentVariable("QCPR_SETTINGS_DIR", Options.SettingsFolder);
			// The phone's documents folder (SpecialFolder.MyDocuments, where the app keeps class results) is in its settings folder.
			Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", Directory.CreateDirectory(Path.Combine(Options.SettingsFolder, "Documents")).FullName);
			var culture = new CultureInfo(Options.Locale);
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = culture;
			Loop.Invoke(() =>
			{
				foreach (var popup in PopupNavigation.Instance.PopupStack.ToList())
					PopupNavigation.Instance.RemovePageAsync(popup);
				CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = culture;
				Platform = new PlatformServices(Loop, Options.Platform);
				Device.PlatformServices = Platform;
				Device.Info = new PhoneDeviceInfo(false);
				Xamarin.Essentials.DeviceInfo.Platform = Options.Platform == Device.iOS ? Xamarin.Essentials.DevicePlatform.iOS : Xamarin.Essentials.DevicePlatform.Android;
				Device.SetIdiom(TargetIdiom.Tablet);
				DependencyService.Register<ISystemResourcesProvider, SystemResources>();
				// Xamarin.Forms.Xaml's loader of style sheets, which DependencyService finds only if that assembly was loaded when it first looked.
				var resourcesLoader = System.Type.GetType("Xamarin.Forms.Xaml.ResourcesLoader, Xamarin.Forms.Xaml", true);
				typeof(DependencyService).GetMethod(nameof(DependencyService.RegisterSingleton)).MakeGenericMethod(resourcesLoader.GetInterfaces()[0]).Invoke(null, new[] { Activator.CreateInstance(resourcesLoader, true) });
				DependencyService.RegisterSingleton<IDeserializer>(new PropertiesStorage(Options.SettingsFolder));
				MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) => _dialogs.Add(alert));
				MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, sheet) => _dialogs.Add(sheet));
				App = new QCPRClassroom.App(new PhoneInitializer(this));
				App.DescendantRemoved += (sender, e) => PageRemoved(e.Element);
				Application.Current = App;
				App.SendStart();
			});
			return Show();
		}

		/// <summary>Switches the phone off: the UI thread, the radio and the camera stop.</summary>
		public void Stop()
		{
			// The page on screen goes away first, so what it started (scanning, timers) stops with the phone.
			Loop.Invoke(() => _page?.SendDisappearing());
			Camera.Stop();
			Radio.Stop();
			Loop.Stop();
		}

		/// <summary>Runs one typed command and returns the screen after it.</summary>
		public string Send(string command)
		{
			var words = command.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
				return Show();
			var rest = command.Trim().Substring(words[0].Length).Trim();
			switch (words[0])
			{
				case "show": break;
				case "wait": System.Threading.Thread.Sleep(TimeSpan.FromSeconds(double.Parse(rest, CultureInfo.InvariantCulture))); break;
				case "tap": Loop.Invoke(() => Tap(Find(rest))); break;
				case "type": Loop.Invoke(() => Type(Find(words[1]).Element, words.Length > 2 ? words[2] : "")); break;
				case "pick": Loop.Invoke(() => Pick((Picker)Find(words[1]).Element, words.Length > 2 ? words[2] : "")); break;
				case "back": Loop.Invoke(Back); break;
				case "answer": Loop.Invoke(() => Answer(rest)); break;
				case "camera": Camera.Rate = int.Parse(rest); break;
				case "swipe": Loop.Invoke(() => Gestures.Swipe(_shown, rest)); break;
				case "manikin": Radio.Command(command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries)); break;
				case "link": Loop.Invoke(() => App.SendOnAppLinkRequestReceived(new Uri(rest))); break;
				case "permission" when words.Length == 3 && words[1] == "camera": Xamarin.Essentials.Permissions.Statuses[typeof(Xamarin.Essentials.Permissions.Camera)] = Enum.Parse<Xamarin.Essentials.PermissionStatus>(words[2], true); break;
				case "network": Xamarin.Essentials.Connectivity.NetworkAccess = rest == "off" ? Xamarin.Essentials.NetworkAccess.None : Xamarin.Essentials.NetworkAccess.Internet; break;
				default: throw new ArgumentException("unknown command " + words[0]);
			}
			return Show();
		}

		/// <summary>Waits for the app to settle and prints the top page.</summary>
		public string Show()
		{
			// As a renderer does, a page that comes on top appears, and what it starts runs before the screen is printed.
			for (int i = 0; i < 10; i++)
			{
				Loop.WaitIdle();
				bool changed = false;
				Loop.Invoke(() => changed = Transition());
				if (!changed)
					break;
			}
			string text = null;
			Loop.Invoke(() =>
			{
				_screen = new Screen(Camera);
				if (_shown != null)
				{
					_shown.IsPlatformEnabled = true;
					_screen.Print(_shown);
					var size = Device.Info.ScaledScreenSize;
					_shown.Layout(new Rectangle(0, 0, size.Width, size.Height));
				}
				foreach (var dialog in _dialogs)
				{
					if (dialog is AlertArguments alert)
						_screen.Line("ALERT " + alert.Title + ": " + alert.Message + " [" + string.Join("] [", new[] { alert.Accept, alert.Cancel }.Where(b => b != null)) + "]");
					else if (dialog is ActionSheetArguments sheet)
						_screen.Line("SHEET " + sheet.Title + " [" + string.Join("] [", new[] { sheet.Destruction }.Concat(sheet.Buttons).Concat(new[] { sheet.Cancel }).Where(b => b != null)) + "]");
				}
				text = _screen.ToString();
			});
			return text;
		}

		/// <summary>The page that came on top appears, the one it covers disappears; true when they changed.</summary>
		private bool Transition()
		{
			var top = TopPage();
			// A popup lies over the page in a window of its own: the page under it neither disappears nor appears again.
			var page = TopPage(false);
			if (top == _shown && page == _page)
				return false;
			if (page != _page)
			{
				_page?.SendDisappearing();
				_page = page;
				page?.SendAppearing();
			}
			if (top != _shown)
			{
				(_shown as PopupPage)?.SendDisappearing();
				_shown = top;
				(top as PopupPage)?.SendAppearing();
			}
			// As a renderer does, a push or pop on a navigation page that is shown makes the pages
			// disappear and appear before the navigation completes.
			if (page?.Parent is NavigationPage navigation && _hooked.Add(navigation))
			{
				navigation.Pushed += (sender, e) => Transition();
				navigation.Popped += (sender, e) => Transition();
				navigation.PoppedToRoot += (sender, e) => Transition();
			}
			return true;
		}

		/// <summary>
		/// As a renderer does, a shown page that is taken off the screen (popped, or its main page replaced)
		/// disappears then, before navigation goes on to unbind it.
		/// </summary>
		private void PageRemoved(Element removed)
		{
			for (Element element = _page; element != null; element = element.Parent)
			{
				if (element == removed)
				{
					var page = _page;
					_page = null;
					if (_shown == page)
						_shown = null;
					page.SendDisappearing();
					return;
				}
			}
		}

		/// <summary>The page on top: popup (unless <paramref name="popups"/> is false), then modal, then the navigation page's top.</summary>
		private Page TopPage(bool popups = true)
		{
			if (popups && PopupNavigation.Instance.PopupStack.Count > 0)
				return PopupNavigation.Instance.PopupStack.Last();
			var main = Application.Current?.MainPage;
			if (main == null)
				return null;
			var page = main.Navigation.ModalStack.LastOrDefault() ?? main;
			while (page is IPageContainer<Page> container && container.CurrentPage != null)
				page = container.CurrentPage;
			return page;
		}

		private Target Find(string what)
		{
			var targets = _screen.Targets;
			if (int.TryParse(what, out var number) && number >= 1 && number <= targets.Count)
				return targets[number - 1];
			return targets.FirstOrDefault(t => string.Equals(t.Text, what, StringComparison.OrdinalIgnoreCase))
				?? targets.FirstOrDefault(t => t.Element.AutomationId == what)
				?? targets.FirstOrDefault(t => t.Text.IndexOf(what, StringComparison.OrdinalIgnoreCase) >= 0)
				?? throw new ArgumentException("nothing to tap named " + what);
		}

		private static void Tap(Target target)
		{
			switch (target.Element)
			{
				case Cell cell:
					target.List.NotifyRowTapped(target.Row, cell);
					return;
				case Button button:
					((IButtonController)button).SendPressed();
					((IButtonController)button).SendReleased();
					((IButtonController)button).SendClicked();
					return;
				case ImageButton imageButton:
					((IButtonController)imageButton).SendPressed();
					((IButtonController)imageButton).SendReleased();
					((IButtonController)imageButton).SendClicked();
					return;
				case Switch toggle:
					toggle.IsToggled = !toggle.IsToggled;
					return;
				case CheckBox check:
					check.IsChecked = !check.IsChecked;
					return;
				case RadioButton radio:
					radio.IsChecked = true;
					return;
			}
			var view = (View)target.Element;
			foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
				tap.SendTapped(view);
		}

		private static void Type(Element element, string text)
		{
			if (element is Entry entry)
			{
				entry.Text = text;
				entry.SendCompleted();
			}
			else
				((Editor)element).Text = text;
		}

		private static void Pick(Picker picker, string item)
		{
			var index = picker.Items.IndexOf(item);
			picker.SelectedIndex = index >= 0 ? index : int.Parse(item) - 1;
		}

		private void Back()
		{
			if (PopupNavigation.Instance.PopupStack.Count > 0)
			{
				PopupNavigation.Instance.PopupStack.Last().SendBackButtonPressed();
				return;
			}
			var main = Application.Current.MainPage;
			var modal = main.Navigation.ModalStack.LastOrDefault();
			if (modal != null && !modal.SendBackButtonPressed())
				main.Navigation.PopModalAsync();
			else if (modal == null)
				main.SendBackButtonPressed();
		}

		private void Answer(string button)
		{
			var dialog = _dialogs.LastOrDefault() ?? throw new ArgumentException("no alert to answer");
			_dialogs.Remove(dialog);
			if (dialog is AlertArguments alert)
				alert.SetResult(string.Equals(button, alert.Accept, StringComparison.OrdinalIgnoreCase));
			else
				((ActionSheetArguments)dialog).SetResult(button);
		}
	}
}
