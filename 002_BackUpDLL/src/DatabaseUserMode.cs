namespace BackUpDLL
{
    /// <summary>Who may connect to a database: one user only (during a transfer) or everyone.</summary>
    public enum DatabaseUserMode
    {
        Single = 1,
        Multiple = 2
    }
}
