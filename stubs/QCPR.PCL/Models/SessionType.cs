// Stand-in for QCPR.PCL.Models.SessionType: the kinds of training session.
namespace QCPR.PCL.Models
{
    /// <summary>
    /// Kind of training session.
    /// </summary>
    public enum SessionType
    {
        /// <summary>Chest compressions only.</summary>
        Compressions,

        /// <summary>Ventilations only.</summary>
        Ventilations,

        /// <summary>Cycles of 30 compressions and 2 ventilations.</summary>
        ThirtyTwoCompressionsTwoVentilations
    }
}
