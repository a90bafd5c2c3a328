/*
 * Holds one session taking part in a blocking chain, together with static helpers that query SQL
 * Server. DataBaseExistAsync only tests whether a connection string can be opened. The synchronous
 * helpers take an open connection and return data in the shapes LoggerBusiness.WriteLog consumes:
 * a session list, a server description string, and per-session input buffer text.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Text;
using PacketParser.BusinessLayer;

namespace RenneLio.Business;

public class SessionInfoBusiness
{
    public int SessionId { get; set; }
    /// <summary>
    /// Zero when the session has no active request or is not waiting on anyone, since the query
    /// maps a missing value to 0.
    /// </summary>
    public int BlockingSessionId { get; set; }
    public string LoginName { get; set; } = "";
    public string HostName { get; set; } = "";
    public string ProgramName { get; set; } = "";
    public string SessionStatus { get; set; } = "";
    public string RequestStatus { get; set; } = "";
    public string Command { get; set; } = "";
    public string WaitType { get; set; } = "";
    public int WaitTimeMs { get; set; }
    public string WaitResource { get; set; } = "";
    public int CpuTimeMs { get; set; }
    public int TotalElapsedMs { get; set; }
    public string DatabaseName { get; set; } = "";



    /// <summary>
    /// Opens and immediately closes a connection as a reachability probe. On success the returned
    /// object is left as created. On failure the exception is logged and handed to AddReturnedValue
    /// rather than rethrown.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfo> DataBaseExistAsync(string connectionString)
    {
        ReturnedSaveFuncInfo returned = new ReturnedSaveFuncInfo();

        using (var cn = new System.Data.SqlClient.SqlConnection(connectionString))
        {
            try
            {
                await cn.OpenAsync().ConfigureAwait(false);
                cn.Close();
            }
            catch (Exception e)
            {
                // DataSource and Database come from the connection string, so they are readable
                // even though opening failed.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(e,"Could not open database connection. Check the connection string. Server: " + cn.DataSource + ", Database: " + cn.Database);
                returned.AddReturnedValue(e);
            }
        }

        return returned;
    }

    public static List<SessionInfoBusiness> GetBlockingSessions(System.Data.SqlClient.SqlConnection conn)
    {
        var list = new List<SessionInfoBusiness>();

        // The blocked CTE picks requests waiting on another session. The UNION adds their blockers
        // and removes duplicates, and the LEFT JOIN keeps blockers that have no active request.
        // Example: session 60 blocked by idle session 55 yields row 55 with blocker 0 and NULL
        // request columns, plus row 60 with blocker 55. The monitor's own @@SPID is excluded.
        string sql = @"
;WITH blocked AS (
    SELECT 
        r.session_id,
        r.blocking_session_id
    FROM sys.dm_exec_requests r
    WHERE r.blocking_session_id <> 0
),
all_sessions AS (
    SELECT DISTINCT session_id FROM blocked
    UNION
    SELECT DISTINCT blocking_session_id FROM blocked
)
SELECT 
    s.session_id,
    ISNULL(r.blocking_session_id, 0) AS blocking_session_id,
    s.login_name,
    s.host_name,
    s.program_name,
    s.status AS session_status,
    r.status AS request_status,
    r.command,
    r.wait_type,
    r.wait_time,
    r.wait_resource,
    r.cpu_time,
    r.total_elapsed_time,
    DB_NAME(r.database_id) AS DatabaseName
FROM all_sessions a
JOIN sys.dm_exec_sessions s ON s.session_id = a.session_id
LEFT JOIN sys.dm_exec_requests r ON r.session_id = s.session_id
WHERE a.session_id <> @@SPID
ORDER BY s.session_id;
";

        using (var cmd = new System.Data.SqlClient.SqlCommand(sql, conn))
        using (var rd = cmd.ExecuteReader())
        {
            while (rd.Read())
            {
                // Every NULL column becomes 0 or an empty string, so later formatting never meets
                // null.
                var info = new SessionInfoBusiness
                {
                    SessionId = rd["session_id"] != DBNull.Value ? Convert.ToInt32(rd["session_id"]) : 0,
                    BlockingSessionId = rd["blocking_session_id"] != DBNull.Value ? Convert.ToInt32(rd["blocking_session_id"]) : 0,
                    LoginName = rd["login_name"] as string ?? "",
                    HostName = rd["host_name"] as string ?? "",
                    ProgramName = rd["program_name"] as string ?? "",
                    SessionStatus = rd["session_status"] as string ?? "",
                    RequestStatus = rd["request_status"] as string ?? "",
                    Command = rd["command"] as string ?? "",
                    WaitType = rd["wait_type"] as string ?? "",
                    WaitTimeMs = rd["wait_time"] != DBNull.Value ? Convert.ToInt32(rd["wait_time"]) : 0,
                    WaitResource = rd["wait_resource"] as string ?? "",
                    CpuTimeMs = rd["cpu_time"] != DBNull.Value ? Convert.ToInt32(rd["cpu_time"]) : 0,
                    TotalElapsedMs = rd["total_elapsed_time"] != DBNull.Value ? Convert.ToInt32(rd["total_elapsed_time"]) : 0,
                    DatabaseName = rd["DatabaseName"] as string ?? ""
                };

                list.Add(info);
            }
        }

        return list;
    }

    /// <summary>
    /// Combines the server's identity, read from one query row, with details of the monitoring
    /// process and the machine it runs on. If the query returns no row, only the process lines
    /// appear.
    /// </summary>
    public static string GetServerAndProcessInfo(System.Data.SqlClient.SqlConnection conn)
    {
        var sb = new StringBuilder();

        string sql = @"
SELECT 
    @@SERVERNAME AS ServerName,
    @@SERVICENAME AS ServiceName,
    @@VERSION AS Version,
    SUSER_SNAME() AS LoginName;
";

        using (var cmd = new System.Data.SqlClient.SqlCommand(sql, conn))
        using (var rd = cmd.ExecuteReader())
        {
            if (rd.Read())
            {
                sb.AppendLine($"ServerName: {rd["ServerName"]}");
                sb.AppendLine($"ServiceName: {rd["ServiceName"]}");
                sb.AppendLine($"Version: {rd["Version"]}");
                sb.AppendLine($"SQL Login: {rd["LoginName"]}");
            }
        }

        // These lines describe the local monitor, not the SQL Server host.
        var proc = Process.GetCurrentProcess();
        sb.AppendLine($"Monitor Process Id: {proc.Id}");
        sb.AppendLine($"Monitor Process Name: {proc.ProcessName}");
        sb.AppendLine($"Machine: {Environment.MachineName}");
        sb.AppendLine($"Windows User: {Environment.UserName}");

        return sb.ToString();
    }

    public static string GetInputBuffer(System.Data.SqlClient.SqlConnection conn, int sessionId)
    {
        // sessionId is an int, so the interpolated text can only be a number.
        string sql = $"DBCC INPUTBUFFER({sessionId}) WITH NO_INFOMSGS;";

        using (var cmd = new System.Data.SqlClient.SqlCommand(sql, conn))
        using (var rd = cmd.ExecuteReader())
        {
            // A missing row yields a fixed message instead of an exception.
            if (!rd.Read())
                return "INPUTBUFFER خالی یا در دسترس نیست.";

            string eventType = rd["EventType"] as string ?? "";
            // Parameters is read with ToString rather than as string, because the value is not
            // necessarily text.
            string paramInfo = rd["Parameters"]?.ToString() ?? "";
            string text = rd["eventInfo"] as string ?? "";

            return $"EventType: {eventType}, Parameters: {paramInfo}, Text: {text}";
        }
    }
}
