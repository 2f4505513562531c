/*
 * Provides platform font names, a shared color palette, and the shadow opacity and border radius
 * values. Font and LightFont pick a name for the runtime platform on every read, while the colors
 * are created once when their class is initialized. The nested LiveColors and BottomButtons groups
 * hold status and bottom-button colors. BottomButtons.ActiveBackground reuses White from the outer
 * palette.
 */
using QCPRClassroom.Behaviors;
using Xamarin.Forms;

namespace QCPRClassroom.Styles
{
    public static class StyleGuide
    {
        public static string Font
        {
            get
            {
                // Device.RuntimePlatform is compared with the platform name constants. Any
                // platform other than Android or iOS gets the plain family name.
                switch (Device.RuntimePlatform)
                {
                    case Device.Android: return "Fonts/Roboto-Regular.ttf#Roboto-Regular"; // On Android, just use the file name
                    case Device.iOS: return "Roboto-Regular"; // On iOS just use the Font Postscript Name
                    default: return "Roboto";
                }
            }
        }

        public static string LightFont
        {
            get
            {
                switch (Device.RuntimePlatform)
                {
                    case Device.Android: return "Fonts/Roboto-Light.ttf#Roboto-Light"; // On Android, just use the file name
                    case Device.iOS: return "Roboto-Light"; // On iOS just use the Font Postscript Name
                    // Other platforms fall back to the regular "Roboto" family, so they get no
                    // light weight here.
                    default: return "Roboto";
                }
            }
        }

        public static class Colors
        {
            /// <summary>
            /// FromHex accepts hex with or without a leading "#", and both forms appear below. Six
            /// digits give an opaque color.
            /// </summary>
            public static Color Text { get; } = Color.FromHex("313131");
            public static Color SneakyText { get; } = Color.FromHex("3e3e3e");
            public static Color Background { get; } = Color.FromHex("f2f2f2");
            public static Color CallToAction { get; } = Color.FromHex("ff6d3e");
            public static Color MaterialGreen { get; } = Color.FromHex("00a48b");
            public static Color CircleBackground { get; } = Color.FromHex("fcfcfc");
            public static Color TextBackground { get; } = Color.FromHex("ffffff");
            public static Color Ok { get; } = Color.FromHex("49d663");
            public static Color Shadow { get; } = Color.FromHex("c9c9c9");
            public static Color DisabledButtonBackgroundColor { get; } = Color.FromHex("6B7A8D");
            public static Color GreyText { get; } = Color.FromHex("585858");
            public static Color DarkGreyText { get; } = Color.FromHex("5C5C5C");
            public static Color LightGreyText { get; } = Color.FromHex("A6B6CC");
            public static Color White { get; } = Color.FromHex("FFFFFF");
            public static Color DarkGrey { get; } = Color.FromHex("354458");
            public static Color DarkerLightGray { get; } = Color.FromHex("425065");
            public static Color LightGray { get; } = Color.FromHex("5C6B80");
            public static Color SettingsBackground { get; } = Color.FromHex("5f6b7e");
            public static Color Black { get; } = Color.FromHex("000000");

            /// <summary>
            /// LightBlack and BottomSectionBackground hold the same hex but are separate values, so
            /// changing one leaves the other unchanged.
            /// </summary>
            public static Color LightBlack { get; } = Color.FromHex("202F43");
            public static Color GridBackgroundColor { get; } = Color.FromHex("6B7A8D");
            public static Color LiveBorderColor{ get; } = Color.FromHex("5C6B80");
            public static Color InActiveForeground { get; } = Color.FromHex("657181");
            public static Color BottomSectionBackground { get; } = Color.FromHex("202F43");

            public static class LiveColors
            {
                public static Color Warning { get; } = Color.FromHex("fcee21");
                public static Color Ok { get; } = Color.FromHex("27ad4a");
                public static Color Error { get; } = Color.FromHex("ac2519");
            }

            public static class BottomButtons
            {
                public static Color TestInProgressBackground { get; } = Color.FromHex("FF695C");
                public static Color TestInProgressForeground{ get; } = Color.FromHex("ac2519");
                /// <summary>
                /// Takes Colors.White when BottomButtons is initialized, and White is get-only, so
                /// the two stay equal.
                /// </summary>
                public static Color ActiveBackground { get; } = White;
                public static Color InActiveBackground { get; } = Color.FromHex("6B7A8D");
                public static Color TextColor { get; } = Color.FromHex("202F43");

            }

            public static Color OkCompressionCellActiveOverlayColor { get; } = Color.FromHex("#215645");
            public static Color OkCompressionInactiveOverlayColor { get; } = Color.FromHex("#354458");
            public static Color OkCompressionCellActiveBorderColor { get; } = Color.FromHex("#27ad4a");
            public static Color GreyBackground { get; } = Color.FromHex("#304055");
        }

        /// <summary>
        /// Opacity is a 0 to 1 fraction, here 8 percent.
        /// </summary>
        public static float ShadowOpacity { get; } = 0.08f;

        public static int BorderRadius { get; } = 6;
    }
}
