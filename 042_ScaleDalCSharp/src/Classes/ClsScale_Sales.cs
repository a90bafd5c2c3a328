/*
 * Reads and writes scale sale headers and their detail lines in SQL Server through stored
 * procedures. Each public method wraps its database outcome in a ReturnedSaveFuncInfo result
 * rather than throwing. Every method that reads rows sends them through the private
 * LoadData(SqlDataReader, ...) mapper, which also loads each row's detail list with a separate
 * query. SaveAsync first fills product info on the details, then inserts the header and all its
 * details in one transaction, working out the accounting amounts by dividing by the rial factor.
 * The two lookups keyed by memory number, factor, date, count and sum can queue a read request to
 * the scale when no stored sale matches, and ACC_InsertRegisterInfo and MarkRead change a stored
 * sale's state by its Id.
 */
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale.Entities;
using PacketParser.Scale.Entities.Interfaces;
using PacketParser.Scale.Entities.Interfaces.Reports;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace ScaleDal_CSharp.Classes
{
    public class ClsScale_Sales : PacketParser.Scale.Entities.BaseReportSales
    {
        /// <summary>
        /// Used by the row mapper and the singleton; every field keeps its default until LoadData
        /// fills it column by column.
        /// </summary>
        public ClsScale_Sales() { }
        /// <summary>
        /// Builds an unsaved sale from a scale receipt as JSON delivers it: Id stays 0 and ReadSt
        /// is Wait. The totals are computed here, not taken from the input. With line totals 1200
        /// and 800, discount 100 and tax 90, SumOnScale is 2000 and TotalSumOnScale is 2000 − 100 +
        /// 90 = 1990. A null list gives Count 0 and a sum of 0. clerkNo must be numeric, or
        /// int.Parse throws out of the constructor.
        /// </summary>
        [JsonConstructor]
        public ClsScale_Sales(List<ClsScale_SaleDet> list
                , string scaleNo
                , string clerkNo
                , int factorNo
                , string portIp
                , decimal tax
                , decimal discount
                , DateTime dateM
                , DateTime readDateM
                , int memId
                , string totalBarcode
                , string connectionString)
        {
            // Stores the details as the interface type the base class holds; a null list stays
            // null instead of becoming empty.
            List = list?.Select(q => q as IReportSaleDet).ToList();
            Id = 0;
            TotalBarcode = totalBarcode;
            MemId = memId;
            DateM = dateM;
            ReadDateM = readDateM;
            PortIp = portIp;
            ScaleNo = scaleNo;
            FactorNo = factorNo;
            Count = (short)(list?.Count ?? 0);
            SumOnScale = 0;
            if (list != null && list.Count > 0)
            {
                foreach (var item in list)
                {
                    SumOnScale += item.TotalPriceOnScale;
                }
            }
            TaxOnScale = tax;
            DiscountOnScale = discount;
            TotalSumOnScale = SumOnScale - discount + tax;
            ReadSt = (ReadStatus)ReadStatus.Wait;
            ClerkNo = int.Parse(clerkNo);
            // Building a sale hits the database. The scale is looked up by port/IP first, and by
            // scale number only when that lookup gives no positive Id. If both fail, ScaleName is
            // empty and ScaleId is 0.
            ReturnedSaveFuncInfoWithValue<IScaleInfo> scale = ClsScaleInfo.LoadData(portIp, connectionString);
            if ((scale.value?.Id ?? 0) <= 0)
                scale = ClsScaleInfo.LoadData(scaleNo, false, connectionString);
            ScaleName = scale.value?.Name ?? "";
            ScaleId = scale.value?.Id ?? 0;
        }
        /// <summary>
        /// Looks up a stored sale by memory number, factor number, date, item count and sum, and
        /// maps only the first matching row. When none matches, it asks
        /// ClsScaleMessage_ReadSale.InsertAsync to queue a read for scaleNumber and merges that
        /// call's result into res; scaleNumber is used for nothing else.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<ClsScale_Sales>> LoadDataAsync(int scaleNumber, int memId, string factorNo, string dateSh, short count, decimal sum, string connectionString)
        {
            ReturnedSaveFuncInfoWithValue<ClsScale_Sales> res = new ReturnedSaveFuncInfoWithValue<ClsScale_Sales>();
            try
            {
                // An empty string adds an error naming this method and returns before any
                // connection is made, so value stays null.
                if (string.IsNullOrEmpty(connectionString))
                {
                    res.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString, "LoadDataAsync");
                    return res;
                }
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    // The rewritten date, not the caller's, is sent to the select and also to the
                    // queued read below.
                    dateSh = Calendar.FixScaleShamsiDate(dateSh);
                    using (SqlCommand cmd = new SqlCommand($"sp_ScaleSale_Select", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@memID", memId);
                        cmd.Parameters.AddWithValue("@factorNO", factorNo);
                        cmd.Parameters.AddWithValue("@DateSH", dateSh);
                        cmd.Parameters.AddWithValue("@Count", count);
                        cmd.Parameters.AddWithValue("@SUM", sum);
                        await cn.OpenAsync();
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            if (await dr.ReadAsync())
                            { res.value = LoadData(dr, connectionString); }
                            // The reader and connection are closed before the queue insert, which
                            // is handed the connection string rather than this connection.
                            dr.Close();
                            cn.Close();
                            if (res.value == null)
                                res.AddReturnedValue(await ClsScaleMessage_ReadSale.InsertAsync(scaleNumber, memId, factorNo, dateSh, count, sum, connectionString));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On any exception, res.value stays null unless the row was already mapped; the
                // error is recorded and logged.
                res.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return res;
        }
        /// <summary>
        /// Rows that fail while loading are logged and added to the result, beside whatever was
        /// read before the failure.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<List<ClsScale_Sales>> GetAll(
            string ScaleIDs, DateTime date1, DateTime date2, int FactoreNo1, int FactoreNo2, short ReadState, short RegisterState, string connectionString)
        {
            // value starts as an empty list, so callers get a list even when nothing matches.
            // After an exception it holds the rows mapped so far.
            ReturnedSaveFuncInfoWithValue<List<ClsScale_Sales>> ret = new ReturnedSaveFuncInfoWithValue<List<ClsScale_Sales>> { value = new List<ClsScale_Sales>() };
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    // No empty connection-string check is done here. An empty or bad string fails
                    // at Open and is recorded by the catch like any other error.
                    SqlCommand cmd = new SqlCommand($"sp_Registered_Factor", cn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    SqlDataAdapter da = new SqlDataAdapter(cmd);
                    // The filters go to sp_Registered_Factor as given: ScaleIDs as a single
                    // string, two dates, two factor numbers and the read and register states as
                    // shorts. How each filter narrows the rows is decided by the procedure.
                    cmd.Parameters.AddWithValue("@ScaleIDs", ScaleIDs);
                    cmd.Parameters.AddWithValue("@Date1", date1);
                    cmd.Parameters.AddWithValue("@Date2", date2);
                    cmd.Parameters.AddWithValue("@Factore1", FactoreNo1);
                    cmd.Parameters.AddWithValue("@Factore2", FactoreNo2);
                    cmd.Parameters.AddWithValue("@ReadState", ReadState);
                    cmd.Parameters.AddWithValue("@RegisterState", RegisterState);
                    cn.Open();
                    SqlDataReader dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        // Each header row costs one more query, for its detail lines, inside the
                        // mapper.
                        ret.value.Add(LoadData(dr, connectionString));
                    }
                    dr.Close();
                    cn.Close();
                }

            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return ret;
        }
        /// <summary>
        /// Loads one sale by its Id. When no row matches, ret.value stays null and no error is
        /// added, so callers must check value and not only the errors. The line variable holds the
        /// last step reached and is written into the log on failure.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<ClsScale_Sales> LoadData(int id, string connectionString)
        {
            int line = 1;
            ReturnedSaveFuncInfoWithValue<ClsScale_Sales> ret = new ReturnedSaveFuncInfoWithValue<ClsScale_Sales>();
            try
            {
                line = 2;
                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString, "LoadData");
                    return ret;
                }
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    line = 3;
                    using (SqlCommand cmd = new SqlCommand($"sp_Scale_Sales_SelectRow", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        line = 4;
                        cmd.Parameters.AddWithValue("@ID", id);
                        line = 5;
                        cn.Open();
                        line = 6;
                        using (SqlDataReader dr = cmd.ExecuteReader())
                        {
                            line = 7;
                            if (dr.Read())
                                ret.value = LoadData(dr, connectionString);
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
            }
            return ret;
        }
        /// <summary>
        /// Maps the reader's current row, so the caller must already have called Read. The casts
        /// are exact: ID, MemID, FactorNO and ClerkNO must be int, Count and readST smallint, and
        /// the money columns decimal, or the cast throws. The exception is logged with the last
        /// step marker and rethrown, so the calling method's catch records it.
        /// </summary>
        private static ClsScale_Sales LoadData(SqlDataReader dr, string connectionString)
        {
            int line = 0;
            ClsScale_Sales ret = new ClsScale_Sales();
            try
            {
                line = 1;
                // A closed reader yields a blank sale with Id 0 instead of an exception.
                if (dr.IsClosed) return ret;
                ret.Id = (int)dr["ID"];
                ret.MemId = (int)dr["MemID"];
                line = 5;
                ret.TotalBarcode = dr["TotalBarcode"].ToString();
                ret.DateM = ((DateTime)dr["dateM"]);
                ret.ReadDateM = ((DateTime)dr["ReadDateM"]);
                line = 10;
                ret.PortIp = dr["Port_IP"].ToString();
                ret.SumOnScale = (decimal)dr["Sum"];
                ret.Count = (short)dr["Count"];
                ret.TaxOnScale = (decimal)dr["Tax"];
                line = 15;
                ret.DiscountOnScale = (decimal)dr["Discount"];
                ret.TotalSumOnScale = (decimal)dr["TotalSum"];
                ret.ScaleNo = dr["ScaleNO"].ToString();
                // ScaleID is read leniently. A NULL column gives an empty string and leaves
                // ScaleId at 0, and text that won't parse also gives 0.
                if (!string.IsNullOrEmpty(dr["ScaleID"].ToString()))
                {
                    ret.ScaleId = PacketParser.Utilities.ParseToInt(dr["ScaleID"].ToString(), 0);
                }
                line = 20;
                ret.ReadSt = (ReadStatus)(short)dr["readST"];
                ret.FactorNo = (int)dr["FactorNO"];
                line = 25;
                ret.ClerkNo = (int)dr["ClerkNO"];
                ret.ScaleName = dr["ScaleName"].ToString();
                line = 30;
                line = 35;
                // A NULL column's ToString is empty, so each Accounting* value falls back to its
                // on-scale counterpart. For example, Tax 90 with AccountingTax NULL gives
                // AccountingTax 90. Note that this fallback is not divided by the factor SaveAsync
                // uses.
                if (!string.IsNullOrEmpty(dr["AccountingTax"].ToString()))
                { ret.AccountingTax = (decimal)dr["AccountingTax"]; }
                else { ret.AccountingTax = ret.TaxOnScale; }
                line = 40;
                if (!string.IsNullOrEmpty(dr["AccountingDiscount"].ToString()))
                { ret.AccountingDiscount = (decimal)dr["AccountingDiscount"]; }
                else { ret.AccountingDiscount = ret.DiscountOnScale; }
                line = 45;
                if (!string.IsNullOrEmpty(dr["AccountingSum"].ToString()))
                { ret.AccountingSum = (decimal)dr["AccountingSum"]; }
                else { ret.AccountingSum = ret.SumOnScale; }
                line = 50;
                // Detail lines come from a separate ClsScale_SaleDet.GetAll call keyed by this Id
                // and ScaleId while the caller's reader is still open. A null value from that call
                // leaves List null.
                ret.List = ClsScale_SaleDet.GetAll(ret.Id, ret.ScaleId, connectionString)?.value?.Select(q => (IReportSaleDet)q)?.ToList();
                line = 55;
                if (!string.IsNullOrEmpty(dr["AccountingTotalSum"].ToString()))
                { ret.AccountingTotalSum = (decimal)dr["AccountingTotalSum"]; }
                else { ret.AccountingTotalSum = ret.TotalSumOnScale; }
                // When Acc_RegisterGuid is NULL, the field keeps whatever the new instance holds.
                // A NULL ACC_FactorNo reads as 0. The stored int, written by
                // ACC_InsertRegisterInfo, is narrowed to short here.
                if (!string.IsNullOrEmpty(dr["Acc_RegisterGuid"].ToString()))
                    ret.AccRegisterGuid = (Guid)dr["Acc_RegisterGuid"];
                else
                    ret.AccRegisterGuid = ret.AccRegisterGuid;
                if (!string.IsNullOrEmpty(dr["ACC_FactorNo"].ToString()))
                    ret.AccFactorNo = (short)(int)dr["ACC_FactorNo"];
                else
                    ret.AccFactorNo = 0;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"dr/line:{line}");
                throw;
            }
            return ret;
        }
        /// <summary>
        /// Runs the caller's SQL text unchanged. Its result set must carry every column the mapper
        /// reads, including the Accounting* and Acc_* ones, or the row fails. A null Query throws
        /// at Trim and is recorded like any other error.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<List<ClsScale_Sales>> GetAll(string Query, string connectionString)
        {
            ReturnedSaveFuncInfoWithValue<List<ClsScale_Sales>> ret = new ReturnedSaveFuncInfoWithValue<List<ClsScale_Sales>> { value = new List<ClsScale_Sales>() };
            try
            {
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    SqlCommand cmd = new SqlCommand(Query.Trim(), cn);
                    cmd.CommandType = CommandType.Text;
                    cn.Open();
                    SqlDataReader dr = cmd.ExecuteReader();
                    while (dr.Read())
                    {
                        ret.value.Add(LoadData(dr, connectionString));
                    }
                    dr.Close();
                    cn.Close();
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return ret;
        }
        /// <summary>
        /// Variant keyed also by scale number. When several rows match, it keeps the last one. When
        /// no row with a positive Id is found and memId is positive, it queues the read request
        /// itself on this same connection. With memId 0 nothing is queued.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<ClsScale_Sales>> LoadDataAsync(string scaleNo, int memId, string factorNo, string dateSh, short count, decimal sum, string connectionString)
        {
            int line = 0;
            ReturnedSaveFuncInfoWithValue<ClsScale_Sales> res = new ReturnedSaveFuncInfoWithValue<ClsScale_Sales>();
            try
            {
                line = 1;
                if (string.IsNullOrEmpty(connectionString))
                {
                    res.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString, "LoadDataAsync");
                    return res;
                }
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    // A six-character date is taken as two-digit year, month and day and gets the
                    // century as Calendar.FixScaleShamsiDate gives it (14 below 50, else 13), so
                    // "030512" becomes "14030512"; an eight-character date is then slashed as
                    // "1403/05/12". The same check repeats below and only fires for a non-numeric year.
                    if (dateSh.Length == 6 && int.TryParse(dateSh.Substring(0, 2), out int shortYear))
                        dateSh = (shortYear < 50 ? "14" : "13") + dateSh;
                    line = 2;
                    using (SqlCommand cmd = new SqlCommand($"sp_ScaleSale_Select", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        line = 3;
                        if (dateSh.Length == 6)
                            dateSh = "13" + dateSh;
                        line = 4;
                        if (dateSh.Length == 8)
                            dateSh = dateSh.Substring(0, 4) + "/" + dateSh.Substring(4, 2) + "/" + dateSh.Substring(6, 2);
                        line = 5;
                        cmd.Parameters.AddWithValue("@memID", memId);
                        cmd.Parameters.AddWithValue("@factorNO", factorNo);
                        cmd.Parameters.AddWithValue("@DateSH", dateSh);
                        cmd.Parameters.AddWithValue("@Count", count);
                        cmd.Parameters.AddWithValue("@SUM", sum);
                        cmd.Parameters.AddWithValue("ScaleNO", scaleNo);
                        line = 6;
                        await cn.OpenAsync();
                        line = 7;
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            while (await dr.ReadAsync())
                            {
                                res.value = LoadData(dr, connectionString);
                            }
                            line = 8;
                            // Testing Id rather than null means that both "no row" and "a row with
                            // a non-positive Id" count as a miss.
                            if ((res.value?.Id ?? 0) <= 0)
                            {
                                line = 9;
                                if (memId > 0)
                                {
                                    line = 10;
                                    // The command object is reused for the queue insert; its
                                    // parameters must be cleared first or the select's parameters
                                    // would still be sent to the insert procedure. The reader is
                                    // closed first so the connection is free for the insert.
                                    dr.Close();
                                    cmd.Parameters.Clear();
                                    cmd.CommandText = $@"[sp_Scale_Message_ReadSale_Insert]";
                                    // The queued request names the scale only by number (ScaleID
                                    // 0) and sends count 1, priority 1 and the local time. Of the
                                    // lookup keys, only the memory number is passed on; the
                                    // factor, date and sum are not.
                                    cmd.Parameters.AddWithValue("@ScaleID", 0);
                                    cmd.Parameters.AddWithValue("@ScaleNO", scaleNo);
                                    cmd.Parameters.AddWithValue("@MemID", memId);
                                    cmd.Parameters.AddWithValue("@Count", 1);
                                    cmd.Parameters.AddWithValue("@DateM", DateTime.Now);
                                    cmd.Parameters.AddWithValue("@Priority", 1);
                                    line = 11;
                                    // Runs synchronously inside the async method. A failure here
                                    // reaches the catch with step marker 11 in the log.
                                    cmd.ExecuteNonQuery();
                                }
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
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"scaleno,..//Line:{line}");
            }
            return res;
        }
        /// <summary>
        /// Saves a new sale. Product info is filled on each detail first, outside the transaction,
        /// and its errors are gathered in ret. The header insert and every detail save then share
        /// one transaction, which commits only if ret has no error at all, including those earlier
        /// fill errors. item is changed in place: Id gets the new key (reset to 0 on any error) and
        /// the four Accounting* fields are overwritten.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveAsync(IReportSales item, string connectionString)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            int line = 0;
            try
            {
                line = 1;
                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return ret;
                }
                // item.List must be non-null and every element a ClsScale_SaleDet. Otherwise the
                // loop or the cast throws into the outer catch before anything is written.
                foreach (var q in item.List)
                {
                    ret.AddReturnedValue(await ((ClsScale_SaleDet)q).FillProductsInfo(connectionString, 1));
                }
                // zarib is read before the transaction opens and divides every on-scale amount. A
                // zero value makes the divisions below throw; the catch records that and the
                // finally resets Id.
                decimal zarib = CLSSettings.GetZaribRial(connectionString).value;
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    line = 3;
                    await cn.OpenAsync();
                    using (SqlTransaction tr = cn.BeginTransaction())
                    {
                        using (SqlCommand cmd = new SqlCommand($"sp_Scale_Sales_Insert", cn, tr))
                        {
                            cmd.CommandType = CommandType.StoredProcedure;
                            line = 15;
                            cmd.Parameters.AddWithValue("@MemID", item.MemId);
                            cmd.Parameters.AddWithValue("@DateM", item.DateM);
                            cmd.Parameters.AddWithValue("@DateSH", item.DateSh);
                            cmd.Parameters.AddWithValue("@ScaleNO", item.ScaleNo);
                            cmd.Parameters.AddWithValue("@ScaleID", item.ScaleId);
                            line = 20;
                            cmd.Parameters.AddWithValue("@TotalBarcode", item.TotalBarcode ?? "");
                            cmd.Parameters.AddWithValue("@FactorNO", item.FactorNo);
                            cmd.Parameters.AddWithValue("@Count", item.Count);
                            cmd.Parameters.AddWithValue("@Port_IP", item.PortIp ?? "");
                            cmd.Parameters.AddWithValue("@ReadST", (short)item.ReadSt);
                            line = 25;
                            cmd.Parameters.AddWithValue("@ReadDateM", item.ReadDateM);
                            cmd.Parameters.AddWithValue("@ReadDatesh", item.ReadDateSh);
                            cmd.Parameters.AddWithValue("@ClerkNO", item.ClerkNo);
                            cmd.Parameters.AddWithValue("@ScaleName", item.ScaleName);
                            line = 30;
                            cmd.Parameters.AddWithValue("@Sum", item.SumOnScale);
                            cmd.Parameters.AddWithValue("@Tax", item.TaxOnScale);
                            cmd.Parameters.AddWithValue("@Discount", item.DiscountOnScale);
                            cmd.Parameters.AddWithValue("@TotalSum", item.TotalSumOnScale);
                            line = 35;
                            // Math.Round on a decimal rounds halves to even. With zarib 10, a sum
                            // of 125 gives 12.5 and rounds to 12, 135 gives 14, and 123456 gives
                            // 12346. Each field is rounded on its own, so AccountingSum −
                            // AccountingDiscount + AccountingTax can differ slightly from
                            // AccountingTotalSum.
                            item.AccountingSum = Math.Round(item.SumOnScale / zarib, 0);
                            item.AccountingTax = Math.Round(item.TaxOnScale / zarib, 0);
                            item.AccountingDiscount = Math.Round(item.DiscountOnScale / zarib, 0);
                            item.AccountingTotalSum = Math.Round(item.TotalSumOnScale / zarib, 0);
                            line = 40;
                            cmd.Parameters.AddWithValue("@AccountingSum", item.AccountingSum);
                            cmd.Parameters.AddWithValue("@AccountingTax", item.AccountingTax);
                            cmd.Parameters.AddWithValue("@AccountingDiscount", item.AccountingDiscount);
                            cmd.Parameters.AddWithValue("@AccountingTotalSum", item.AccountingTotalSum);
                            line = 45;
                            try
                            {
                                // The procedure must return the new Id as an int scalar. Any
                                // failure here rolls the transaction back before the exception
                                // reaches the outer catch.
                                item.Id = (int)await cmd.ExecuteScalarAsync();
                            }
                            catch
                            {
                                tr.Rollback();
                                throw;
                            }
                            line = 46;
                            // Details are saved only for a positive Id. With a zero or negative Id
                            // and no earlier errors, the header call is committed with no details.
                            if (item.Id > 0)
                            {
                                line = 47;
                                foreach (var q in item.List)
                                {
                                    // Every detail is tried in the same transaction under the new
                                    // header Id, and all their errors are collected before the
                                    // rollback decision.
                                    ret.AddReturnedValue(ClsScale_SaleDet.Save(tr, item.Id, q, connectionString));
                                }
                                if (ret.HasError)
                                {
                                    tr.Rollback();
                                    return ret;
                                }
                            }
                            line = 51;
                            // This return is reached when only the earlier product-info fills
                            // failed. Leaving without Commit means the transaction is rolled back
                            // when the using block disposes it.
                            if (ret.HasError) return ret;
                            tr.Commit();
                            cn.Close();
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // The finally runs on every exit, including the early connection-string return, so
                // a save with any error always leaves item.Id at 0.
                if (ret.HasError) item.Id = 0;
            }
            return ret;
        }
        /// <summary>
        /// Deletes by Id through sp_Scale_Sales_DeleteRow. The affected row count is not checked,
        /// so an Id that matches nothing is not reported.
        /// </summary>
        public static ReturnedSaveFuncInfo Delete(int id, string connectionString)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return ret;
                }
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand($"sp_Scale_Sales_DeleteRow", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@ID", id);
                        cn.Open();
                        cmd.ExecuteNonQuery();
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return ret;
        }
        /// <summary>
        /// Marks a stored sale as posted to accounting. It writes the register guid, time, customer
        /// name and accounting factor number against item.Id and sets the register flag to true.
        /// Only item.Id is read from item and none of its fields change, so reload the sale to see
        /// the new values. LoadData narrows the stored factor number to short.
        /// </summary>
        public static ReturnedSaveFuncInfo ACC_InsertRegisterInfo(ClsScale_Sales item,
            Guid accRegisterGuid,
            DateTime accRegisterTime,
            string custFullName,
            int accFactorNo, string connectionString)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return ret;
                }
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand($"sp_Scale_Sales_RegisterUpdate", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@ID", item.Id);
                        cmd.Parameters.AddWithValue("@Acc_RegisterGuid", accRegisterGuid);
                        cmd.Parameters.AddWithValue("@ACC_RegisterTime", accRegisterTime);
                        cmd.Parameters.AddWithValue("@Cust_FullName", custFullName);
                        cmd.Parameters.AddWithValue("@ACC_FactorNo", accFactorNo);
                        cmd.Parameters.AddWithValue("@ACC_RegisterST", true);
                        cn.Open();
                        cmd.ExecuteNonQuery();
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return ret;
        }
        /// <summary>
        /// Returns the scalar from sp_ScaleSale_LastAddress, which must be an int. No row or a NULL
        /// makes the cast throw, leaving value 0 with an error recorded.
        /// </summary>
        public static ReturnedSaveFuncInfoWithValue<int> LastSaleAddress(int scaleId, string connectionString)
        {
            ReturnedSaveFuncInfoWithValue<int> ret = new ReturnedSaveFuncInfoWithValue<int>();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString, "LastSaleAddress");
                    return ret;
                }
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("sp_ScaleSale_LastAddress", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@ScaleID", scaleId);
                        cn.Open();
                        ret.value = (int)cmd.ExecuteScalar();
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return ret;
        }
        /// <summary>
        /// Passes count and the read state to Scale_Last10Factors and maps every row returned.
        /// Unlike both GetAll methods, value stays null when no row comes back, so callers must
        /// handle null.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<ClsScale_Sales>>> LastNFactorsAsync(int count, ReadStatus readSt, string connectionString)
        {
            ReturnedSaveFuncInfoWithValue<List<ClsScale_Sales>> ret = new ReturnedSaveFuncInfoWithValue<List<ClsScale_Sales>>();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString, "LastNFactorsAsync");
                    return ret;
                }
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand($"Scale_Last10Factors", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@count", count);
                        cmd.Parameters.AddWithValue("@ReadST", (short)readSt);
                        await cn.OpenAsync();
                        using (SqlDataReader dr = await cmd.ExecuteReaderAsync())
                        {
                            while (await dr.ReadAsync())
                            {
                                ClsScale_Sales q = LoadData(dr, connectionString);
                                // The list is created on the first row, which is why an empty
                                // result leaves value null.
                                ret.value = ret.value ?? new List<ClsScale_Sales>();
                                ret.value.Add(q);
                            }
                            dr.Close();
                            cn.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return ret;
        }
        /// <summary>
        /// Changes the stored read state through sp_Scale_Sales_MarkRead using only item.Id.
        /// item.ReadSt in memory is left as it was.
        /// </summary>
        public static ReturnedSaveFuncInfo MarkRead(IReportSales item, string connectionString)
        {

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (string.IsNullOrEmpty(connectionString))
                {
                    ret.AddError("رشته اتصال ترازو موجود یا معتبر نمی باشد " + connectionString);
                    return ret;
                }
                using (SqlConnection cn = new SqlConnection(connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand($"sp_Scale_Sales_MarkRead", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@ID", item.Id);
                        cn.Open();
                        cmd.ExecuteNonQuery();
                        cn.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return ret;
        }
        /// <summary>
        /// A single blank sale (Id 0) shared by all callers. Changes made through it are seen
        /// everywhere.
        /// </summary>
        public static ClsScale_Sales ScaleSalesInstance => NestedClsScaleSales.instance;

        /// <summary>
        /// The sale as the scale hub's clients receive a scale's receipt (ScaleService's Sadr provider hands it on).
        /// </summary>
        public FactorModel ToFactorModel() => new FactorModel
        {
            MemoryNumber = MemId.ToString(),
            Number = FactorNo.ToString(),
            Date = DateSh,
            Time = Time,
            DateM = DateM,
            ScaleName = ScaleName,
            Cashier = ClerkNo.ToString(),
            ProductCount = Count.ToString(),
            Items = List?.OfType<ClsScale_SaleDet>().Select(d => d.ToFactorModelDet()).ToList(),
            SumAghalmOnScale = SumOnScale.ToString(),
            DiscountOnScale = DiscountOnScale.ToString(),
            TaxOnScale = TaxOnScale.ToString(),
            SumTotalOnScale = TotalSumOnScale.ToString()
        };
        /// <summary>
        /// Holder for the lazily created singleton. The runtime runs its static initializer once
        /// and thread-safely, on first use.
        /// </summary>
        private class NestedClsScaleSales
        {
            /// <summary>
            /// The empty static constructor stops the type from being initialized early, so
            /// instance is built only when ScaleSalesInstance is first read.
            /// </summary>
            static NestedClsScaleSales()
            {
            }
            internal static readonly ClsScale_Sales instance = new ClsScale_Sales();
        }
    }
}
