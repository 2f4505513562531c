namespace Zalrevel.ZalsaNex.XamarinQcpr.Components.Common.Abstractions
{
    /// <summary>
    /// The value ranges a feedback stack is drawn against, in the units of the values it is fed.
    /// </summary>
    public interface ILimits
    {
        /// <summary>
        /// Start of the target range.
        /// </summary>
        int LowerLimit { get; }

        /// <summary>
        /// End of the target range, included in it.
        /// </summary>
        int UpperLimit { get; }

        /// <summary>
        /// Values below this are not taken as the start of an event (a compression or a breath).
        /// </summary>
        int MinimumValueForEventDetection { get; }

        /// <summary>
        /// The value drawn at the full height of a scale.
        /// </summary>
        int MaxLimit { get; }
    }
}
