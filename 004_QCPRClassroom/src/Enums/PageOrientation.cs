/*
 * Flag values for allowed orientations, stored as long; composites are ORs of the four single
 * bits, and many aliases share values.
 */
using System;
namespace QCPRClassroom.Enums
{
    [Flags]
    public enum PageOrientation : long
    {
        Portrait = 0x00000002,
        LandscapeLeft = 0x00000010,
        LandscapeRight = 0x00000008,
        PortraitUpsideDown = 0x00000004,
        /// <summary>
        /// E.g. Landscape is 0x10|0x08 = 0x18 and All is 0x1E, so test with HasFlag rather than
        /// equality.
        /// </summary>
        Landscape = LandscapeLeft | LandscapeRight,
        All = Portrait | LandscapeLeft | LandscapeRight | PortraitUpsideDown,
        AllButUpsideDown = Portrait | LandscapeLeft | LandscapeRight,
        // Other names the pages use for the same values.
        PortraitOnly = Portrait,
        /// <summary>
        /// Shared values make ToString return any one of the alias names.
        /// </summary>
        Vertical = Portrait,
        PortraitUp = Portrait,
        Horizontal = Landscape,
        LandscapeOnly = Landscape,
        BothLandscape = Landscape,
        Both = AllButUpsideDown,
        PortraitAndLandscape = AllButUpsideDown,
        BothProtrait = AllButUpsideDown,
        AllOrientations = All,
        AllowAll = All,
        FullScreen = All,
    }
}
