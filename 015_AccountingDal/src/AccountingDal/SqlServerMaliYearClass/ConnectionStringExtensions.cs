namespace AccountingDal.SqlServerMaliYearClass
{
    /// <summary>
    /// The fiscal-year connection strings are read through here (SqlMaliYears.CN / ConnectionString):
    /// like AccountingMaliYears.Connection beside it, the string gets MultipleActiveResultSets=true once,
    /// checked case-insensitively; null or empty values are returned unchanged.
    /// </summary>
    public static class ConnectionStringExtensions
    {
        public static string FixSqlServerConnectionString(this string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString) ||
                connectionString.ToLower().Contains("MultipleActiveResultSets=true".ToLower()))
                return connectionString;
            return connectionString + " ;MultipleActiveResultSets=true";
        }
    }
}
