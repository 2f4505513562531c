using Zalrevel.ZalsaNex.XamarinQcpr.Components.Common.Abstractions;

namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.Common
{
    /// <summary>
    /// Settable limits for a feedback stack; all are zero until set.
    /// </summary>
    public class Limits : ILimits
    {
        public int LowerLimit { get; set; }
        public int UpperLimit { get; set; }
        public int MinimumValueForEventDetection { get; set; }
        public int MaxLimit { get; set; }
    }
}
