/*
 * Stores, reads and deletes read-sale message rows for scales in SQL Server through stored
 * procedures, and reports outcomes in ReturnedSaveFuncInfo objects rather than by throwing. Every
 * insert path ends in the overload that takes an already open SqlConnection. The per-scale and
 * single-item overloads each open their own connection. The batch path shares one connection and
 * is used by ReadSalesAsync and ReadSaleJamandeAsync to generate one message per member id in a
 * range. Reads go through the SqlDataReader constructor, which copies the current row into the
 * inherited properties. Every public method catches its own exceptions, records them in the
 * returned result and logs them, so callers must inspect the result to detect failure.
 */
using System.Collections.Generic;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale.Entities;
using PacketParser.Scale.Entities.Interfaces;
using Serilog;


namespace ScaleDal_CSharp.Classes;

using System.Data;
using System.Data.SqlClient;

/// <summary>
/// Adds only database access to the inherited message shape: static CRUD helpers plus a constructor
/// that materialises a row.
/// </summary>
public class ClsScaleMessage_ReadSale : PacketParser.Scale.Entities.BaseScaleMessage_ReadSale
{
    /// <summary>
    /// The reader must already be positioned on a row by a prior Read, as Get and GetAll do; this
    /// constructor does not advance it.
    /// </summary>
    public ClsScaleMessage_ReadSale(SqlDataReader dr)
    {
        LoadData(dr);
    }

    public ClsScaleMessage_ReadSale()
    {
    }

    /// <summary>
    /// Passes all six values unchanged to the base constructor; the generator methods below use it
    /// to build messages in bulk.
    /// </summary>
    public ClsScaleMessage_ReadSale(int memId, System.DateTime dateM, short count, string scaleNo, short priority, int x) : base(memId, dateM, count, scaleNo, priority, x)
    {
    }

    /// <summary>
    /// Fans one message out to the configured scales. With scaleNumber 3 and scales whose ScaleId
    /// are 1 and 3, only the second gets a row; with scaleNumber 0 or negative, every scale gets
    /// one. Each scale gets its own connection through the single-item overload.
    /// </summary>
    public static async System.Threading.Tasks.Task<ReturnedSaveFuncInfo> InsertAsync(int scaleNumber, int memId, string factorNo, string dateSh, short count, decimal sum, string connectionString)
    {
        ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
        try
        {
            // The scale list is loaded synchronously before any insert, and its result is merged
            // into ret first, so a listing error travels back with the insert results.
            ReturnedSaveFuncInfoWithValue<List<IScaleInfo>> x = ClsScaleInfo.ListAll(connectionString);
            ret.AddReturnedValue(x, ReturnedState.Successful, "InsertAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Scale\\ScaleDal\\Classes\\CLSscaleMessage_ReadSale.cs", 48);

            // A null result or null list makes the loop run zero times, and ret then holds only
            // the listing outcome.
            foreach (IScaleInfo scaleInfo in x?.value ?? new List<IScaleInfo>())
            {
                if (scaleInfo == null) continue;
                // The filter compares against ScaleId, but the message below is stamped with the
                // scale's Id property.
                if (scaleNumber != scaleInfo.ScaleId && scaleNumber > 0) continue;
                var xx = new ClsScaleMessage_ReadSale();
                xx.Count = count;
                xx.DateM = System.DateTime.Now;
                // The message is stamped with the current time; count and memId come from the
                // caller, and Priority is fixed at 1.
                xx.ScaleId = scaleInfo.Id;
                xx.MemId = memId;
                xx.Priority = 1;
                var by = await InsertAsync(xx, connectionString);
                ret.AddReturnedValue(by, ReturnedState.Successful, "InsertAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Scale\\ScaleDal\\Classes\\CLSscaleMessage_ReadSale.cs", 53);
            }

            return ret;
        }
        catch (System.Exception xp)
        {
            Log.Error(xp, "");
            ret.AddReturnedValue(xp, "", "InsertAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Scale\\ScaleDal\\Classes\\CLSscaleMessage_ReadSale.cs", 67);
        }

        return ret;
    }

