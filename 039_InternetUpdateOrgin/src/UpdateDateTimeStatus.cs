namespace Internet_UpdateOrgin
{
    /// <summary>
    /// What the user chose for setting the system clock from the server (kept in the registry as its number;
    /// None when nothing is kept).
    /// </summary>
    public enum UpdateDateTimeStatus
    {
        None = 0,
        Always = 1,
        JustThisTime = 2,
        Never = 3
    }
}
