/*
 * Reads the SMS operations log. GetAll runs sp_SMS_Log_SelectAll and maps each row through
 * LoadData into an SMSLog. A row that fails to map is logged and skipped. A failure of the
 * connection or the query is logged and returned as an error in the result. DateSH is derived from
 * DateM, not read from the row.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace PayamakDAL.Business
{
    /// <summary>
    /// A row of the SMS program's operations log (SMS_Log: what was done to which part, by whom, when), with the columns
    /// DAL.SMS_Log writes; the log control lists them and filters them by part name and description.
    /// </summary>
    public class SMSLog
    {
        public int ID { get; set; }
        public int PartID { get; set; }
        public string PartName { get; set; } = "";
        public short PartType { get; set; }
        public string Title { get; set; } = "";
        public string Description { get; set; } = "";
        /// <summary>
        /// New instances get the local current time; LoadData overwrites it with the row's DateM
        /// column.
        /// </summary>
        public DateTime DateM { get; set; } = DateTime.Now;
        /// <summary>
        /// Computed from DateM by Calendar.MiladiToShamsi on every read, so it follows any change
        /// to DateM and has nothing stored of its own.
        /// </summary>
        public string DateSH => Calendar.MiladiToShamsi(DateM);
        public short UserID { get; set; }
        public string Ser_Old { get; set; } = "";
        public string Ser_New { get; set; } = "";
        public short Action { get; set; }
        public string ActionName { get; set; } = "";
        public short Part { get; set; }

        /// <summary>
        /// The unboxing casts need exact column types: ID and PartID must be int, and PartType,
        /// userID, Action and Part must be smallint. A different type, or DBNull in a cast column,
        /// throws InvalidCastException, which the catch turns into null.
        /// </summary>
        private static SMSLog LoadData(SqlDataReader dr)
        {
            try
            {
                return new SMSLog
                {
                    ID = (int)dr["ID"],
                    PartID = (int)dr["PartID"],
                    PartName = dr["PartName"].ToString(),
                    PartType = (short)dr["PartType"],
                    Title = dr["Title"].ToString(),
                    Description = dr["Description"].ToString(),
                    DateM = (DateTime)dr["DateM"],
                    UserID = (short)dr["userID"],
                    Ser_Old = dr["Ser_Old"].ToString(),
                    Ser_New = dr["Ser_New"].ToString(),
                    Action = (short)dr["Action"],
                    ActionName = dr["ActionName"].ToString(),
                    Part = (short)dr["Part"]
                };
            }
            catch (Exception ex)
            {
                ex.StartLog();
                // Null tells GetAll to skip this row, and the remaining rows are still read.
                return null;
            }
        }

        public static async Task<ReturnedSaveFuncInfoWithValue<List<SMSLog>>> GetAll(CancellationToken token)
        {
            // The list is created before the query, so value is never null, even when opening the
            // connection fails.
            var ret = new ReturnedSaveFuncInfoWithValue<List<SMSLog>> { value = new List<SMSLog>() };
            try
            {
                using (var cn = new SqlConnection(ClsConnection.ConnectionString))
                using (var cmd = new SqlCommand("[sp_SMS_Log_SelectAll]", cn) { CommandType = System.Data.CommandType.StoredProcedure })
                {
                    // The token can cancel opening, executing and each read. A cancellation is
                    // caught below like any other failure and returned as an error, not thrown.
                    await cn.OpenAsync(token);
                    using (var dr = await cmd.ExecuteReaderAsync(token))
                        while (await dr.ReadAsync(token))
                        {
                            var log = LoadData(dr);
                            if (log != null) ret.value.Add(log);
                        }
                }
            }
            catch (Exception ex)
            {
                ex.StartLog();
                // Rows added before the failure stay in value, so a caller that ignores the error
                // sees a partial list.
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
