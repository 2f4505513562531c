// Stand-in for Prism (Prism.Core): the active-state contract that view models may implement.
using System;

namespace Prism
{
    /// <summary>An object that can be told whether it is active.</summary>
    public interface IActiveAware
    {
        /// <summary>Gets or sets whether the object is active.</summary>
        bool IsActive { get; set; }

        /// <summary>Raised when <see cref="IsActive" /> changes.</summary>
        event EventHandler IsActiveChanged;
    }
}
