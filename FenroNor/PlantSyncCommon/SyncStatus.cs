namespace FenroNor.PlantSyncCommon
{
    /// <summary>
    /// The state of a compared item or field. NoChange and OK are other names of NotModified, the
    /// only status that rolls up from subfields and children.
    /// </summary>
    public enum SyncStatus
    {
        NotModified = 0,
        NoChange = NotModified,
        OK = NotModified,
        Modified,
        New,
        Deleted
    }

    /// <summary>
    /// The kind of a SyncItem.
    /// </summary>
    public enum SyncItemType
    {
        Generic = 0,
        VirtualFolder
    }
}
