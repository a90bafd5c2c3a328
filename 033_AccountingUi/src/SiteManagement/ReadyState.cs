/*
 * Five loading stages numbered from Uninitialized at 0 through Complete at 4.
 */
namespace AccountingUi.SiteManagement
{
    public enum ReadyState
    {
        Uninitialized = 0,
        Loading = 1,
        Loaded = 2,
        Interactive = 3,
        Complete = 4
    }
}
