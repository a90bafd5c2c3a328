/*
 * Loads the full attendance calendar through one stored procedure and maps each row to a
 * WebTaghvim, using the shared singleton Instance. GetCalendarLst drives the reader, and
 * WebCalendarItem converts the current row. A mapping error is logged and the partly filled item
 * is still added. A connection or query error is logged with a progress marker and rethrown.
 */
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using WebHesabDAL;

namespace BridaDor.bussiness.Attendance.Calendar
{
    public class ClsTaghvim
    {
        public static ClsTaghvim Instance => NestedCalendar.Instance;
        class NestedCalendar
        {
            static NestedCalendar() { }
            internal static readonly ClsTaghvim Instance = new ClsTaghvim();
        }
        /// <summary>
        /// Properties are set in column order, so if a cast throws, the fields before it are kept
        /// and the rest stay at their defaults. The Guid is new on every call, so reading the same
        /// row twice yields two different ids.
        /// </summary>
        WebTaghvim WebCalendarItem(SqlDataReader dr)
        {
            WebTaghvim cl = new WebTaghvim();
            try
            {
                cl.Guid = Guid.NewGuid();
                if (dr["DateM"].ToString() != DBNull.Value.ToString())
                    cl.DateM = (System.DateTime)dr["DateM"];
                if (dr["Monasebat"].ToString() != DBNull.Value.ToString())
                    cl.Monasebat = dr["Monasebat"].ToString();
                if (dr["Description"].ToString() != DBNull.Value.ToString())
                    cl.Description = dr["Description"].ToString();
                if (dr["STRasmi"].ToString() != DBNull.Value.ToString())
                    cl.STRasmi = (System.Boolean)dr["STRasmi"];
                if (dr["Modified"].ToString() != DBNull.Value.ToString())
                    cl.Modified = (System.DateTime)dr["Modified"];
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
            return cl;
        }
        /// <summary>
        /// دریافت   تقویم
        /// </summary>
        public List<WebTaghvim> GetCalendarLst()
        {
            using (JaegerMonitor jm = new JaegerMonitor())
            {
                List<WebTaghvim> lst = new List<WebTaghvim>();
                // Progress marker for the log: for example, an exception while opening the
                // connection is logged as line: 2, and one while reading rows as line: 4.
                int LocalErr = 0;

                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand cmd = new SqlCommand("[Sp_Att_Calendar_SelectAll]", cn);
                        LocalErr = 1;
                        cmd.CommandType = CommandType.StoredProcedure;

                        LocalErr = 2;
                        cn.Open();

                        LocalErr = 3;
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            LocalErr = 4;
                            while (dr.Read())
                                lst.Add(WebCalendarItem(dr));
                            LocalErr = 5;
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "line: " + LocalErr);
                    // Rethrowing leaves failure handling to the caller; unlike the buffer packet
                    // reads, no null or partial list is returned.
                    throw;
                }
                return lst;
            }
        }
    }
}
