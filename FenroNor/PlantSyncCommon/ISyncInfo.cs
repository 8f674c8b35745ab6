using System;

namespace FenroNor.PlantSyncCommon
{
    /// <summary>
    /// The options of one sync category in a sync configuration.
    /// </summary>
    public interface ISyncInfo
    {
        /// <summary>
        /// Raised when an option changes.
        /// </summary>
        event EventHandler Changed;

        /// <summary>
        /// True when the category synchronizes anything.
        /// </summary>
        bool Synchronize { get; }
    }
}
