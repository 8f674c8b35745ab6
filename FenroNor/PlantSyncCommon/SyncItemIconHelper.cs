using System.Collections.Generic;
using System.Drawing;

using FenroNor.PlantToolResources.Resources;

namespace FenroNor.PlantSyncCommon
{
    /// <summary>
    /// The icons of the presync item tree: one per status, each also with a warning sign.
    /// </summary>
    public static class SyncItemIconHelper
    {
        private const string WarningSuffix = "_warning";

        /// <summary>
        /// The icons keyed as GetSyncItemIconDescription names them.
        /// </summary>
        public static Dictionary<string, Image> GenerateSyncItemIcons()
        {
            return new Dictionary<string, Image>
            {
                { GetKey(SyncStatus.New, false), PlantToolsResources.NewBmp },
                { GetKey(SyncStatus.New, true), PlantToolsResources.NewWarningBmp },
                { GetKey(SyncStatus.Deleted, false), PlantToolsResources.DeletedBmp },
                { GetKey(SyncStatus.Deleted, true), PlantToolsResources.DeletedWarningBmp },
                { GetKey(SyncStatus.Modified, false), PlantToolsResources.ModifiedBmp },
                { GetKey(SyncStatus.Modified, true), PlantToolsResources.ModifiedWarningBmp },
                { GetKey(SyncStatus.NotModified, false), PlantToolsResources.SyncItem },
                { GetKey(SyncStatus.NotModified, true), PlantToolsResources.WarningBmp }
            };
        }

        /// <summary>
        /// The icon key of an item: its status, with "_warning" when it has warnings.
        /// </summary>
        public static string GetSyncItemIconDescription(SyncItem item)
        {
            return GetKey(item.Status, item.HasWarnings);
        }

        private static string GetKey(SyncStatus status, bool hasWarnings)
        {
            return status.ToString().ToLowerInvariant() + (hasWarnings ? WarningSuffix : string.Empty);
        }
    }
}
