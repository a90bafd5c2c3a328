/*
 * Serves application setting values from a process-wide cache and counts how often each name is
 * requested. RequestValue first increments the counter, then returns the cached value or queries
 * the ApllicationSettings table once and caches the result. Every 21st request for one name sends
 * a report to WebErrorLog and restarts that name's count.
 */
using PacketParser.Entities;
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Data.SqlClient;
namespace AccountingDal.Settings.ApllicationSettings;

public class SettingMonitor
{
    static ConcurrentDictionary<string, int> Lst = new ConcurrentDictionary<string, int>();
    static ConcurrentDictionary<string, string> LstCach = new ConcurrentDictionary<string, string>();
    private const int Max = 20;
    public SettingMonitor(string name)
    {
    }

    static string RetriveFromDataBase(string contextGuid, string Name)
    {
        try
        {
            string Result = "";
            // The query uses the lowercased, trimmed name, but RequestValue caches under the name
            // as given, so "Abc" and "abc" become separate cache entries for the same row.
            Name = Name.ToLower().Trim();
            using SqlConnection cn = new SqlConnection(contextGuid);
            SqlCommand cmd = new SqlCommand("select val from ApllicationSettings where name=@Name", cn);

            cmd.Parameters.AddWithValue("@Name", Name);
            cmd.CommandType = CommandType.Text;

            cn.Open();
            using (SqlDataReader dr = cmd.ExecuteReader())
            {
                if (dr.Read())
                {
                    Result = dr.GetString(0);
                }
                dr.Close();
                cn.Close();

                return Result;
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            // A missing row, a NULL value and any error all yield an empty string.
            return "";
        }
    }
    public static string RequestValue(string contextGuid, string name)
    {
        try
        {
            if (string.IsNullOrEmpty(name))
                return "";

            ADDRepeate(name);

            if (LstCach.ContainsKey(name))
            {
                return LstCach[name];
            }
            else
            {
                string rtn = RetriveFromDataBase(contextGuid, name);
                // The empty string for a missing setting is cached too, so later requests for that
                // name skip the database.
                LstCach.TryAdd(name, rtn);
                return rtn;
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            return "";
        }
    }

    public static object ADDRepeate(string name)
    {
        try
        {
            Lst[name] = Lst.GetOrAdd(name, 0) + 1;

            // With Max at 20, the 21st request makes the count 21. Report then removes the entry
            // and logs "Count: 21", and the next request starts again at 1.
            if (Lst[name] > Max)
            {
                Report(name);
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
        return 0;
    }

    private static void Report(string name)
    {
        try
        {
            Lst.TryRemove(name, out int n);
            WebErrorLog.ErrorLogInstance.StartLog(new Exception("استفاده بیش از اندازه از متغییر ها" + name + " Count: " + n), "");
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
    }
}
