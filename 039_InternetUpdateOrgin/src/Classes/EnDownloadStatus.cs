namespace Internet_UpdateOrgin.Classes
{
    /// <summary>Where a required file stands: not looked at, waiting, downloaded, already up to date, failed, or not written in place.</summary>
    public enum EnDownloadStatus
    {
        none,
        PendingDownload,
        success,
        isUpdate,
        failed,
        ErrorWrite
    }
}
