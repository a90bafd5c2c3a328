/*
 * Stores and looks up user-to-department ID pairs through stored procedures and one plain SQL
 * delete on Web_UDep, keeping two static in-memory maps from user ID to department ID. SelectDepID
 * reads and fills the concurrent map, while GetDef_Department reads and fills the public
 * dictionary. The two maps are independent, so a user can be cached in one and not the other. Save
 * clears the user from both maps after the database write, Delete clears only the concurrent map,
 * and DeleteByDepID touches neither. Every static method runs inside a JaegerMonitor scope.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using WebHesabDAL;

namespace BridaDor.bussiness
{
    public class CLSUDep
    {
        /// <summary>
        /// Only SelectDepID reads or fills this map. A cached value of 0 or less counts as a miss,
        /// so users without a department are queried again on every call.
        /// </summary>
        private static ConcurrentDictionary<int, short> UserId2DepId = new ConcurrentDictionary<int, short>();
        /// <summary>
        /// Only GetDef_Department reads or fills this map. Any cached value, including 0, is
        /// returned without a database call, and only Save removes entries.
        /// </summary>
        public static Dictionary<int, short> Buffer_UDep = new Dictionary<int, short>();
        public CLSUDep()
        {
        }

        /// <summary>
        /// Drops the user from both caches after the stored procedure runs, so the next lookup
        /// reads the database again.
        /// </summary>
        public static void Save(int UserId, short DepId)
        {
            using (JaegerMonitor MJMntr = new JaegerMonitor())
            {
                try
                {
                    using (SqlConnection SqlCon = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand SQLCmd = new SqlCommand("sp_Web_UDep_Save", SqlCon);
                        SQLCmd.Parameters.AddWithValue("@UserID", UserId);
                        SQLCmd.Parameters.AddWithValue("@DepID", DepId);
                        SQLCmd.CommandType = CommandType.StoredProcedure;
                        SqlCon.Open();
                        SQLCmd.ExecuteNonQuery();
                        SqlCon.Close();
                        UserId2DepId.TryRemove(UserId, out _);
                        Buffer_UDep.Remove(UserId);

                    }

                }
                catch (Exception ex)
                {
                    // Errors are logged and swallowed, so callers get no sign that the save
                    // failed. Caches are cleared only after a successful save.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }
        }


        /// <summary>
        /// The cache entry is removed before the database call, so it is gone even if the delete
        /// then fails. Errors are logged and rethrown, so true is the only value ever returned.
        /// </summary>
        public static bool Delete(int UserId, short DepId)
        {
            using (JaegerMonitor MJMntr = new JaegerMonitor())
            {
                try
                {
                    UserId2DepId.TryRemove(UserId, out _);
                    using (SqlConnection SqlCon = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand SQLCmd = new SqlCommand("sp_Web_UDep_DeleteRow", SqlCon);
                        SQLCmd.Parameters.AddWithValue("@UserID", UserId);
                        SQLCmd.Parameters.AddWithValue("@DepID", DepId);
                        SQLCmd.CommandType = CommandType.StoredProcedure;
                        SqlCon.Open();
                        SQLCmd.ExecuteNonQuery();

                    }
                    return true;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }


        /// <summary>
        /// Removes every row for the department with a parameterized text command. No cache entry
        /// is cleared here.
        /// </summary>
        public static ReturnedSaveFuncInfo DeleteByDepID(short DepId)
        {
            ReturnedSaveFuncInfo ReturnedInfo = new ReturnedSaveFuncInfo();
            using (JaegerMonitor MJMntr = new JaegerMonitor())
            {
                try
                {
                    using (SqlConnection SqlCon = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand SQLCmd = new SqlCommand("delete from Web_UDep where DepID=@DepID", SqlCon) { CommandType = CommandType.Text };
                        SQLCmd.Parameters.AddWithValue("@DepID", DepId);
                        SqlCon.Open();
                        SQLCmd.ExecuteNonQuery();
                        SqlCon.Close();
                    }
                }
                catch (Exception ex)
                {

                    // The exception is stored in ReturnedInfo but then rethrown, so callers only
                    // receive ReturnedInfo after a successful delete.
                    ReturnedInfo.AddReturnedValue(ex);
                    throw;
                }
                return ReturnedInfo;
            }
        }


        public static short SelectDepID(int UserId)
        {
            using (JaegerMonitor MJMntr = new JaegerMonitor())
            {
                try
                {
                    // Example: cached 7 returns 7 at once. A cached 0 falls through to the query,
                    // and on a miss TryGetValue leaves DepID at 0.
                    if (UserId2DepId.TryGetValue(UserId, out short DepID) && DepID > 0) return DepID;
                    using (SqlConnection SqlCon = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        SqlCommand SQLCmd = new SqlCommand("[sp_Web_UDep_SelectDepID]", SqlCon) { CommandType = CommandType.StoredProcedure };
                        SQLCmd.Parameters.AddWithValue("@UserID", UserId);
                        SqlCon.Open();
                        using (SqlDataReader SQLRead = SQLCmd.ExecuteReader())
                        {
                            // With no row or a NULL value, DepID stays 0. The unboxing cast needs
                            // the column to come back as a 16-bit integer, or it throws
                            // InvalidCastException.
                            if (SQLRead.Read())
                                if (SQLRead[0] != DBNull.Value)
                                    DepID = (short)SQLRead[0];
                            SQLRead.Close();
                            SqlCon.Close();
                        }
                    }
                    // TryAdd never overwrites. If the user was already cached as 0, the fresh
                    // value is returned but not stored.
                    UserId2DepId.TryAdd(UserId, DepID);
                    return DepID;
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
                finally
                {

                }
            }
        }



        public static short GetDef_Department(int UID)
        {
            using (JaegerMonitor MJMntr = new JaegerMonitor())
            {
                try
                {
                    short DepID = -1;
                    if (Buffer_UDep.TryGetValue(UID, out DepID))
                    {
                        return DepID;
                    }
                    // A user with no row gets 0, which is cached and returned.
                    DepID = 0;
                    using (SqlConnection SqlCon = new SqlConnection(ClsConnection.ConnectionString))
                    using (SqlCommand SQlCmd = new SqlCommand("sp_Web_UDep_SelectRowByUserID", SqlCon))
                    {
                        SQlCmd.Parameters.AddWithValue("UserID", UID);

                        SQlCmd.CommandType = CommandType.StoredProcedure;
                        SqlCon.Open();
                        using (SqlDataReader SQLR = SQlCmd.ExecuteReader())
                        {
                            // Reads the second column as text and parses it. A value that is not a
                            // number in short range makes short.Parse throw, which is logged and
                            // rethrown.
                            if (SQLR.Read())
                                DepID = short.Parse(SQLR[1].ToString());
                            // The ContainsKey check avoids the duplicate-key exception Add would
                            // raise if another call cached this user first.
                            if (!Buffer_UDep.ContainsKey(UID))
                                Buffer_UDep.Add(UID, DepID);
                            return DepID;

                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }


    }
}
