/*
 * Stores notification records in SQL Server through stored procedures and rebuilds them from
 * result rows. Each static method opens its own connection from the context string's connection
 * string, and SaveAsync decides between insert and update from Id. GetAsync either creates and
 * saves a new record at once, or reads one row through LoadData. Cancellation is rethrown without
 * logging, while any other exception is logged and rethrown, so callers always see the failure.
 */
using PacketParser;
using PacketParser.Entities;
using Serilog; 
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading; 
using System.Threading.Tasks;
using TimeAttendanceDAL.Settings;

namespace TimeAttendanceDAL.Dal.Device
{
    [Serializable]
    [SmartAssembly.Attributes.DoNotPruneType]

    public partial class EventArgsNotify : EventArgs
    {

        public string ContextGuid { get; set; }
        /// <summary>
        /// Only LoadData and the insert branch of SaveAsync assign this; a value of zero or less
        /// marks a record that has not yet been inserted.
        /// </summary>
        public int Id { get; private set; }
        public string Message { get; set; }
        public string Title { get; set; }

        public long ObjectId { get; set; }

        public string NotificationEnumDesc
        {
            get => Utilities.GetDisplay(NotificationEnum);
        }
        public short Secounts { get; set; }
        public bool St { get; set; }

        public DateTime DateM { get; set; }
        public string DateSh
        {
            // Derived on each read from DateM, so it tracks any later change to DateM.
            get => Calendar.MiladiToCalture(DateM);
        }
        public string Time
        {
            // 24-hour form, so 14:05 on any day gives "14:05".
            get => DateM.ToString("HH:mm");
        }
        public bool Check { get; set; }

