/*
 * Records credit and debit entries for a user and reads them back. SaveAsync inserts one entry
 * inside a transaction, and GetListUserAsync runs a per-user query and maps each row through
 * ReadCls. The computed DateSh and Time properties present the stored DateM. Failures are logged
 * and come back as false or as whatever list has been gathered so far.
 */
using System.Threading;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;


namespace WebSmsStandard
{
    public class SMSFinance
    {
        /// <summary>
        /// Defaults to the moment the object is created; ReadCls overwrites it with the stored
        /// date.
        /// </summary>
        public System.DateTime DateM
        {
            get;
            set;
        } = System.DateTime.Now;

        public SMSFinance() { }
        /// <summary>
        /// Only ReadCls sets this, from column 0.
        /// </summary>
        public int ID { get; private set; }
        public int UserID { get; set; }
        public string DateSh
        {
            get
            {
                return PacketParser.Calendar.MiladiToShamsi(DateM);
            }
        }

        /// <summary>
        /// Hour and minute are not zero-padded, so 09:05 yields "9:5" and 14:30 yields "14:30".
        /// </summary>
        public string Time
        {
            get
            {
                return DateM.Hour.ToString() + ":" + DateM.Minute.ToString();
            }
        }

        public string DESCRIPTION { get; set; }
        public short Type { get; set; }
        public int PartID { get; set; }
        public decimal Credit { get; set; }
        public decimal Debit { get; set; }
        /// <summary>
        /// Filled only when reading; SaveAsync takes no such value.
        /// </summary>
        public decimal Rem { get; set; }

        /// <summary>
        /// The single insert runs in a transaction. On failure the transaction is rolled back and
        /// the exception rethrown, then the outer handler logs it and returns false. The scalar
        /// result of the procedure is discarded.
        /// </summary>
        public static async System.Threading.Tasks.Task<bool> SaveAsync(int UserID,
                                                                        System.DateTime DateM,
                                                                        short Type,
                                                                        string DESCRIPTION, int PartID,
                                                                        Decimal Credit, Decimal Debit)
        {
            using (PacketParser.Entities.JaegerMonitor ___jm = new PacketParser.Entities.JaegerMonitor())
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        // The connection is opened before BeginTransaction because a transaction
                        // can only start on an open connection.
                        await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                        using (SqlTransaction tr = cn.BeginTransaction())
                        {
                            using (SqlCommand cmd = new SqlCommand("sp_SMSFinance_Insert", cn, tr))
                            {
                                cmd.CommandType = CommandType.StoredProcedure;
                                cmd.Parameters.Clear();
                                cmd.Parameters.AddWithValue("@UserID", UserID);
                                cmd.Parameters.AddWithValue("@DateM", DateM);
                                cmd.Parameters.AddWithValue("@Type", Type);
                                cmd.Parameters.AddWithValue("@DESCRIPTION", DESCRIPTION);
                                cmd.Parameters.AddWithValue("@PartID", PartID);
                                // Parameters bind by name, so listing Debit before Credit has no
                                // effect on which value lands where.
                                cmd.Parameters.AddWithValue("@Debit", Debit);
                                cmd.Parameters.AddWithValue("@Credit", Credit);
                                try
                                {
                                    cmd.ExecuteScalar();
                                }
                                catch
                                {
                                    tr.Rollback();
                                    throw;
                                }

                                tr.Commit();
                                cn.Close();
                                return true;
                            }
                        }
                    }
                }
                catch (Exception Ex)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(Ex);
                }
                return false;
            }
        }

        /// <summary>
        /// A failure while reading is logged and the rows already read are still returned. To the
        /// caller, a partial list and an empty one look alike.
        /// </summary>
        public static async System.Threading.Tasks.Task<List<SMSFinance>> GetListUserAsync(int UserID)
        {
            List<SMSFinance> Ret = new List<SMSFinance>();
            using (PacketParser.Entities.JaegerMonitor ___jm = new PacketParser.Entities.JaegerMonitor())
            {
                try
                {
                    using (SqlConnection cn = new SqlConnection(ClsConnection.ConnectionString))
                    {
                        await cn.OpenAsync(new CancellationTokenSource(60000).Token);
                        // CommandType is set to StoredProcedure so the parameter binds to the
                        // procedure's argument.
                        using (SqlCommand cmd = new SqlCommand("[sp_SMSFinance_SelectAllUser]", cn))
                        {
                            cmd.CommandType = CommandType.StoredProcedure;
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("@UserID", UserID);
                            using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                            {
                                // Each row becomes one object through ReadCls, which catches its
                                // own errors. A bad row therefore adds a partly filled entry
                                // instead of ending the loop.
                                while (await dr.ReadAsync())
                                    Ret.Add(ReadCls(dr));
                                return Ret;
                            }
                        }
                    }
                }
                catch (Exception Ex)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(Ex);
                }
                return Ret;
            }
        }

        /// <summary>
        /// Columns are taken by position: 0 to 2 for ID, UserID and DateM, and 5 to 10 for the
        /// rest, with 3 and 4 skipped, so the procedure's column order must match. A NULL or
        /// mistyped column throws from its getter. The exception is logged, and the object is
        /// returned with the fields set before that point.
        /// </summary>
        public static SMSFinance ReadCls(SqlDataReader reader)
        {
            using (PacketParser.Entities.JaegerMonitor ___jm = new PacketParser.Entities.JaegerMonitor())
            {
                SMSFinance Ret = new SMSFinance();
                try
                {
                    Ret.ID = reader.GetInt32(0);
                    Ret.UserID = reader.GetInt32(1);
                    Ret.DateM = reader.GetDateTime(2);
                    Ret.Type = reader.GetInt16(5);
                    Ret.DESCRIPTION = reader.GetString(6);
                    Ret.PartID = reader.GetInt32(7);
                    Ret.Debit = reader.GetDecimal(8);
                    Ret.Credit = reader.GetDecimal(9);
                    Ret.Rem = reader.GetDecimal(10);
                    return Ret;
                }
                catch (Exception Ex)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(Ex);
                    return Ret;
                }
            }
        }
    }
}
