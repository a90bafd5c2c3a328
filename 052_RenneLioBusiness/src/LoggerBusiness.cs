/*
 * Builds one plain-text report of a detected blocking episode and appends it to a log file.
 * WriteLog lays out a timestamp header, the server description, then each session with its input
 * buffer and its locks, joined on SessionId. After that it adds three raw snapshot texts.
 * ExecuteToText turns any query's result into tab-separated text, the kind of string those
 * snapshot parameters take.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace RenneLio.Business;

public class LoggerBusiness
{
    /// <summary>
    /// The whole entry is composed in a StringBuilder and written with a single append, so nothing
    /// reaches the file until every section is built.
    /// </summary>
    public static void WriteLog(
    string logFilePath,
    string serverInfo,
    List<SessionInfoBusiness> sessions,
    Dictionary<int, string> inputBuffers,
    List<LockInfoBusiness> lockInfos,
    string spLockSnapshot,
    string spWhoSnapshot,
    string spWho2Snapshot)
    {
        var sb = new System.Text.StringBuilder();

        sb.AppendLine("================================================================================");
        // Local time with milliseconds separates successive entries appended to the same file.
        sb.AppendLine($"زمان تشخیص بلاک: {DateTime.Now:yyyy-MM-dd HH:mm:ss.fff}");
        sb.AppendLine("================================================================================");

        sb.AppendLine("اطلاعات SQL Server و سرویس مانیتور:");
        sb.AppendLine(serverInfo);
        sb.AppendLine();

        sb.AppendLine("=== سشن‌های درگیر در بلاک (بلاک‌شده و بلاک‌کننده) ===");
        // Sorting by SessionId keeps the order stable: sessions 57 and 52 print as 52 then 57,
        // whatever order the list holds.
        foreach (var s in sessions.OrderBy(x => x.SessionId))
        {
            sb.AppendLine($"SPID: {s.SessionId}  (BlockedBy: {s.BlockingSessionId})");
            sb.AppendLine($"  Login: {s.LoginName}, Host: {s.HostName}, Program: {s.ProgramName}");
            sb.AppendLine($"  DB: {s.DatabaseName}, SessionStatus: {s.SessionStatus}, RequestStatus: {s.RequestStatus}");
            sb.AppendLine($"  Command: {s.Command}");
            sb.AppendLine($"  WaitType: {s.WaitType}, WaitTimeMs: {s.WaitTimeMs}, WaitResource: {s.WaitResource}");
            sb.AppendLine($"  CpuTimeMs: {s.CpuTimeMs}, TotalElapsedMs: {s.TotalElapsedMs}");

            // A session with no entry in inputBuffers simply gets no INPUTBUFFER block.
            if (inputBuffers.TryGetValue(s.SessionId, out var ib))
            {
                sb.AppendLine("  INPUTBUFFER:");
                // Indents every line of a multi-line buffer, so "a\r\nb" becomes "    a\r\n    b".
                // Only CRLF breaks get indented; a bare LF line starts at column zero.
                sb.AppendLine("    " + ib.Replace("\r\n", "\r\n    "));
            }

            // Locks are filtered per session by a linear scan, so the cost grows with sessions
            // times locks.
            var sessionLocks = lockInfos.Where(l => l.SessionId == s.SessionId).ToList();
            if (sessionLocks.Any())
            {
                sb.AppendLine("  Locks:");
                foreach (var l in sessionLocks)
                {
                    // A lock with no object name gets a fixed placeholder label, and its schema is
                    // left out.
                    var table = string.IsNullOrEmpty(l.ObjectName)
                        ? "(سیستمی/نامشخص)"
                        : $"{l.SchemaName}.{l.ObjectName}";

                    sb.AppendLine($"    [{l.DatabaseName}] {table}  ResourceType={l.ResourceType}, Mode={l.RequestMode}, Status={l.RequestStatus}");
                }
            }

            sb.AppendLine();
        }

        sb.AppendLine("=== Snapshot: sp_lock ===");
        sb.AppendLine(spLockSnapshot);
        sb.AppendLine();

        sb.AppendLine("=== Snapshot: sp_who ===");
        sb.AppendLine(spWhoSnapshot);
        sb.AppendLine();

        sb.AppendLine("=== Snapshot: sp_who2 ===");
        sb.AppendLine(spWho2Snapshot);
        sb.AppendLine();

        // AppendAllText creates the file if it is missing and never overwrites earlier entries.
        // UTF-8 keeps the non-ASCII headings intact.
        File.AppendAllText(logFilePath, sb.ToString(), System.Text.Encoding.UTF8);
    }

    /// <summary>
    /// Expects an already open connection and reads only the first result set. The output is a
    /// header line of column names followed by one line per row.
    /// </summary>
    public static string ExecuteToText(System.Data.SqlClient.SqlConnection conn, string sql)
    {
        var sb = new System.Text.StringBuilder();
        using (var cmd = new System.Data.SqlClient.SqlCommand(sql, conn))
        using (var rd = cmd.ExecuteReader())
        {
            for (int i = 0; i < rd.FieldCount; i++)
            {
                if (i > 0) sb.Append('\t');
                sb.Append(rd.GetName(i));
            }
            sb.AppendLine();

            while (rd.Read())
            {
                for (int i = 0; i < rd.FieldCount; i++)
                {
                    if (i > 0) sb.Append('\t');
                    // Database NULL is printed as the literal NULL, so it can't be mistaken for an
                    // empty string.
                    var val = rd.IsDBNull(i) ? "NULL" : rd.GetValue(i)?.ToString();
                    sb.Append(val);
                }
                sb.AppendLine();
            }
        }
        return sb.ToString();
    }
}
