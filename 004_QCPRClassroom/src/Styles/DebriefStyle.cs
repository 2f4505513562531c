/*
 * Layout sizes and colors, each chosen between a phone value and a tablet value. The idiom check
 * runs once when the class is initialized, and any idiom other than tablet is treated as a phone.
 * Nested classes group palette colors, progress label styles, bottom menu margins and grid cell
 * labels. Their static initializers read values from the outer class and from each other, so
 * declaration order matters in places.
 */
using Xamarin.Forms;

namespace QCPRClassroom.Styles
{
    public static class DebriefStyle
    {
        /// <summary>
        /// Evaluated only once. Desktop, TV, watch and unknown idioms all count as phone here.
        /// </summary>
        private static readonly bool IsPhone = !(Device.Idiom == TargetIdiom.Tablet);

        /// <summary>
        /// These expression-bodied members build a new value on every read, but the result depends
        /// only on the fixed IsPhone flag.
        /// </summary>
        public static double DefaultComponentHeight => IsPhone ? 30 : 40;
        public static double StarSize => IsPhone ? 20 : 30;
        public static Thickness DefaultPadding => new Thickness(IsPhone ? 5 : 30);
        public static Thickness GridCellPadding => IsPhone ? new Thickness(5, 5, 5, 5) : new Thickness(0, 0, 0, 15);
        public static Thickness GridContainerPadding => IsPhone ? new Thickness(10, 10, 10, 10) : new Thickness(40, 20, 40, 20);
        public static double LeftColumnPadding => IsPhone ? 4 : 20;
        public static double BottomButtonHeight => IsPhone ? 30 : 50;
        public static double PercentFontSize => IsPhone ? 17 : 34;
        public static double BottomButtonWidth => IsPhone ? 150 : 200;
        public static double CircularProgressPadding => IsPhone ? 50 : 150;

        /// <summary>
        /// The two-argument Thickness sets horizontal to 0 and vertical to 10 on phones or 20 on
        /// tablets.
        /// </summary>
        public static Thickness HeaderMargin => new Thickness(0, IsPhone ? 10 : 20);
        public static Thickness ControlHeaderTopMargin => new Thickness(0, IsPhone ? 10 : 20, 0, 0);
        public static Thickness MarginLeftRight => new Thickness(32, 0, 32, 0);

        public static Thickness ButtonGridMargin => new Thickness(60, 30, 60, 30);

        public static float MaterialButtonCornerRadius => IsPhone ? 15 : 24;
        /// <summary>
        /// Reuses the corner radius as a font size: 15 on phones, 24 on tablets. Changing the
        /// radius also changes this font size.
        /// </summary>
        public static double MaterialButtonFontSize => MaterialButtonCornerRadius;

        public static class Colors
        {
            public static Color GridBorderColor { get; } = Color.FromHex("5C6B80");
            public static Color DarkInactiveColor { get; } = Color.FromHex("2a3544");
            public static Color ActionColor { get; } = Color.FromHex("009D85");
            public static Color Green { get; } = Color.FromHex("49d988");
            public static Color ClassroomBackground { get; } = Color.FromHex("202F43");
            public static Color ClassroomCellBackground { get; } = Color.FromHex("304055");
            public static Color UnFilled { get; } = Color.FromHex("354458");
            public static Color DebriefRightColumnBackground { get; } = Color.FromHex("192638");
            public static Color SectionHeaderColor { get; } = Color.FromHex("A6B6CC");
            public static Color BottomSectionBackground { get; } = Color.FromHex("202F43");

            /// <summary>
            /// Copies GridBorderColor during initialization. It must stay declared after
            /// GridBorderColor, because static initializers run in text order and would otherwise
            /// copy an unset Color.
            /// </summary>
            public static Color ToggleButtonInactiveForeground { get; } = GridBorderColor;

            public static Color ToggleButtonActiveForegroundColor { get; } = Color.FromHex("F6F6F6"); // White
            public static Color NguyenBlueGray { get; } = Color.FromRgb(73, 89, 108);

