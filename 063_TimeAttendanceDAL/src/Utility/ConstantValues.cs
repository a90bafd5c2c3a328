using System;
using System.Data.SqlTypes;

namespace TimeAttendanceDAL
{
    /// <summary>Values the time-attendance code compares against.</summary>
    public static class ConstantValues
    {
        /// <summary>The earliest date a SQL Server datetime holds: an unset date, and "no date filter" when asked for.</summary>
        public static readonly DateTime MinDateM = SqlDateTime.MinValue.Value;
    }
}
