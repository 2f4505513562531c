/*
 * Base Xamarin.Forms page that applies status-bar visibility and light or dark content through the
 * IStatusBarStyle dependency service, both when the page appears and whenever the matching
 * bindable property is set. It keeps the last allocated size, derives a horizontal or vertical
 * layout orientation from width versus height, and forwards each change to a ViewModelBase binding
 * context. It also switches iOS safe-area use and exposes the iOS safe-area insets for notch
 * padding. Every status-bar call is null-conditional, so nothing happens when no IStatusBarStyle
 * implementation is registered.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using QCPRClassroom.Enums;
using QCPRClassroom.Interfaces;
using QCPRClassroom.Controls;
using QCPRClassroom.Helpers;
using QCPRClassroom.Services.App;
using QCPRClassroom.ViewModels;
using Xamarin.Essentials;

namespace QCPRClassroom.Views
{
    public class PageBase : ContentPage, IPage
    {
        public ItemsLayoutOrientation LayoutOrientation { get; private set; }

        public PageBase() : this(useSafeArea: true)
        {
            LayoutOrientation = ItemsLayoutOrientation.Vertical;
        }

        public PageBase(bool useSafeArea)
        {
            // The setter calls the platform only when the value differs from the field, which
            // starts false, so passing false here makes no iOS call while passing true does.
            UseSafeArea = useSafeArea;

            // Initialize.
            Orientation = PageOrientation.All;
        }

        private double _width;
        private double _height;
        #region ------------ ON APPEARING ------------
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Re-applying both settings here means each page's own values take effect when it
            // comes to the front, whatever a previous page set.
            DependencyService.Get<IStatusBarStyle>()?.SetIsVisible(!IsStatusBarHidden);

            if (IsStatusBarWhite)
            {
                DependencyService.Get<IStatusBarStyle>()?.SetLightContent();
            }
            else
            {
                DependencyService.Get<IStatusBarStyle>()?.SetDarkContent();
            }
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // Sizes start at zero, so the first real allocation always passes this guard; repeated
            // allocations of the same size are ignored.
            if (!(_width == width && _height == height))
            {
                _width = width;
                _height = height;

                // For example, 390 by 844 gives Vertical and rotating to 844 by 390 gives
                // Horizontal; an equal width and height gives Vertical because the test is strict.
                LayoutOrientation = width > height
                    ? ItemsLayoutOrientation.Horizontal
                    : ItemsLayoutOrientation.Vertical;

                OnLayoutOnOrientationChange(LayoutOrientation);
            }
        }

        /// <summary>
        /// Overrides that skip the base call stop the view model from being notified.
        /// </summary>
        public virtual void OnLayoutOnOrientationChange(ItemsLayoutOrientation orientation)
        {
            if (BindingContext is ViewModelBase vmBase)
                vmBase.OnPageOrientationChange(orientation);
        }
        #endregion


        #region ------------ ON DISAPPEARING ------------
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
        #endregion


        #region ------------ IS STATUS BAR COLOR LIGHT/DARK ------------
        public static readonly BindableProperty IsStatusBarWhiteProperty =
            BindableProperty.Create(propertyName: nameof(IsStatusBarWhite),
                                    returnType: typeof(bool),
                                    declaringType: typeof(PageBase),
                                    defaultValue: false,
                                    defaultBindingMode: BindingMode.OneTime,
                                    propertyChanged: IsStatusBarWhiteChanged
                );

        public bool IsStatusBarWhite
        {
            get { return (bool)GetValue(IsStatusBarWhiteProperty); }
            set { SetValue(IsStatusBarWhiteProperty, value); }
        }

        /// <summary>
        /// The bindable argument is ignored, so the change is sent to the status bar at once for
        /// whichever page set it; a non-bool value counts as false and selects dark content.
        /// </summary>
        public static void IsStatusBarWhiteChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var isWhite = newValue is bool && (bool)newValue;

            if (isWhite)
            {
                DependencyService.Get<IStatusBarStyle>()?.SetLightContent();
            }
            else
            {
                DependencyService.Get<IStatusBarStyle>()?.SetDarkContent();
            }
        }
        #endregion


        #region ------------ IS STATUS BAR HIDDEN ------------
        public static readonly BindableProperty IsStatusBarHiddenProperty =
            BindableProperty.Create(propertyName: nameof(IsStatusBarHidden),
                                    returnType: typeof(bool),
                                    declaringType: typeof(PageBase),
                                    defaultValue: false,
                                    defaultBindingMode: BindingMode.OneTime,
                                    propertyChanged: IsStatusBarHiddenChanged
                );

        public bool IsStatusBarHidden
        {
            get { return (bool)GetValue(IsStatusBarHiddenProperty); }
            set { SetValue(IsStatusBarHiddenProperty, value); }
        }

        public static void IsStatusBarHiddenChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Unlike the colour callback, a non-bool value here leaves visibility untouched.
            if (newValue is bool)
            {
                bool statusIsHidden = (bool)newValue;

                DependencyService.Get<IStatusBarStyle>()?.SetIsVisible(!statusIsHidden);
            }
        }
        #endregion


        private PageOrientation _orientation;

        /// <summary>
        /// A plain stored value; setting it makes no platform call.
        /// </summary>
        public PageOrientation Orientation
        {
            get { return _orientation; }
            set { _orientation = value; }
        }

        private bool _useSafeArea;

        public bool UseSafeArea
        {
            get => _useSafeArea;
            set
            {
                if (_useSafeArea != value)
                {
                    _useSafeArea = value;

                    this.On<iOS>().SetUseSafeArea(_useSafeArea);
                }
            }
        }

        public void AdjustViewNotch(Grid grid)
        {
            // This replaces the grid's whole padding with the current insets rather than adding to
            // it.
            grid.Padding = this.On<iOS>().SafeAreaInsets();
        }

        public Thickness NotchSafeArea()
        {
            return this.On<iOS>().SafeAreaInsets();
        }
    }
}
