/*
 * Reads and writes rows of an LK renewal table through stored procedures on the local connection.
 * The public SaveAsync inserts one renewal record. It catches and logs failures and reports them
 * as false, while cancellation still propagates. GetAllAsync returns the rows that the not-saved
 * procedure yields, each mapped by LoadData. ChangeSTAsync then runs the update procedure once per
 * ID over a single open connection. Each database method opens its connection with its own new
 * 60-second token, separate from the caller's token, which governs only command execution and
 * reads.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Department;

namespace PacketParser.Activation
{
    public class CLSLKTamdid
    {
        /// <summary>
        /// Delegates to the private overload with the local connection string and
        /// CancellationToken.None. That overload logs and rethrows any non-cancellation error, so
        /// this catch logs the same error again under a fixed tag and then turns it into false.
        /// </summary>
        public static async Task<bool> SaveAsync(long LKS, decimal Price, DateTime DateExpire, string TranInfo)
        {
            var line=0;
            try
            {
                return await SaveAsync(LKS, Price, DateExpire, TranInfo, ConnectionString.LocalConnection, CancellationToken.None).ConfigureAwait(false);
            }
            catch (OperationCanceledException) 
            {
                throw;
            }
            catch (Exception e)
            {
                e.HandleSqlUserCancelledException();
                WebErrorLog.Instance.StartLog(e, $"xxxxxxxxxxxx1/Line:{line}");
                return false;
            }
        }
        /// <summary>
        /// Binds the four values to the insert procedure and returns true once it has executed. The
        /// line variable records the last step reached, so a failure while opening or executing is
        /// logged as Line:10, together with all four argument values. The error is then rethrown,
        /// and the caller decides the result.
        /// </summary>
        static async Task<bool> SaveAsync(long LKS, decimal Price, DateTime DateExpire, string TranInfo,string connectionString, CancellationToken token)
        {
            using var _ = new JaegerMonitor();
            var line=0;
            try
            {
                using (var cn =
                    new SqlConnection(connectionString))
                {
                    line = 2;
                    using (var cmd = new SqlCommand("[sp_LKTamdid_Insert]", cn))
                    {
                        line = 3;
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@LKSerial", LKS);
                        line = 5;
                        cmd.Parameters.AddWithValue("@Price", Price);
                        cmd.Parameters.AddWithValue("@TODate", DateExpire);
                        cmd.Parameters.AddWithValue("@TranInfo", TranInfo);
                        line = 10;
                        await cn.OpenAsync(new CancellationTokenSource(60000).Token).ConfigureAwait(false);
                        await cmd.ExecuteNonQueryAsync(token).ConfigureAwait(false);
                        line = 15;
                        cn.Close();
                        line = 16;
                        return true;
                    }
                }
            }
            catch (OperationCanceledException) 
            {
                throw;
            }
            catch (Exception e)
            {
                e.HandleSqlUserCancelledException();
                WebErrorLog.Instance.StartLog(e,
                    $"Line:{line}//LKS:{LKS}//Price:{Price}//DateExpire:{DateExpire}//TranInfo:{TranInfo}");
                throw;
            }
        }

        /// <summary>
        /// Collects every row from the not-saved procedure into a list, which is empty when there
        /// are none. A mapping failure in LoadData is logged there and again here before it
        /// propagates.
        /// </summary>
        public static async Task<List<LKTamdid>> GetAllAsync(CancellationToken token)
        {
            using var _ = new JaegerMonitor();
            try
            {
                using (var cn =
                    new SqlConnection(ConnectionString.LocalConnection))
                {
                    using (var cmd = new SqlCommand("[sp_LKtamdid_NotSaved]", cn))
                    {
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        await cn.OpenAsync(new CancellationTokenSource(60000).Token).ConfigureAwait(false);
                        using var dr = await cmd.ExecuteReaderAsync(token).ConfigureAwait(false);
                        var list = new List<LKTamdid>();
                        while (await dr.ReadAsync(token).ConfigureAwait(false)) list.Add(LoadData(dr));

                        dr.Close();
                        cn.Close();
                        return list;
                    }
                }
            }
            catch (OperationCanceledException) 
            {
                throw;
            }
            catch (Exception e)
            {
                e.HandleSqlUserCancelledException();
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }

        /// <summary>
        /// Maps one reader row by column name with direct casts. A NULL in ID, DateM, Price,
        /// ToDate, SaveOnServer, GUID or lastTransfer throws InvalidCastException. LKSerial goes
        /// through its string form and Utilities.ParseToLong, and TranInfo becomes an empty string
        /// when NULL.
        /// </summary>
        static LKTamdid LoadData(SqlDataReader dr)
        {
            try
            {
                var lkTamdid = new LKTamdid
                {
                    ID = (int) dr["ID"],
                    LKSerial = Utilities.ParseToLong(dr["LKSerial"].ToString()),
                    DateM = (DateTime) dr["DateM"],
                    Price = (decimal) dr["Price"],
                    TODate = (DateTime) dr["ToDate"],
                    TranInfo = dr["TranInfo"].ToString(),
                    SaveOnServer = (bool) dr["SaveOnServer"],
                    GUID = (Guid) dr["GUID"],
                    LastTransfer = (DateTime) dr["lastTransfer"]
                };
                return lkTamdid;
            }
            catch (OperationCanceledException) 
            {
                throw;
            }
            catch (Exception e)
            {
                e.HandleSqlUserCancelledException();
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }

        public static async Task<bool> ChangeSTAsync(List<int> ListID,  CancellationToken token = default)
        {
            try
            {
                using (var cn =
                    new SqlConnection(ConnectionString.LocalConnection))
                {
                    using (var cmd = new SqlCommand("[sp_LKTamdid_UpDate]", cn))
                    {
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        await cn.OpenAsync(new CancellationTokenSource(60000).Token).ConfigureAwait(false);
                        foreach (var item in ListID)
                        {
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("@ID", item);
                            await cmd.ExecuteNonQueryAsync(token).ConfigureAwait(false);
                        }

                        cn.Close();
                        return true;
                    }
                }
            }
            catch (OperationCanceledException) 
            {
                throw;
            }
            catch (Exception e)
            {
                e.HandleSqlUserCancelledException();
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }
    }
}
