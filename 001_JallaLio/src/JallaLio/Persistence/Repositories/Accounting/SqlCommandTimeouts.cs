namespace JallaLio.Persistence.Repositories.Accounting
{
    /// <summary>
    /// Time limits the stock ledger's long reports and recalculations ask for: a context's limit
    /// (milliseconds, as ContextHolder.GetContextAsync takes it) and a command's (seconds, as
    /// SqlCommand.CommandTimeout takes it, 0 waiting without limit).
    /// </summary>
    internal static class SqlCommandSingletonBusiness
    {
        public const int TimeoutNoLimit = int.MaxValue;
        public const int TimeoutLong = 600000;
        public const int Data_Command_TimeOut_Normal = 60;
        public const int Data_Command_TimeOut_LongTime = 600;
    }

    internal static class Constants
    {
        public const int Data_Command_TimeOut_Normal = SqlCommandSingletonBusiness.Data_Command_TimeOut_Normal;
        /// <summary>
        /// Filling the whole ledger runs on a context opened without limit, so its command has none either.
        /// </summary>
        public const int Data_Command_TimeOut_LongTimeAsFilling = 0;
    }
}
