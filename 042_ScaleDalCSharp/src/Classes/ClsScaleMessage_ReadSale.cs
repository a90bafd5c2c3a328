/*
 * Queues and manages scale "read sale" message rows in SQL Server through stored procedures. The
 * public insert helpers build ClsScaleMessage_ReadSale objects, by matching scales, by a
 * descending member range or by an ascending member range. They funnel into the connection-taking
 * InsertAsync, which writes one row and stores the returned key on the item. Get and GetAll
 * rebuild objects from a SqlDataReader through LoadData; Delete and ReadSaleJamande run procedures
 * without reading rows back. Each method catches its own exceptions, logs them and records them in
 * the returned result object instead of rethrowing.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale.Entities;
using PacketParser.Scale.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace ScaleDal_CSharp.Classes
{
    /// <summary>
    /// Each instance is one row of the scale read-sale message table; its static methods take a
    /// connection string or an open connection per call and keep no shared state.
    /// </summary>
    public class ClsScaleMessage_ReadSale : BaseScaleMessage_ReadSale
    {
        // Constructor from SqlDataReader
        public ClsScaleMessage_ReadSale(SqlDataReader dr)
        {
            // LoadData swallows its own errors, so a bad row yields a partly filled object rather
            // than an exception.
            LoadData(dr);
        }

        // Default constructor
        public ClsScaleMessage_ReadSale() : base()
        {
        }

        // Constructor with parameters
        public ClsScaleMessage_ReadSale(int memId, DateTime dateM, short count, string scaleNo, short priority, int x)
            : base(memId, dateM, count, scaleNo, priority, x)
        {
        }

        /// <summary>
        /// Queues a message for every known scale whose ScaleId equals scaleNumber, or for every
        /// scale when scaleNumber is zero or negative; for example 3 targets only the scale with
        /// ScaleId 3, while 0 targets all of them.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> InsertAsync(int scaleNumber, int memId, string factorNo, string dateSh, short count, decimal sum,
          string connectionString)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                ReturnedSaveFuncInfoWithValue<List<IScaleInfo>> retListScale;

                // The scale list is fetched synchronously before any insert, and its errors are
                // merged into the result.
                retListScale = ClsScaleInfo.ListAll(connectionString);

                ret.AddReturnedValue(retListScale);

                // A null result or a null list makes the loop run zero times, so nothing is
                // inserted.
                foreach (IScaleInfo scaleInfo in retListScale?.value ?? new List<IScaleInfo>())
                {
                    if (scaleInfo != null)
                    {
                        if (scaleNumber == scaleInfo.ScaleId || scaleNumber <= 0)
                        {
                            // Every queued message gets the current time, priority 1 and the given
                            // count; ScaleId is taken from the scale's Id, not from scaleNumber.
                            var scaleMessage = new ClsScaleMessage_ReadSale
                            {
                                Count = count,
                                DateM = DateTime.Now,
                                ScaleId = scaleInfo.Id,
                                MemId = memId,
                                Priority = (short)1
                            };

                            // Each match goes through the connection-string overload, so each
                            // insert opens and closes its own connection.
                            ret.AddReturnedValue(await InsertAsync(scaleMessage, connectionString));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // This path logs through Serilog with an empty message, unlike the other methods,
                // which use WebErrorLog.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Opens a connection just for this one item and hands it to the connection-taking
        /// overload, whose outcome is merged into this result.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> InsertAsync(IScaleMessage_ReadSale item, string connectionString)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                using (var cn = new SqlConnection(connectionString))
                {
                    await cn.OpenAsync();

                    res.AddReturnedValue(await InsertAsync(cn, item));

                    cn.Close();
                }
            }
            catch (Exception x)
            {
                res.AddReturnedValue(x);
                WebErrorLog.ErrorLogInstance.StartLog(x);
            }

            return res;
        }

        /// <summary>
        /// Inserts the items one after another on a single shared connection. A failed item is
        /// caught inside the inner InsertAsync, so the loop goes on with the rest. Only open or
        /// enumeration failures reach this catch.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> InsertBatchAsync(IEnumerable<IScaleMessage_ReadSale> sales, string connectionString)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                using (var cn = new SqlConnection(connectionString))
                {
                    // The connection opens even when sales is empty.
                    cn.Open();

                    foreach (var item in sales)
                    {
                        res.AddReturnedValue(await InsertAsync(cn, item));
                    }

                    cn.Close();
                }
            }
            catch (Exception x)
            {
                res.AddReturnedValue(x);
                WebErrorLog.ErrorLogInstance.StartLog(x);
            }

            return res;
        }

        /// <summary>
        /// Requires an already open connection and never closes it; ownership stays with the
        /// caller. Failures are logged and recorded, not thrown.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> InsertAsync(SqlConnection cn, IScaleMessage_ReadSale item)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                using (var cmd = new SqlCommand("sp_Scale_Message_ReadSale_Insert", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("ScaleID", item.ScaleId);
                    cmd.Parameters.AddWithValue("MemID", item.MemId);
                    cmd.Parameters.AddWithValue("Count", item.Count);
                    cmd.Parameters.AddWithValue("DateM", item.DateM);
                    cmd.Parameters.AddWithValue("Priority", item.Priority);

                    // ExecuteScalar returns null when the procedure yields no rows, which leaves
                    // item.Id unchanged.
                    object val = await cmd.ExecuteScalarAsync();

                    if (val != null)
                    {
                        // The cast needs a boxed int in the first column of the first row; a
                        // DBNull or another numeric type throws and is recorded by the catch
                        // below.
                        item.Id = (int)val;
                    }
                }
            }
            catch (Exception x)
            {
                res.AddReturnedValue(x);
                WebErrorLog.ErrorLogInstance.StartLog(x);
            }

            return res;
        }

        // Load data from SqlDataReader
        private void LoadData(SqlDataReader dr)
        {
            try
            {
                // A closed reader leaves every field at its default value.
                if (dr.IsClosed)
                {
                    return;
                }

                Id = (int)dr["ID"];
                MemId = (int)dr["MemID"];
                DateM = (DateTime)dr["DateM"];

                // ScaleID goes through string parsing, so a DBNull becomes an empty string first
                // rather than failing a direct cast.
                ScaleId = Utilities.ParseToInt(dr["ScaleID"].ToString(), 0);

                // These direct casts need smallint columns; a mismatch or DBNull throws, and
                // fields assigned before that point keep their values.
                Priority = (short)dr["Priority"];
                Count = (short)dr["Count"];
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        // Select a ScaleMessage_ReadSale by ID
        public static ReturnedSaveFuncInfoWithValue<IScaleMessage_ReadSale> Get(int id, string connectionString)
        {
            var res = new ReturnedSaveFuncInfoWithValue<IScaleMessage_ReadSale>();

            try
            {
                // A null or empty connection string returns early with an error message that
                // includes the string itself.
                if (string.IsNullOrEmpty(connectionString))
                {
                    res.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);

                    return res;
                }

                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("sp_Scale_Message_ReadSale_SelectRow", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;

                        cmd.Parameters.AddWithValue("@ID", id);

                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            // Each row read overwrites value, so with several rows the last one
                            // wins, and with none value stays null.
                            while (dr.Read())
                            {
                                res.value = new ClsScaleMessage_ReadSale(dr);
                            }

                            dr.Close();

                            cn.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                res.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return res;
        }

        // Delete a ScaleMessage_ReadSale
        public static ReturnedSaveFuncInfo Delete(int id, string connectionString)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    res.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);

                    return res;
                }

                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("sp_Scale_Message_ReadSale_DeleteRow", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        cmd.Parameters.AddWithValue("@ID", id);

                        cn.Open();
                        // The affected row count is not checked, so deleting a missing ID still
                        // reports no error.
                        cmd.ExecuteNonQuery();
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                res.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return res;
        }

        // Select all ScaleMessage_ReadSale
        public static ReturnedSaveFuncInfoWithValue<List<IScaleMessage_ReadSale>> GetAll(string connectionString)
        {
            var res = new ReturnedSaveFuncInfoWithValue<List<IScaleMessage_ReadSale>>();

            // The list is created before the try, so callers get an empty list, not null, on early
            // return or error.
            res.value = new List<IScaleMessage_ReadSale>();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    res.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);

                    return res;
                }

                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("sp_Scale_Message_ReadSale_SelectAll", cn) { CommandType = CommandType.StoredProcedure })
                    {
                        cn.Open();
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                res.value.Add(new ClsScaleMessage_ReadSale(dr));
                            }

                            dr.Close();

                            cn.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                res.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return res;
        }

        public static async Task<ReturnedSaveFuncInfo> ReadSalesAsync(int top, int countDown, string scaleNo, string connectionString)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                List<ClsScaleMessage_ReadSale> sales = new List<ClsScaleMessage_ReadSale>();

                // Counts down from top through top - countDown + 1; top 10 and countDown 3 produce
                // members 10, 9 and 8, while a countDown of zero or less produces none.
                for (int i = top; i >= top - countDown + 1; i--)
                    sales.Add(new ClsScaleMessage_ReadSale(i, DateTime.Now, 1, scaleNo, 1, 2));

                // Every message is built with count 1, priority 1, the current time and the given
                // scaleNo, then written as one batch on a shared connection.
                res.AddReturnedValue(await InsertBatchAsync(sales, connectionString));
            }
            catch (Exception ex)
            {
                res.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return res;
        }


        /// <summary>
        /// Runs the procedure for one scale over the date range d1 to d2; it reads no rows back, so
        /// the result only carries errors.
        /// </summary>
        public static ReturnedSaveFuncInfo ReadSaleJamande(DateTime d1, DateTime d2, int scaleId, string connectionString)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    // Same early exit as Get when the connection string is null or empty.
                    res.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);

                    return res;
                }

                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("[sp_Scale_Message_ReadSale_Jamandeh]", cn)
                    {
                        CommandType = CommandType.StoredProcedure
                    })
                    {
                        cmd.Parameters.AddWithValue("@ScaleID", scaleId);
                        cmd.Parameters.AddWithValue("@Date1", d1);
                        cmd.Parameters.AddWithValue("@Date2", d2);

                        cn.Open();

                        cmd.ExecuteNonQuery();

                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                res.AddReturnedValue(ex);

                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return res;
        }


        public static async Task<ReturnedSaveFuncInfo> ReadSaleJamandeAsync(int memId1, int memId2, int scaleId, string connectionString)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                List<ClsScaleMessage_ReadSale> sales = new List<ClsScaleMessage_ReadSale>();

                // Covers memId1 inclusive up to memId2 exclusive; 5 and 8 give members 5, 6 and 7,
                // and memId2 <= memId1 gives none.
                for (int i = memId1; i < memId2; i++)
                    sales.Add(new ClsScaleMessage_ReadSale(i, DateTime.Now, 1, scaleId.ToString(), 1, 1));

                // The scale id is passed to the constructor as a string, and the last constructor
                // argument is 1 here where ReadSalesAsync passes 2.
                res.AddReturnedValue(await InsertBatchAsync(sales, connectionString));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }
    }
}