        /// <summary>
        /// Id is left at its default of zero, so the SaveAsync call below always takes the insert
        /// branch and fills Id from the returned key.
        /// </summary>
        public async static Task<EventArgsNotify> GetAsync(string contextGuid, long objId, string message, string title, NotificationEnum notificationEnum, short secounts = 3, CancellationToken token = new())
        {
            try
            {
                EventArgsNotify ret = new()
                {
                    ContextGuid = contextGuid,
                    Message = message,
                    Title = title,
                    NotificationEnum = notificationEnum,
                    Secounts = secounts,
                    ObjectId = objId,
                };
                await ret.SaveAsync(token);
                return ret;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// When no row matches, the returned object still carries ContextGuid but keeps Id at zero,
        /// so a later SaveAsync on it inserts a new row instead of updating.
        /// </summary>
        public async static Task<EventArgsNotify> GetAsync(string contextGuid, int id, CancellationToken token)
        { 
            EventArgsNotify ret = new() { ContextGuid = contextGuid };
            try
            {
                using SqlConnection cn = new(contextGuid.GetSqlConnectionString());
                using SqlCommand cmd = new("sp_EventArgsNotify_SelectRow", cn);
                cmd.Parameters.AddWithValue("Id", id);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                await cn.OpenAsync(token);
                using SqlDataReader dr = cmd.ExecuteReader();
                // Only the first row is read; any further rows are ignored.
                if (await dr.ReadAsync(token))
                {
                    ret.LoadData(dr);
                }
                cn.Close();
                return ret;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Expects the reader to be on a row that has all nine named columns; a missing column
        /// makes the indexer throw, and the error is logged and rethrown.
        /// </summary>
        void LoadData(SqlDataReader dr)
        {
            try
            {
                // A column whose text matches that of DBNull is skipped, and the property keeps
                // its earlier value. Each cast unboxes, so the column type must match exactly: Id
                // and ObjectId int, Secounts short, St bool, DateM DateTime.
                if (dr["Id"].ToString() != DBNull.Value.ToString()) Id = (int)dr["Id"];
                if (dr["Message"].ToString() != DBNull.Value.ToString()) Message = dr["Message"].ToString();
                if (dr["Title"].ToString() != DBNull.Value.ToString()) Title = dr["Title"].ToString();
                // The value is unboxed as int and then widened to the long property, so a bigint
                // column here would throw.
                if (dr["ObjectId"].ToString() != DBNull.Value.ToString()) ObjectId = (int)dr["ObjectId"];
                if (dr["NotificationEnum"].ToString() != DBNull.Value.ToString()) NotificationEnum = (NotificationEnum)dr["NotificationEnum"];
                if (dr["Secounts"].ToString() != DBNull.Value.ToString()) Secounts = (short)dr["Secounts"];
                if (dr["St"].ToString() != DBNull.Value.ToString()) St = (bool)dr["St"];
                if (dr["DateM"].ToString() != DBNull.Value.ToString()) DateM = (DateTime)dr["DateM"];
                if (dr["StatusNotify"].ToString() != DBNull.Value.ToString()) StatusNotify = (EventNotifyEnumType)dr["StatusNotify"];
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception x)
            {
                Log.Error(x, "");
                throw;
            }
        }

        /// <summary>
        /// Returns true on success and never returns false; failures reach the caller as
        /// exceptions.
        /// </summary>
        public async Task<bool> SaveAsync(CancellationToken token)
        { 
            try
            {
                using SqlConnection cn = new(ContextGuid.GetSqlConnectionString());
                using SqlCommand cmd = new("", cn) { CommandType = System.Data.CommandType.StoredProcedure };
                {
                    // The shared parameters are added before the procedure is chosen, so both
                    // insert and update receive them.
                    cmd.Parameters.AddWithValue("Message", Message.FixString());
                    cmd.Parameters.AddWithValue("Title", Title.FixString());
                    cmd.Parameters.AddWithValue("ObjectId", ObjectId);
                    cmd.Parameters.AddWithValue("NotificationEnum", NotificationEnum);
                    cmd.Parameters.AddWithValue("Secounts", Secounts);
                    // Sent as text, "True" or "False", not as a bit value.
                    cmd.Parameters.AddWithValue("St", St.ToString());
                    cmd.Parameters.AddWithValue("DateM", DateM);
                    cmd.Parameters.AddWithValue("StatusNotify", StatusNotify);
                    await cn.OpenAsync(token);
                    // Zero or negative Id means insert; the procedure's scalar result is parsed
                    // into Id, and Id stays unchanged when the result is null.
                    if (Id <= 0)
                    {
                        cmd.CommandText = "dbo.sp_EventArgsNotify_Insert";
                        object? o = await cmd.ExecuteScalarAsync(token);
                        if (o != null) Id = o.ToString().ParseToInt();
                    }
                    else
                    {
                        cmd.CommandText = "dbo.sp_EventArgsNotify_Update";
                        // Only the update procedure receives Id.
                        cmd.Parameters.AddWithValue("Id", Id);
                        // The affected-row count is not checked, so an Id with no matching row
                        // still returns true.
                        int r = await cmd.ExecuteNonQueryAsync(token);
                    }
                    cn.Close();
                    return true;
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception x)
            {
                Log.Error(x, "");
                throw;
            }
        }

        /// <summary>
        /// Only notify.Id is sent, so an unsaved record with Id zero is passed as zero.
        /// </summary>
        public async static Task<bool> DeleteAsync(string contextGuid, EventArgsNotify notify, CancellationToken token)
        {
            try
            {
                using SqlConnection cn = new(contextGuid.GetSqlConnectionString());
                using SqlCommand cmd = new("[dbo].[sp_EventArgsNotify_DeleteRow]", cn)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                };
                cmd.Parameters.AddWithValue("Id", notify.Id);
                await cn.OpenAsync(token);
                await cmd.ExecuteNonQueryAsync(token);
                cn.Close(); 
                return true;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            } 
        }

        public async static Task<List<EventArgsNotify>> SelectAllAsync(string contextGuid, DateTime date1, DateTime date2, EventNotifyEnumType statusNotify, CancellationToken token)
        {
            List<EventArgsNotify> ret = new();
            try
            {
                using SqlConnection cn = new(contextGuid.GetSqlConnectionString());
                using SqlCommand cmd = new("[sp_EventArgsNotify_SelectAll]", cn) { CommandType = System.Data.CommandType.StoredProcedure };

                {
                    // With a date after the configured minimum, the range is sent and statusNotify
                    // is replaced by one fixed enum member, so the caller's status is ignored.
                    // Otherwise, only the caller's status is sent and no dates go to the
                    // procedure.
                    if (date1 > ConstantValues.MinDateM)
                    {
                        cmd.Parameters.AddWithValue("date1", date1);
                        cmd.Parameters.AddWithValue("date2", date2);
                        cmd.Parameters.AddWithValue("statusNotify", EventNotifyEnumType.کسی_دیده_نشده_21);
                    }
                    else
                        cmd.Parameters.AddWithValue("statusNotify", statusNotify);
                    await cn.OpenAsync(token);
                    using SqlDataReader dr = await cmd.ExecuteReaderAsync(token);
                    while (await dr.ReadAsync(token)) ret.Add(new EventArgsNotify(contextGuid, dr));
                    cn.Close();
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return ret;
        }

              
        /// <summary>
        /// Returns the procedure's scalar parsed as an int, or 0 when the result is null.
        /// </summary>
        public async static Task<int> CountAllAsync(string contextGuid, EventNotifyEnumType statusNotify, CancellationToken token)
        {
            try
            {
                using SqlConnection cn = new(contextGuid.GetSqlConnectionString());
                using SqlCommand cmd = new("[sp_EventArgsNotify_CountAll]", cn)
                {
                    CommandType = System.Data.CommandType.StoredProcedure
                };
                cmd.Parameters.AddWithValue("statusNotify", statusNotify);
                await cn.OpenAsync(token);
                object? retval = await cmd.ExecuteScalarAsync(token);
                cn.Close();
                if (retval != null) return retval.ToString().ParseToInt();
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return 0;

        }
    }
}
