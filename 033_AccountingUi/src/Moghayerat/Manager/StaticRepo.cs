namespace AccountingUi.Moghayerat.Manager
{
    /// <summary>
    /// Values the data-check manager hands its result windows with: the role of the report shown
    /// (every check's window is shown to all roles).
    /// </summary>
    public static class StaticRepo
    {
        public enum eReport_Role : short
        {
            All = 0
        }
    }
}
