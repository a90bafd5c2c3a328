/*
 * Stores and reads activation records in a local table through stored procedures, plus one inline
 * count query. A single save goes from the public SaveAsync to a private overload that opens its
 * own connection, then to the innermost overload that binds the record's fields to the insert
 * procedure. That path logs failures with the sender and the record as JSON and returns false
 * instead of throwing. The list overload hands each record to SafeTask.Run and does not await what
 * it returns. All reads share one LoadData mapper, and SaveDeliveryAsync marks delivery one ID at
 * a time.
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
    public class ClsActivationTBL
    {
        /// <summary>
        /// Fills in the local connection string and passes the token through. The returned task
        /// yields false rather than faulting for any exception the private overload catches,
        /// cancellation included.
        /// </summary>
        public static Task<bool> SaveAsync(string sender, ActivationTBL activationTbl, CancellationToken token = default)
        {
            return SaveAsync(sender, activationTbl,ConnectionString.LocalConnection, token);
        }

        /// <summary>
        /// Queues one SafeTask.Run call per record and does not await them. Each queued save logs
        /// its own failure and yields false, as the private overload shows. The foreach variable is
        /// fresh on each iteration, so each lambda captures its own record. Only exceptions raised
        /// directly in this method are logged here and rethrown.
        /// </summary>
        public static async Task SaveAsync(string sender, List<ActivationTBL> tbls, CancellationToken token)
        {
            using var _ = new JaegerMonitor();
            try
            {
                using var cn = new SqlConnection(ConnectionString.LocalConnection);
                await cn.OpenAsync(new CancellationTokenSource(60000).Token).ConfigureAwait(false);
                foreach (var activationTbl in tbls)
                    SafeTask.Run(() => SaveAsync(sender, activationTbl, token));

                cn.Close();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }

        /// <summary>
        /// Catches every exception, including OperationCanceledException. It logs the error with
        /// the sender and the record serialised by ToStringJson and then returns false, so callers
        /// on this path get a boolean instead of the exception.
        /// </summary>
        static async Task<bool> SaveAsync(string sender, ActivationTBL activationTbl, string ConnectionString, CancellationToken token)
        {
            using var _ = new JaegerMonitor();
            try
            {
                using var cn = new SqlConnection(ConnectionString);
                await cn.OpenAsync(new CancellationTokenSource(60000).Token).ConfigureAwait(false);
                await SaveAsync(activationTbl, cn, token).ConfigureAwait(false);
                cn.Close();

                return true;
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e, "Sender:" + sender+ "\r\ndata:" + activationTbl.ToStringJson());
            }

            return false;
        }

        /// <summary>
        /// Replaces null InputMsg, OutputMsg and Number with empty strings, because AddWithValue
        /// with a null value leaves the parameter unsent and the procedure call fails. All other
        /// fields are passed as they are, and the caller owns and opens the connection.
        /// </summary>
        static async Task SaveAsync(ActivationTBL activationTbl, SqlConnection cn, CancellationToken token)
        {
            using var cmd = new SqlCommand("[sp_ActivationTbl_Insert]", cn);
            cmd.CommandType = System.Data.CommandType.StoredProcedure;
            cmd.Parameters.AddWithValue("@InputMsg", activationTbl.InputMsg ?? "");
            cmd.Parameters.AddWithValue("@OutputMsg", activationTbl.OutputMsg ?? "");
            cmd.Parameters.AddWithValue("@Number", activationTbl.Number ?? "");
            cmd.Parameters.AddWithValue("@DateM", activationTbl.DateM);
            cmd.Parameters.AddWithValue("@DateSH", activationTbl.DateSH);
            cmd.Parameters.AddWithValue("ExpiredDateSH", activationTbl.ExpiredDateSH);
            cmd.Parameters.AddWithValue("@LKSerial", activationTbl.LKSerial);
            cmd.Parameters.AddWithValue("@SoftSerial", activationTbl.SoftSerial);
            cmd.Parameters.AddWithValue("@ExpiredDateM", activationTbl.ExpiredDateM);
            cmd.Parameters.AddWithValue("@RefrencedID", activationTbl.RefrencedID);
            cmd.Parameters.AddWithValue("@ST", activationTbl.ST);
            await cmd.ExecuteNonQueryAsync(token).ConfigureAwait(false);
        }

        /// <summary>
        /// Returns every row from the select-all procedure, each mapped by LoadData, or an empty
        /// list when there are none.
        /// </summary>
        public static async Task<List<ActivationTBL>> SelectAllAsync(CancellationToken token)
        {
            using var _ = new JaegerMonitor();
            try
            {
                using var cn = new SqlConnection(ConnectionString.LocalConnection);
                using var cmd = new SqlCommand("[sp_ActivationTbl_SelectAll]", cn);
                await cn.OpenAsync(new CancellationTokenSource(60000).Token).ConfigureAwait(false);
                using var dr = await cmd.ExecuteReaderAsync(token).ConfigureAwait(false);
                var list = new List<ActivationTBL>();
                while (await dr.ReadAsync(token).ConfigureAwait(false))
                    list.Add(LoadData(dr));
                dr.Close();
                cn.Close();
                return list;
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }

        /// <summary>
        /// When no row has the given ID, returns the freshly constructed ActivationTBL rather than
        /// null. Callers therefore have to recognise a missing row by its default field values.
        /// </summary>
        public static async Task<ActivationTBL> LoadDataAsync(int Id, CancellationToken token)
        {
            using var _ = new JaegerMonitor();
            try
            {
                var activationTbl = new ActivationTBL();
                using var cn = new SqlConnection(ConnectionString.LocalConnection);
                using var cmd = new SqlCommand("[sp_ActivationTbl_SelectRow]", cn);
                cmd.Parameters.AddWithValue("@ID", Id);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                await cn.OpenAsync(new CancellationTokenSource(60000).Token).ConfigureAwait(false);
                using var dr = await cmd.ExecuteReaderAsync(token).ConfigureAwait(false);
                if (await dr.ReadAsync(token).ConfigureAwait(false)) activationTbl = LoadData(dr);
                dr.Close();
                cn.Close();
                return activationTbl;
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }

        /// <summary>
        /// ID, DateM, ExpiredDateM, RefrencedID and st are cast directly. They throw on NULL or on
        /// a column of another type; for example, st must come back as smallint to fit the short
        /// cast. The text columns become empty strings when NULL, and LKSerial is parsed from its
        /// string form.
        /// </summary>
        static ActivationTBL LoadData(SqlDataReader dr)
        {
            try
            {
                var activationTbl = new ActivationTBL
                {
                    ID = (int) dr["ID"],
                    InputMsg = dr["InputMsg"].ToString(),
                    OutputMsg = dr["OutputMsg"].ToString(),
                    Number = dr["Number"].ToString(),
                    DateM = (DateTime) dr["DateM"],
                    DateSH = dr["DateSh"].ToString(),
                    ExpiredDateM = (DateTime) dr["ExpiredDateM"],
                    ExpiredDateSH = dr["ExpiredDateSH"].ToString(),
                    LKSerial = Utilities.ParseToLong(dr["LKSerial"].ToString()),
                    SoftSerial = dr["SoftSerial"].ToString(),
                    RefrencedID = (long) dr["RefrencedID"],
                    ST = (short) dr["st"]
                };
                return activationTbl;
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }

        /// <summary>
        /// Returns the rows that the unsent procedure yields, each mapped by LoadData, or an empty
        /// list when none match.
        /// </summary>
        public static async Task<List<ActivationTBL>> GetAll_NotSentAsync(CancellationToken token)
        {
            using var _ = new JaegerMonitor();
            try
            {
                var list = new List<ActivationTBL>();
                using (var cn = new SqlConnection(ConnectionString.LocalConnection))
                {
                    using (var cmd = new SqlCommand("sp_ActivationTbl_SelectAll_Unsents", cn))
                    {
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        await cn.OpenAsync(new CancellationTokenSource(60000).Token).ConfigureAwait(false);
                        using var dr = await cmd.ExecuteReaderAsync(token).ConfigureAwait(false);
                        while (await dr.ReadAsync(token).ConfigureAwait(false))
                            list.Add(LoadData(dr));
                        dr.Close();
                        cn.Close();
                        return list;
                    }
                }
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }


        /// <summary>
        /// Counts rows whose Number and DateSH both match exactly, using an inline parameterised
        /// query. The scalar is read synchronously and parsed back from its string form, so a count
        /// of 3 goes through "3" and returns 3. The method takes no cancellation token, so the
        /// query runs under the command's default timeout.
        /// </summary>
        public static async Task<int> CountRecordAsync(string Number, string DateSh)
        {
            using var _ = new JaegerMonitor();
            try
            {
                using (var cn = new SqlConnection(ConnectionString.LocalConnection))
                {
                    using (var cmd = new SqlCommand("select Count(ID) from ActivationTbl where Number=@Number and DateSH=@DateSH",
                        cn))
                    {
                        cmd.Parameters.AddWithValue("@Number", Number);
                        cmd.Parameters.AddWithValue("@DateSH", DateSh);
                        cmd.CommandType = System.Data.CommandType.Text;
                        await cn.OpenAsync(new CancellationTokenSource(60000).Token).ConfigureAwait(false);
                        var Result = int.Parse(cmd.ExecuteScalar().ToString());
                        cn.Close();
                        return Result;
                    }
                }
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }

        /// <summary>
        /// Runs the delivery procedure once per ID, clearing parameters between calls, so IDs
        /// processed before a failure stay updated. On failure the error is added to ret and
        /// logged, but then rethrown. The returned ReturnedSaveFuncInfo therefore reaches the
        /// caller only on success.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveDeliveryAsync(List<int> ids, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            using var _ = new JaegerMonitor();
            try
            {
                using (var cn = new SqlConnection(ConnectionString.LocalConnection))
                {
                    using (var cmd = new SqlCommand("sp_ActivationTbl_Delived", cn))
                    {
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                        await cn.OpenAsync(new CancellationTokenSource(60000).Token).ConfigureAwait(false);
                        foreach (var id in ids)
                        {
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("ID",id);
                            await cmd.ExecuteNonQueryAsync(token).ConfigureAwait(false);
                        }


                        cn.Close();
                    }
                }
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                ret.AddReturnedValue(e);
                throw;
            }

            return ret;
        }
    }
}