            /// <summary>
            /// Components here run from 0 to 1, giving black at half opacity.
            /// </summary>
            public static Color FadedDarkBackground { get; } = Color.FromRgba(0, 0, 0, 0.5);
            public static Color GraphBackground { get; } = Color.FromHex("#121D2F");
            public static Color TrainingColumn { get; } = Color.FromHex("#6B8CBE");
            public static Color TestColumn { get; } = Color.FromHex("#EC7263");
            public static class Gradient
            {
                public static Color From { get; } = Color.FromHex("658DC3");
                /// <summary>
                /// Reading ActionColor runs the Colors initializer if it has not run yet, so the
                /// gradient always ends on that same color.
                /// </summary>
                public static Color To { get; } = ActionColor;
            }
            public static Color ProgressionPositive { get; } = Color.Green;
            public static Color ProgressionNegative { get; } = Color.Red;
            public static Color DangerButtonColor { get; } = Color.FromRgb(238, 117, 76);
            public static Color ProgressActiveColor { get; } = Color.FromHex("#00A48B");
            public static Color ProgressInactiveColor { get; } = Color.FromHex("#15202E");
            public static Color HelenGreenIcon { get; } = Color.FromRgb(0, 164, 139);
            public static Color RedIcon { get; } = Color.FromRgb(225, 38, 38);

            public static Color SummaryAlternativeText { get; } = Color.FromHex("#8692A1");
            public static Color FeedbackInactiveTextColor { get; } = Color.FromHex("#666666");
            public static Color FeedbackActiveTextColor { get; } = Color.FromHex("#1F1F1F");
            
            public static Color DigitalManikinGreenBorderColor { get; } = Color.FromHex("#419D55");
            public static Color DigitalManikinOrangeBorderColor { get; } = Color.FromHex("#EC6F11");
            public static Color ActiveCellBorderColor { get; } = Color.Yellow;

            public static string PrivacyPolicyTitleSelectionHex { get; } = "#42817D";
            public static Color ConnectedState { get; } = Color.FromHex("#14892F");
            public static Color DisconnectedState { get; } = Color.FromHex("#DC3449");
            public static Color ReconnectState { get; } = Color.FromHex("#C45402");
        }


        public static class ProgressCircleAndTextGrid
        {
            public static Thickness GridPadding { get; } = new Thickness(0, 30);
            public static Thickness GridMargin { get; } = new Thickness(0);
            public static double RowSpacing { get; } = 0;

            public static double FontSize { get; } = 30;
            public static Color TextColor { get; } = Color.White;
            /// <summary>
            /// The setters capture FontSize and TextColor when the style is built. Both are
            /// declared above it; if moved below, the setters would get unset values. One Style
            /// instance is shared by every label that uses it.
            /// </summary>
            public static Style PercentageLabelStyle { get; } = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter{Property = Label.FontSizeProperty, Value = FontSize},
                    new Setter{Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center},
                    new Setter{Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center},
                    new Setter{Property = Label.TextColorProperty, Value = TextColor},
                }
            };


            /// <summary>
            /// The margin is read once from ControlHeaderTopMargin: top 10 on phones, 20 on
            /// tablets.
            /// </summary>
            public static Style PercentageSubLabelStyle { get; } = new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter{Property = Label.FontAttributesProperty, Value = FontAttributes.Bold},
                    new Setter{Property =  Label.TextColorProperty, Value = TextColor},
                    new Setter{Property =  Label.HorizontalOptionsProperty, Value = LayoutOptions.Center},
                    new Setter{Property = Label.MarginProperty, Value = ControlHeaderTopMargin}
                }
            };
        }

        public static class BottomMenuBarRetryContinueStyle
        {
            public static Thickness AddContinueButtonMargin { get; } = new Thickness(20, 0, 0, 0);
        }

        public static class GridCellLabel
        {
            /// <summary>
            /// Pads to two digits: 7 gives "07", 12 stays "12", and 123 stays "123".
            /// </summary>
            public static string Text(int manikinNumber) => manikinNumber.ToString().PadLeft(2, '0');
            public static Color TextColor { get; } = Colors.GridBorderColor;
            /// <summary>
            /// Margin and FontSize are fixed from IsPhone when the class is initialized.
            /// </summary>
            public static Thickness Margin { get; } = IsPhone ? new Thickness(4) : new Thickness(6);

            public static double FontSize { get; } = IsPhone ? 13 : 16;
        }
    }
}