    /// <summary>
    /// Opens a dedicated connection, delegates to the connection overload and merges its result, so
    /// errors caught at the row level still reach the caller.
    /// </summary>
    public static async System.Threading.Tasks.Task<ReturnedSaveFuncInfo> InsertAsync(IScaleMessage_ReadSale item, string connectionString)
    {
        ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
        try
        {
            using (var cn = new SqlConnection(connectionString))
            {
                await cn.OpenAsync();
                res.AddReturnedValue(await InsertAsync(cn, item), ReturnedState.Successful, "InsertAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Scale\\ScaleDal\\Classes\\CLSscaleMessage_ReadSale.cs", 79);
                cn.Close();
            }
        }
        catch (System.Exception e)
        {
            res.AddReturnedValue(e, "", "InsertAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Scale\\ScaleDal\\Classes\\CLSscaleMessage_ReadSale.cs", 84);
            WebErrorLog.ErrorLogInstance.StartLog(e, "", "InsertAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Scale\\ScaleDal\\Classes\\CLSscaleMessage_ReadSale.cs", 85);
        }

        return res;
    }


    /// <summary>
    /// Takes any enumerable and walks it once. An empty sequence still opens and closes a
    /// connection and returns an empty result.
    /// </summary>
    public static async System.Threading.Tasks.Task<ReturnedSaveFuncInfo> InsertBatchAsync(IEnumerable<IScaleMessage_ReadSale> sales, string connectionString)
    {
        ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
        try
        {
            using (var cn = new SqlConnection(connectionString))
            {
                // Opens synchronously even though the method is async; every item below relies on
                // this connection staying open.
                cn.Open();
                // All items share one open connection. The result returned by each item is
                // merged into res, so a failed row shows up there. An exception thrown outside
                // the per-item handler, such as a failed Open, is recorded as well.
                foreach (var item in sales)
                {
                    res.AddReturnedValue(await InsertAsync(cn, item), ReturnedState.Successful, "InsertBatchAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Scale\\ScaleDal\\Classes\\CLSscaleMessage_ReadSale.cs", 97);
                }

                cn.Close();
            }
        }
        catch (System.Exception e)
        {
            res.AddReturnedValue(e, "", "InsertBatchAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Scale\\ScaleDal\\Classes\\CLSscaleMessage_ReadSale.cs", 103);
            WebErrorLog.ErrorLogInstance.StartLog(e, "", "InsertBatchAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Scale\\ScaleDal\\Classes\\CLSscaleMessage_ReadSale.cs", 104);
        }

        return res;
    }

    /// <summary>
    /// The caller owns the connection and must open it first; this method neither opens nor closes
    /// it. Exceptions are caught here, so one failing row does not stop a batch loop.
    /// </summary>
    public static async System.Threading.Tasks.Task<ReturnedSaveFuncInfo> InsertAsync(SqlConnection cn, IScaleMessage_ReadSale item)
    {
        ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
        try
        {
            // The procedure is expected to return the new key as the first column of its first
            // row, which ExecuteScalarAsync picks up.
            using (var cmd = new SqlCommand("sp_Scale_Message_ReadSale_Insert", cn)
                   {
                       CommandType = CommandType.StoredProcedure
                   })
            {
                cmd.Parameters.AddWithValue("ScaleID", item.ScaleId);
                cmd.Parameters.AddWithValue("MemID", item.MemId);
                cmd.Parameters.AddWithValue("Count", item.Count);
                cmd.Parameters.AddWithValue("DateM", item.DateM);
                cmd.Parameters.AddWithValue("Priority", item.Priority);
                // A non-null scalar is unboxed directly to int and written back into item.Id, so
                // the caller's object carries the generated key after the call.
                var x = await cmd.ExecuteScalarAsync();
                if (x != null)
                    item.Id = (int)x;
            }
        }
        catch (System.Exception e)
        {
            res.AddReturnedValue(e, "", "InsertAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Scale\\ScaleDal\\Classes\\CLSscaleMessage_ReadSale.cs", 127);
            WebErrorLog.ErrorLogInstance.StartLog(e, "", "InsertAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Scale\\ScaleDal\\Classes\\CLSscaleMessage_ReadSale.cs", 128);
        }

        return res;
    }

