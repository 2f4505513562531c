/*
 * Builds a fixed, ordered list of twelve help entries, each pairing a localized explanation with a
 * live-cell image, and offers a back command for the help page to bind to. The image path for each
 * entry is chosen by platform when the object is constructed: iOS gets a path under LiveCell with
 * a .png extension, and every other platform gets a bare resource name. Entries for warning
 * feedback use the warning border colour, while the idle and good states keep a transparent
 * border. The constructor fills the list once and then assigns it to Items.
 */
namespace QCPRClassroom.ViewModels
{
    using System.Collections.ObjectModel;
    using Xamarin.Forms;
    using Prism.Services;
    using Prism.Commands;
    using Prism.Navigation;
    using QCPRClassroom.Interfaces;
    using QCPRClassroom.Models;
    using QCPRClassroom.Language;
    using QCPRClassroom.Constants;
    using static QCPRClassroom.Styles.StyleGuide;

    public class HelpPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing store for Items; it is set once, by the constructor.
        /// </summary>
        private ObservableCollection<HelpModel> _items;

        public HelpPageViewModel(INavigationService navigationService, IPageDialogService dialogService, IAnalyticsService analyticsService) 
            : base(navigationService, dialogService, analyticsService)
        {
            // Entries appear in the order they are added: the off and activated states come first,
            // then the three good states, then the warnings.
            ObservableCollection<HelpModel> collection = new ObservableCollection<HelpModel>();
            // RuntimePlatform is compared against the literal "iOS", so Android and any other
            // platform take the bare resource name instead of the LiveCell path.
            collection.Add(new HelpModel { ExplanationText = Localization.HelpPageOff, BorderColor = Color.Transparent, Image= Device.RuntimePlatform == "iOS" ? "LiveCell/Empty.png" : "Empty", Background = Colors.GreyBackground , VerticalOptions = LayoutOptions.Center });
            collection.Add(new HelpModel { ExplanationText = Localization.HelpPageActivated, BorderColor = Color.Transparent, Image = Device.RuntimePlatform == "iOS" ? "LiveCell/inactive/compressions.png" : "inactive_compressions" , Background = Colors.GreyBackground, VerticalOptions = LayoutOptions.Center });
            // The three good-feedback entries are the only ones drawn on
            // OkCompressionCellActiveOverlayColor; every other entry keeps GreyBackground.
            collection.Add(new HelpModel { ExplanationText = Localization.HelpPageGoodCompressions, BorderColor = Color.Transparent, Image = Device.RuntimePlatform == "iOS" ? "LiveCell/active/good compressions.png" : "active_good_compressions" , Background = Colors.OkCompressionCellActiveOverlayColor, VerticalOptions = LayoutOptions.Center });
            collection.Add(new HelpModel { ExplanationText = Localization.HelpPageGoodCPR, BorderColor = Color.Transparent, Image = Device.RuntimePlatform == "iOS" ? "LiveCell/active/good cpr.png" : "active_good_cpr", Background = Colors.OkCompressionCellActiveOverlayColor, VerticalOptions = LayoutOptions.Center });
            collection.Add(new HelpModel { ExplanationText = Localization.HelpPageGoodVentilations, BorderColor = Color.Transparent, Image = Device.RuntimePlatform == "iOS" ? "LiveCell/active/green lung.png" : "active_green_lung" , Background = Colors.OkCompressionCellActiveOverlayColor, VerticalOptions = LayoutOptions.Center });
            // From here on, every entry gets the warning border colour, which sets the feedback
            // states apart from the transparent-bordered idle and good ones.
            collection.Add(new HelpModel { ExplanationText = Localization.HelpPageTooSlow, BorderColor = Colors.LiveColors.Warning, Image = Device.RuntimePlatform == "iOS" ? "LiveCell/active/too slow.png" : "active_too_slow" , Background = Colors.GreyBackground, VerticalOptions = LayoutOptions.Center });
            collection.Add(new HelpModel { ExplanationText = Localization.HelpPageTooFast, BorderColor = Colors.LiveColors.Warning, Image = Device.RuntimePlatform == "iOS" ? "LiveCell/active/too fast.png" : "active_too_fast" , Background = Colors.GreyBackground, VerticalOptions = LayoutOptions.Center });
            // This entry aligns to Start and the release entry aligns to End; all the other
            // entries are vertically centred.
            collection.Add(new HelpModel { ExplanationText = Localization.HelpPageDeeper, BorderColor = Colors.LiveColors.Warning, Image = Device.RuntimePlatform == "iOS" ? "LiveCell/active/not deep enough.png" : "active_not_deep_enough" , Background = Colors.GreyBackground, VerticalOptions = LayoutOptions.Start });
            collection.Add(new HelpModel { ExplanationText = Localization.HelpPageRelease, BorderColor = Colors.LiveColors.Warning, Image = Device.RuntimePlatform == "iOS" ? "LiveCell/active/not releasing.png" : "active_not_releasing", Background = Colors.GreyBackground, VerticalOptions = LayoutOptions.End });
            collection.Add(new HelpModel { ExplanationText = Localization.HelpPageTooMuchAir, BorderColor = Colors.LiveColors.Warning, Image = Device.RuntimePlatform == "iOS" ? "LiveCell/active/yellow lung.png" : "active_yellow_lung", Background = Colors.GreyBackground , VerticalOptions = LayoutOptions.Center });
            collection.Add(new HelpModel { ExplanationText = Localization.HelpPageMissingCompressions, BorderColor = Colors.LiveColors.Warning, Image = Device.RuntimePlatform == "iOS" ? "LiveCell/TooFewCompressions.png" : "TooFewCompressions" , Background = Colors.GreyBackground, VerticalOptions = LayoutOptions.Center });
            collection.Add(new HelpModel { ExplanationText = Localization.HelpPageMissingVentilations, BorderColor = Colors.LiveColors.Warning, Image = Device.RuntimePlatform == "iOS" ? "LiveCell/TooFewVentilations.png" : "TooFewVentilations", Background = Colors.GreyBackground, VerticalOptions = LayoutOptions.Center });
            // The Items setter only stores the value and raises no change notification, so the
            // list has to be assigned here, before any binding reads it.
            Items = collection;

        }

        /// <summary>
        /// Each read of BackCommand builds a new command, which pops the current page from the
        /// Prism navigation stack.
        /// </summary>
        public DelegateCommand BackCommand => new DelegateCommand(async () => await NavigationService.GoBackAsync());

        public ObservableCollection<HelpModel> Items { get => _items; set => _items = value; }
    }
}
