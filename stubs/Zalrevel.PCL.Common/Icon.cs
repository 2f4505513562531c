// Stand-in for Zalrevel.PCL.Common.Icon: the app's icon glyphs, here standard Unicode symbols drawn by the default font.
namespace Zalrevel.PCL.Common
{
    /// <summary>
    /// A font icon: a glyph and the font family that draws it.
    /// </summary>
    public class Icon
    {
        private Icon(string symbol)
        {
            Symbol = symbol;
        }

        /// <summary>One person.</summary>
        public static Icon User { get; } = new Icon("\U0001F464");

        /// <summary>Several people.</summary>
        public static Icon Users { get; } = new Icon("\U0001F465");

        /// <summary>A tick.</summary>
        public static Icon Ok { get; } = new Icon("\u2713");

        /// <summary>A clock.</summary>
        public static Icon Time { get; } = new Icon("\u23F1");

        /// <summary>A filled star.</summary>
        public static Icon StarSolid { get; } = new Icon("\u2605");

        /// <summary>Signal strength, one bar of five.</summary>
        public static Icon Signal1 { get; } = new Icon("\u2581");

        /// <summary>Signal strength, two bars of five.</summary>
        public static Icon Signal2 { get; } = new Icon("\u2581\u2582");

        /// <summary>Signal strength, three bars of five.</summary>
        public static Icon Signal3 { get; } = new Icon("\u2581\u2582\u2583");

        /// <summary>Signal strength, four bars of five.</summary>
        public static Icon Signal4 { get; } = new Icon("\u2581\u2582\u2583\u2585");

        /// <summary>Signal strength, five bars of five.</summary>
        public static Icon Signal5 { get; } = new Icon("\u2581\u2582\u2583\u2585\u2587");

        /// <summary>
        /// The glyph.
        /// </summary>
        public string Symbol { get; }

        /// <summary>
        /// The font family that draws the glyph; null is the platform's default font, which has
        /// these Unicode symbols.
        /// </summary>
        public string GetFontFamily() => null;
    }
}