    /// <summary>
    /// The casts require exact column types: ID and MemID int, DateM datetime, Priority and Count
    /// smallint; any mismatch throws and is logged.
    /// </summary>
    void LoadData(SqlDataReader dr)
    {
        new ClsScaleMessage_ReadSale();

        try
        {
            // A closed reader leaves every property at its default instead of throwing.
            if (dr.IsClosed)
                return;
            // Assignment runs in order, so if a later column fails, the earlier properties keep
            // their loaded values and the object is partly filled.
            Id = (int)dr["ID"];
            MemId = (int)dr["MemID"];
            DateM = (System.DateTime)dr["DateM"];
            // ScaleID goes through its string form with 0 passed as the fallback, unlike the other
            // columns, which are cast directly.
            ScaleId = PacketParser.Utilities.ParseToInt(dr["ScaleID"].ToString(), 0);
            Priority = (short)dr["Priority"];
            Count = (short)dr["Count"];
        }
        catch (System.Exception e)
        {
            WebErrorLog.ErrorLogInstance.StartLog(e, "", "LoadData", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Scale\\ScaleDal\\Classes\\CLSscaleMessage_ReadSale.cs", 146);
        }
    }


    /// <summary>
    /// An empty or null connection string returns an error result at once without touching the
    /// database.
    /// </summary>
    public static ReturnedSaveFuncInfoWithValue<IScaleMessage_ReadSale> Get(int id, string connectionString)
    {
        ReturnedSaveFuncInfoWithValue<IScaleMessage_ReadSale> res = new ReturnedSaveFuncInfoWithValue<IScaleMessage_ReadSale>();
        try
        {
            if (string.IsNullOrEmpty(connectionString))
            {
                res.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString, "Get", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Scale\\ScaleDal\\Classes\\CLSscaleMessage_ReadSale.cs", 156);
                return res;
            }
            using (var cn = new SqlConnection(connectionString))
            {
                using (var cmd = new SqlCommand("sp_Scale_Message_ReadSale_SelectRow", cn)
                      {
                          CommandType = CommandType.StoredProcedure
                      })
                {
                    cmd.Parameters.AddWithValue("@ID", id);

                    cn.Open();
                    using (var dr = cmd.ExecuteReader())
                    {
                        // Each row read overwrites value, so if several rows come back the last
                        // wins; with no rows value is never assigned.
                        while (dr.Read())
                            res.value = new ClsScaleMessage_ReadSale(dr);
                        dr.Close();
                        cn.Close();
                    }


                }
            }
        }
        catch (System.Exception e)
        {
            res.AddReturnedValue(e, "", "Get", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Scale\\ScaleDal\\Classes\\CLSscaleMessage_ReadSale.cs", 174);
            WebErrorLog.ErrorLogInstance.StartLog(e, "", "Get", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Scale\\ScaleDal\\Classes\\CLSscaleMessage_ReadSale.cs", 175);
        }
        return res;
    }


    /// <summary>
    /// ExecuteNonQuery's affected-row count is ignored, so deleting an id that does not exist
    /// yields a result with no error added.
    /// </summary>
    public static ReturnedSaveFuncInfo Delete(int id, string connectionString)
    {
        ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
        try
        {
            if (string.IsNullOrEmpty(connectionString))
            {
                res.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString, "", "Delete", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Scale\\ScaleDal\\Classes\\CLSscaleMessage_ReadSale.cs", 187);
                return res;
            }
            using (var cn = new SqlConnection(connectionString))
            {
                using (var cmd = new SqlCommand("sp_Scale_Message_ReadSale_DeleteRow", cn)
                      {
                          CommandType = CommandType.StoredProcedure
                      })
                {
                    cmd.Parameters.AddWithValue("@ID", id);
                    cn.Open();
                    cmd.ExecuteNonQuery();
                    cn.Close();
                }
            }
        }
        catch (System.Exception e)
        {
            res.AddReturnedValue(e, "", "Delete", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Scale\\ScaleDal\\Classes\\CLSscaleMessage_ReadSale.cs", 200);
            WebErrorLog.ErrorLogInstance.StartLog(e, "", "Delete", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Scale\\ScaleDal\\Classes\\CLSscaleMessage_ReadSale.cs", 201);
        }
        return res;
    }

    /// <summary>
    /// Reads every row through the SqlDataReader constructor, one message per row, in the order the
    /// procedure returns them.
    /// </summary>
    public static ReturnedSaveFuncInfoWithValue<List<IScaleMessage_ReadSale>> GetAll(string connectionString)
    {
        ReturnedSaveFuncInfoWithValue<List<IScaleMessage_ReadSale>> res = new ReturnedSaveFuncInfoWithValue<List<IScaleMessage_ReadSale>>();
        // value is set before any check, so callers always get a list. It is empty on a bad
        // connection string and may hold the rows read so far if an exception occurs mid-read.
        res.value = new List<IScaleMessage_ReadSale>();
        try
        {
            if (string.IsNullOrEmpty(connectionString))
            {
                res.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString, "GetAll", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Scale\\ScaleDal\\Classes\\CLSscaleMessage_ReadSale.cs", 214);
                return res;
            }
            using (var cn = new SqlConnection(connectionString))
            {
                using (var cmd = new SqlCommand("sp_Scale_Message_ReadSale_SelectAll", cn)
                      {
                          CommandType = CommandType.StoredProcedure
                      })
                {
                    cn.Open();
                    using (var dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                            res.value.Add(new ClsScaleMessage_ReadSale(dr));
                        dr.Close();
                        cn.Close();
                    }
                }
            }
        }
        catch (System.Exception e)
        {
            res.AddReturnedValue(e, "", "GetAll", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Scale\\ScaleDal\\Classes\\CLSscaleMessage_ReadSale.cs", 229);
            WebErrorLog.ErrorLogInstance.StartLog(e, "", "GetAll", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Scale\\ScaleDal\\Classes\\CLSscaleMessage_ReadSale.cs", 230);
        }
        return res;
    }

    /// <summary>
    /// Generates countDown messages counting down from top. With top 10 and countDown 3 the member
    /// ids are 10, 9 and 8, each with count 1, priority 1 and the current time. A countDown of 0 or
    /// less produces an empty batch.
    /// </summary>
    public static async System.Threading.Tasks.Task<ReturnedSaveFuncInfo> ReadSalesAsync(int top, int countDown, string scaleNo, string connectionString)
    {
        ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
        try
        {
            var x = new List<ClsScaleMessage_ReadSale>();
            for (var i = top; i >= top - countDown + 1; i--)
                x.Add(new ClsScaleMessage_ReadSale(i, System.DateTime.Now, 1, scaleNo, 1, 2));

            // The whole batch goes through one shared connection; its merged result, including
            // per-row errors, is folded into res.
            res.AddReturnedValue(await InsertBatchAsync(x, connectionString), ReturnedState.Successful, "ReadSalesAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Scale\\ScaleDal\\Classes\\CLSscaleMessage_ReadSale.cs", 245);
        }
        catch (System.Exception e)
        {
            res.AddReturnedValue(e, "", "ReadSalesAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Scale\\ScaleDal\\Classes\\CLSscaleMessage_ReadSale.cs", 249);
            WebErrorLog.ErrorLogInstance.StartLog(e, "", "ReadSalesAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Scale\\ScaleDal\\Classes\\CLSscaleMessage_ReadSale.cs", 250);
        }
        return res;
    }


    /// <summary>
    /// Runs a procedure for one scale and a date range and reads nothing back; success means only
    /// that no exception was thrown.
    /// </summary>
    public static ReturnedSaveFuncInfo ReadSaleJamande(System.DateTime d1, System.DateTime d2, int scaleId, string connectionString)
    {
        ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
        try
        {
            if (string.IsNullOrEmpty(connectionString))
            {
                res.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString, "", "ReadSaleJamande", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Scale\\ScaleDal\\Classes\\CLSscaleMessage_ReadSale.cs", 262);
                return res;
            }

            using (var cn = new SqlConnection(connectionString))
            {
                using (var cmd = new SqlCommand("[sp_Scale_Message_ReadSale_Jamandeh]", cn)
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
        catch (System.Exception e)
        {
            res.AddReturnedValue(e, "", "ReadSaleJamande", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Scale\\ScaleDal\\Classes\\CLSscaleMessage_ReadSale.cs", 277);
            WebErrorLog.ErrorLogInstance.StartLog(e, "", "ReadSaleJamande", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Scale\\ScaleDal\\Classes\\CLSscaleMessage_ReadSale.cs", 278);
        }

        return res;
    }


    /// <summary>
    /// Member ids run from memId1 inclusive to memId2 exclusive, so 5 and 8 give 5, 6 and 7. memId2
    /// at or below memId1 gives an empty batch. scaleId is passed to the constructor in string
    /// form, and the last constructor argument is 1 where ReadSalesAsync passes 2.
    /// </summary>
    public static async System.Threading.Tasks.Task<ReturnedSaveFuncInfo> ReadSaleJamandeAsync(int memId1, int memId2, int scaleId, string connectionString)
    {
        ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
        try
        {
            var x = new List<ClsScaleMessage_ReadSale>();
            for (int i = memId1; i < memId2; i++)
                x.Add(new ClsScaleMessage_ReadSale(i, System.DateTime.Now, 1, scaleId.ToString(), 1, 1));
            res.AddReturnedValue(await InsertBatchAsync(x, connectionString), ReturnedState.Successful, "ReadSaleJamandeAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Scale\\ScaleDal\\Classes\\CLSscaleMessage_ReadSale.cs", 291);
        }
        catch (System.Exception exp)
        {
            WebErrorLog.ErrorLogInstance.StartLog(exp, "", "ReadSaleJamandeAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Scale\\ScaleDal\\Classes\\CLSscaleMessage_ReadSale.cs", 295);
            res.AddReturnedValue(exp, "", "ReadSaleJamandeAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\Scale\\ScaleDal\\Classes\\CLSscaleMessage_ReadSale.cs", 296);
        }
        return res;
    }
}
