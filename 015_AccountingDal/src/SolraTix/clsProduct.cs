/*
 * Copies product records from SQL Server tables into the accounting store, and writes products
 * back to SQL Server. SaveOnAccountingV5 drives one transfer step: unless the settings already
 * mark products as done, it reads every product through List_Server_WebPrdAsync, waits for the
 * group, unit and depot steps on the shared transfer aggregator, then hands the list to
 * ProductBusiness.SaveRangeAsync. It signals its own product task on the aggregator however it
 * ends. List_Server_WebPrdAsync streams rows from a stored procedure, builds each product with
 * LoadData, and starts a bounded number of depot-relation and barcode lookups. SaveRangeAsync
 * writes products one at a time through another stored procedure and returns one delivery record
 * per item; GetGuidById maps a numeric id to its Guid.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using JallaLio.AssistanceClasses;
using EntityCache.Business;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Settings.Accounting;
using Serilog;
using System.Data.SqlClient;
using static SolraTix.MessageDisplay;

namespace SolraTix
{
    public class clsProduct
    {



        private static readonly SemaphoreSlim _SendSemaPhore = new SemaphoreSlim(1, 1);
        private static DateTime Last_dic_PrdMicroUpdate = DateTime.Now;


        /// <summary>
        /// Runs the product step of a transfer. The aggregator's product task is completed with
        /// true on success and false on failure, so other steps can await it. sett.Product is used
        /// as a done flag: a run that succeeds sets it, and a later run that sees it skips all
        /// work.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(
    string contextGuid,
    EnSystem system,
    string connectionString,
    bool updateAccount,
    EntityCache.TransferSqquestAggregator transferwaiter,
    List<Guid> productStatusGuid,
    TransferSettings sett)

        {


            var ret = new ReturnedSaveFuncInfo();
            try
            {
                using (var m = new JaegerMonitor(nameof(SaveOnAccountingV5)))
                {
                    // Products already transferred: report success without reading or saving
                    // anything. The finally block below still runs on this return, as on every
                    // other exit.
                    if (sett.Product)
                    {
                        transferwaiter.Product.TaskStatus.TrySetResult(!ret.HasError);
                        transferwaiter.ReturnedResult.AddReturnedValue(ret);
                        return ret;
                    }

                    transferwaiter.AddProductInformation("شروع عملیات دریافت کالاها از جداول قبل");
                    // PartitionId -1 and a default token are passed through to the stored
                    // procedure; the shared productStatusGuid list is filled with the Guids of
                    // products whose stock mode gets rewritten while reading.
                    var lstPrd = await List_Server_WebPrdAsync(-1, default, connectionString, transferwaiter, productStatusGuid);

                    // Read errors are merged into ret, so a row that failed to load also makes the
                    // HasError check after the save report an error.
                    ret.AddReturnedValue(lstPrd);
                    transferwaiter.AddProductInformation("درحال انتظار کالا برای ثبت گروه، واحد و انبارها");
                    // The save must not start until the group, unit and depot steps have each
                    // signalled their task; products carry references to groups and units, so
                    // saving earlier could run ahead of the rows they point to.
                    await Task.WhenAll(transferwaiter.PrdGroup.TaskStatus.Task, transferwaiter.PrdVahed.TaskStatus.Task, transferwaiter.Depot.TaskStatus.Task);
                    transferwaiter.AddProductInformation("شروع عملیات ذخیره سازی کالاهای جدید");
                    using (var xx = new JaegerMonitor("SaveOnAccountingV5_removedDelayOfTaskComplation"))

                    {
                        // The products are saved in one transaction (10 tries for the index
                        // rebuild); progress shows through the product messages above and below.
                        ret.AddReturnedValue(
                            await ProductBusiness.SaveRangeAsync(
                                contextGuid,
                                10,
                                lstPrd.value,
                                CancellationToken.None, false, 0,
                                system
                            ));

                        // On a save error the method returns here, and the finally block marks the
                        // step as failed.
                        if (ret.HasError)
                        {
                            transferwaiter.AddProductError("خطا در ذخیره کالا ها " + ret.GetErrorMessage());
                            return ret;
                        }

                        // Count is read null-safely; an empty table check in the reader gives an
                        // empty list, which reports 0.
                        transferwaiter.AddProductSuccess($"پایان عملیات انتقال کالاها با انتقال {lstPrd.value?.Count} کالا");

                    }
                }
            }
            catch (Exception e)
            {
                // Any exception is recorded in ret, which makes HasError true so the finally block
                // stores a failed state.
                ret.AddReturnedValue(e);
                Log.Error(e, "");
                transferwaiter.AddProductError("خطا در انتقال کالاها " + e.Message);


            }
            finally
            {
                // Runs on every exit, including both early returns above. If the aggregator's task
                // is a TaskCompletionSource, only the first TrySetResult takes effect, so the skip
                // path's earlier signal stands.
                sett.Product = !ret.HasError;

                transferwaiter.Product.TaskStatus.TrySetResult(!ret.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(ret);
            }

            return ret;


        }


        /// <summary>
        /// Returns every product row for the partition, along with any errors met while reading. On
        /// an error other than cancellation it still returns the products collected up to that
        /// point. Cancellation is recorded and then rethrown, so the caller sees the exception
        /// instead of a partial result.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<List<WebProduct>>> List_Server_WebPrdAsync(short PartitinId, CancellationToken token, string connectionString, EntityCache.TransferSqquestAggregator transferwaiter, List<Guid> productStatusList)
        {
            using var m = new JaegerMonitor(nameof(List_Server_WebPrdAsync));
            var sw1 = System.Diagnostics.Stopwatch.StartNew();
            var ret = new ReturnedSaveFuncInfoWithValue<List<WebProduct>>
            {
                value = new List<WebProduct>()
            };

            try
            {


                // If the table lookup for "Products_group" or "Products" gives null or no entries,
                // an empty list is returned with no error, so a database without these tables
                // transfers zero products.
                if (!((await SqlServerTableInformation.GetAllAsync(connectionString, "Products_group"))?.Any() ?? false))
                {
                    return ret;

                }
                if (!((await SqlServerTableInformation.GetAllAsync(connectionString, "Products"))?.Any() ?? false))
                {
                    return ret;

                }



                using (var con = new SqlConnection(connectionString))
                using (var cmd = new SqlCommand("sp_Products_SelectByPartition", con) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("@PartitionId", PartitinId);
                    await con.OpenAsync(token);
                    // The reader is opened without the token; cancellation is checked on each
                    // ReadAsync and again inside the loop.
                    using var dr = await cmd.ExecuteReaderAsync();
                    {
                        // Holds the pending depot-relation and barcode lookups for products
                        // already read, so the reader does not wait on them row by row.
                        List<Task> taskList = new List<Task>();
                        while (await dr.ReadAsync(token))
                        {
                            token.ThrowIfCancellationRequested();
                            var att = LoadData(dr);
                            ret.AddReturnedValue(att);
                            // LoadData leaves value null only when it fails before assigning it;
                            // such rows are skipped, but their error has already been merged into
                            // ret.
                            if (att.value == null) continue;
                            ret.value.Add(att.value);
                            // Products in this stock mode are recorded in the caller's list and
                            // switched to AutoManage before saving, so the caller can tell
                            // afterwards which products had the original mode.
                            if (att.value.Mojodi == ProductMojodiSt.ByFatorWithZeroMojodiAndNegative)
                            {
                                productStatusList.Add(att.value.Guid);
                                att.value.Mojodi = ProductMojodiSt.AutoManage;
                            }

                            // Each product starts two lookups that are given the product object
                            // and the connection string, not this open connection.
                            taskList.Add(clsPrdAnbarRelation.list_Server_WebPrdAnbarRelationAsync(att.value, connectionString));
                            taskList.Add(ClsBarCode.list_Server_BarcodeAsync(att.value, connectionString));
                            // Limits the pending lookups: each row adds two tasks, and whenever
                            // more than 10 are pending, completed ones are removed until 10
                            // remain. For example, after the sixth row there are 12 tasks, and the
                            // loop waits until two have finished.
                            while (taskList.Count > 10)
                            {
                                var b = await Task.WhenAny(taskList);
                                taskList.Remove(b);
                            }

                            // Progress is reported every 100 products, for example at 100, 200 and
                            // 300, not on every row.
                            if (ret.value.Count % 100 == 0)
                            {
                                transferwaiter.AddProductInformation($"دریافت {ret.value.Count} قلم کالا");
                            }
                        }

                        // The reader's connection is closed before waiting on the remaining
                        // lookups, because they do not use it.
                        con.Close();

                        // Only tasks still in the list are awaited here; tasks removed earlier by
                        // WhenAny were already complete.
                        await Task.WhenAll(taskList);

                        transferwaiter.AddProductInformation($"اتمام عملیات دریافت کالاها با دریافت {ret.value.Count} قلم کالا");

                    }
                }
            }
            catch (OperationCanceledException e)
            {
                ret.AddReturnedValue(e);
                throw;

            }
            catch (ThreadAbortException e)
            {
                ret.AddReturnedValue(e);

            }
            catch (Exception e)
            {
                Log.Error(e, "");


                ret.AddReturnedValue(e);
            }


            return ret;
        }




        /// <summary>
        /// Builds one WebProduct from the current reader row. Each column is copied only when it is
        /// not DBNull, so a null column leaves the property at its initial value. The casts require
        /// exact column types: ID int, ID_GROUP, vahed and Mojodi smallint, Code bigint, V2ID to
        /// V4ID int narrowed to short, and the QT columns as float (double).
        /// </summary>
        private static ReturnedSaveFuncInfoWithValue<WebProduct> LoadData(SqlDataReader dr)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<WebProduct>();
            try
            {
                WebProduct w = new WebProduct();
                if (dr["ID"] != DBNull.Value) w.Id = (int)dr["ID"];
                if (dr["ID_GROUP"] != DBNull.Value) w.IdGroup = (short)dr["ID_GROUP"];
                if (dr["ID_PRODUCTS"] != DBNull.Value) w.IdProduct = dr["ID_PRODUCTS"].ToString();
                // Prices are rounded to whole units with Math.Round's default banker's rounding,
                // so 1234.5 becomes 1234 and 1235.5 becomes 1236.
                if (dr["buy1"] != DBNull.Value) w.Buy1 = Math.Round((decimal)dr["buy1"], 0);
                if (dr["buy2"] != DBNull.Value) w.Buy2 = Math.Round((decimal)dr["buy2"], 0);
                if (dr["buy3"] != DBNull.Value) w.Buy3 = Math.Round((decimal)dr["buy3"], 0);
                if (dr["description"] != DBNull.Value) w.Description = dr["description"].ToString();
                if (dr["Mojodi"] != DBNull.Value) w.Mojodi = (ProductMojodiSt)(short)dr["Mojodi"];
                if (dr["name"] != DBNull.Value) w.Name = dr["name"].ToString();
                if (dr["pic"] != DBNull.Value) w.Pic = dr["pic"].ToString();
                if (dr["sell1"] != DBNull.Value) w.Sell1 = Math.Round((decimal)dr["sell1"], 0);
                if (dr["sell2"] != DBNull.Value) w.Sell2 = Math.Round((decimal)dr["sell2"], 0);
                if (dr["sell3"] != DBNull.Value) w.Sell3 = Math.Round((decimal)dr["sell3"], 0);
                if (dr["sell4"] != DBNull.Value) w.Sell4 = Math.Round((decimal)dr["sell4"], 0);
                if (dr["sell5"] != DBNull.Value) w.Sell5 = Math.Round((decimal)dr["sell5"], 0);
                if (dr["sell6"] != DBNull.Value) w.Sell6 = Math.Round((decimal)dr["sell6"], 0);
                if (dr["sell7"] != DBNull.Value) w.Sell7 = Math.Round((decimal)dr["sell7"], 0);
                if (dr["sell8"] != DBNull.Value) w.Sell8 = Math.Round((decimal)dr["sell8"], 0);
                if (dr["statuse"] != DBNull.Value) w.Status = (bool)dr["statuse"];
                if (dr["T1"] != DBNull.Value) w.T1 = dr["T1"].ToString();
                if (dr["T2"] != DBNull.Value) w.T2 = dr["T2"].ToString();
                if (dr["T3"] != DBNull.Value) w.T3 = dr["T3"].ToString();
                if (dr["T4"] != DBNull.Value) w.T4 = dr["T4"].ToString();
                if (dr["T5"] != DBNull.Value) w.T5 = dr["T5"].ToString();
                if (dr["T6"] != DBNull.Value) w.T6 = dr["T6"].ToString();
                if (dr["T7"] != DBNull.Value) w.T7 = dr["T7"].ToString();
                if (dr["T8"] != DBNull.Value) w.T8 = dr["T8"].ToString();
                if (dr["vahed"] != DBNull.Value) w.VahedId = (short)dr["vahed"];
                if (dr["GroupName"] != DBNull.Value) w.GroupName = dr["GroupName"].ToString();
                // These numeric columns are read through their text form with ParseToDecimal, not
                // by a direct cast.
                if (dr["W"] != DBNull.Value) w.Width = dr["W"].ToString().ParseToDecimal();
                if (dr["Weight"] != DBNull.Value) w.Weight = dr["Weight"].ToString().ParseToDecimal();
                if (dr["Amount"] != DBNull.Value) w.Amount = (float)dr["Amount"].ToString().ParseToDecimal();
                if (dr["BAZARYABPERCENT"] != DBNull.Value) w.BPercent1 = dr["BAZARYABPERCENT"].ToString().ParseToDecimal();
                if (dr["Discount_Percent"] != DBNull.Value) w.DiscountPercent = dr["Discount_Percent"].ToString().ParseToDecimal();
                if (dr["H"] != DBNull.Value) w.Height = dr["H"].ToString().ParseToDecimal();
                if (dr["GUID"] != DBNull.Value) w.Guid = (Guid)dr["GUID"];
                if (dr["FullContent"] != DBNull.Value) w.FullContent = dr["FullContent"].ToString();
                if (dr["QuickText"] != DBNull.Value) w.QuickText = dr["QuickText"].ToString();
                if (dr["Code"] != DBNull.Value) w.Code = (long)dr["Code"];
                if (dr["V2ID"] != DBNull.Value) w.V2Id = (short)(int)dr["V2ID"];
                if (dr["V3ID"] != DBNull.Value) w.V3Id = (short)(int)dr["V3ID"];
                if (dr["V4ID"] != DBNull.Value) w.V4Id = (short)(int)dr["V4ID"];
                if (dr["V2QT"] != DBNull.Value) w.V2Qt = (decimal)(double)dr["V2QT"];
                if (dr["V3QT"] != DBNull.Value) w.V3Qt = (decimal)(double)dr["V3QT"];
                if (dr["V4QT"] != DBNull.Value) w.V4Qt = (decimal)(double)dr["V4QT"];
                if (dr["ScaleST"] != DBNull.Value) w.ScaleSt = (bool)dr["ScaleST"];
                if (dr["Sell2QT"] != DBNull.Value) w.Sell2Qt = (float)(double)dr["Sell2QT"];
                if (dr["Sell3QT"] != DBNull.Value) w.Sell3Qt = (float)(double)dr["Sell3QT"];
                if (dr["Sell4QT"] != DBNull.Value) w.Sell4Qt = (float)(double)dr["Sell4QT"];
                if (dr["Sell5QT"] != DBNull.Value) w.Sell5Qt = (float)(double)dr["Sell5QT"];
                if (dr["Sell6QT"] != DBNull.Value) w.Sell6Qt = (float)(double)dr["Sell6QT"];
                if (dr["Sell7QT"] != DBNull.Value) w.Sell7Qt = (float)(double)dr["Sell7QT"];
                if (dr["Sell8QT"] != DBNull.Value) w.Sell8Qt = (float)(double)dr["Sell8QT"];
                if (dr["Guid_Group"] != DBNull.Value) w.GuidGroup = (Guid)dr["Guid_Group"];
                if (dr["Guid_Vahed"] != DBNull.Value) w.GuidVahed = (Guid)dr["Guid_Vahed"];
                if (dr["V2_Guid"] != DBNull.Value) w.V2Guid = (Guid)dr["V2_Guid"];
                if (dr["V3_Guid"] != DBNull.Value) w.V3Guid = (Guid)dr["V3_Guid"];
                if (dr["V4_Guid"] != DBNull.Value) w.V4Guid = (Guid)dr["V4_Guid"];
                if (dr["CreateDate"] != DBNull.Value) w.CreateDate = (DateTime)dr["CreateDate"];
                // A creation year outside 2000 to 2050 is replaced with the current time. This
                // also covers a null column, if CreateDate still holds its default year 1; for
                // example, a stored 1990-05-01 becomes now.
                if (w.CreateDate.Year < 2000 || w.CreateDate.Year > 2050)
                {
                    w.CreateDate = DateTime.Now;
                }




                // Every loaded product starts as unchanged with type Product. It is marked Special
                // when its name or group name contains '#', for example a group named "#Gifts".
                w.ServerStatus = ServerStatusForClient.not_Changed;
                w.Special = (w.Name?.Contains("#") ?? false) || (w.GroupName?.Contains("#") ?? false);
                // The stored image list is one comma-separated string; SaveRangeAsync joins it
                // back with the same separator.
                if (dr["ImageList"] != DBNull.Value) w.ImageListData = dr["ImageList"]?.ToString()?.SplitString(",");
                w.Type = EnProductType.Product;

                // The value is assigned before the remaining columns are read, so a failure in any
                // of them returns a partly filled product together with the error.
                // List_Server_WebPrdAsync still adds such a product.
                ret.value = w;




                if (dr["BuyLast"] != DBNull.Value) w.BuyLast = Math.Round((decimal)dr["BuyLast"], 0);
                // This second read of BAZARYABPERCENT uses ParseToDecimal(0, 3) and overwrites the
                // value set from the same column earlier.
                if (dr["BAZARYABPERCENT"] != DBNull.Value) w.BPercent1 = dr["BAZARYABPERCENT"].ToString().ParseToDecimal(0, 3);
                if (dr["BPercent2"] != DBNull.Value) w.BPercent2 = dr["BPercent2"].ToString().ParseToDecimal(0, 3);
                if (dr["BPercent3"] != DBNull.Value) w.BPercent3 = dr["BPercent3"].ToString().ParseToDecimal(0, 3);
                if (dr["BPercent4"] != DBNull.Value) w.BPercent4 = dr["BPercent4"].ToString().ParseToDecimal(0, 3);



            }
            catch (Exception e)
            {
                Log.Error(e, "");

                ret.AddReturnedValue(e);
            }

            return ret;
        }


        /// <summary>
        /// Writes each product through sp_Products_Save_Host on one open connection, reusing one
        /// command for every item. A failing item is logged, reported, and added as a failed
        /// delivery, and the loop goes on to the next item. If opening the connection fails, the
        /// outer handler logs it and an empty list is returned.
        /// </summary>
        public static async Task<List<WebDelivery>> SaveRangeAsync(List<WebProduct> lst, string connectionString)
        {
            using var m = new JaegerMonitor(nameof(SaveRangeAsync));
            var ret = new List<WebDelivery>();
            try
            {
                using (SqlConnection con = new SqlConnection(connectionString))
                using (SqlCommand cmd = new SqlCommand {CommandType = CommandType.StoredProcedure, CommandText = "[sp_Products_Save_Host]",Connection = con})
                {
                    await con.OpenAsync();


                    foreach (WebProduct item in lst)
                    {
                        try
                        {
                            // Local unit and group ids are filled in from their Guids when the id
                            // is zero or negative and the Guid is set. This changes the caller's
                            // items, and it must happen before the parameters below, which read
                            // these ids.
                            if ((item.VahedId <= 0 && item.GuidVahed!=Guid.Empty))
                            {
                                item.VahedId = clsPrdVahed.Get(item.GuidVahed, connectionString).Id;
                            }

                            if ((item.V2Id <= 0 && (item.V2Guid ?? Guid.Empty)!=Guid.Empty))
                            {
                                item.V2Id = clsPrdVahed.Get(item.V2Guid.Value, connectionString).Id;
                            }
                            if ((item.V3Id <= 0 && (item.V3Guid ?? Guid.Empty)!=Guid.Empty))
                            {
                                item.V3Id = clsPrdVahed.Get(item.V3Guid.Value, connectionString).Id;
                            }
                            if ((item.V4Id <= 0 && (item.V4Guid ?? Guid.Empty)!=Guid.Empty))
                            {
                                item.V4Id = clsPrdVahed.Get(item.V4Guid.Value, connectionString).Id;
                            }
                            if ((item.IdGroup <= 0 && item.GuidGroup!=Guid.Empty))
                            {
                                item.IdGroup = clsPrdGroup.LoadData(item.GuidGroup, connectionString).Id;
                            }
                            // Parameters are cleared for each item because the same command object
                            // is reused throughout the loop.
                            cmd.Parameters.Clear();
                            cmd.Parameters.AddWithValue("@ID", item.Id);
                            cmd.Parameters.AddWithValue("@ID_PRODUCTS", item.IdProduct);
                            // Null strings are sent as empty strings; for example, a product with
                            // no name is saved with NAME "".
                            cmd.Parameters.AddWithValue("@NAME", item.Name??"");
                            cmd.Parameters.AddWithValue("@VAHED", item.VahedId);
                            cmd.Parameters.AddWithValue("@DESCRIPTION", item.Description??"");
                            cmd.Parameters.AddWithValue("@ID_GROUP", item.IdGroup);
                            cmd.Parameters.AddWithValue("@STATUSE", item.Status);
                            cmd.Parameters.AddWithValue("@BUY1", Math.Round(item.Buy1, 0));
                            cmd.Parameters.AddWithValue("@BUY2", Math.Round(item.Buy2, 0));
                            cmd.Parameters.AddWithValue("@BUY3", Math.Round(item.Buy3, 0));
                            cmd.Parameters.AddWithValue("@SELL1", Math.Round(item.Sell1, 0));
                            cmd.Parameters.AddWithValue("@SELL2", Math.Round(item.Sell2, 0));
                            cmd.Parameters.AddWithValue("@SELL3", Math.Round(item.Sell3, 0));
                            cmd.Parameters.AddWithValue("@SELL4", Math.Round(item.Sell4, 0));
                            cmd.Parameters.AddWithValue("@SELL5", Math.Round(item.Sell5, 0));
                            cmd.Parameters.AddWithValue("@SELL6", Math.Round(item.Sell6, 0));
                            cmd.Parameters.AddWithValue("@SELL7", Math.Round(item.Sell7, 0));
                            cmd.Parameters.AddWithValue("@SELL8", Math.Round(item.Sell8, 0));
                            cmd.Parameters.AddWithValue("@PIC", item.Pic??"");
                            cmd.Parameters.AddWithValue("@H", item.Height);
                            cmd.Parameters.AddWithValue("@W", item.Width);
                            cmd.Parameters.AddWithValue("@WEIGHT", item.Weight);
                            cmd.Parameters.AddWithValue("@T1", item.T1 ?? "");
                            cmd.Parameters.AddWithValue("@T2", item.T2 ?? "");
                            cmd.Parameters.AddWithValue("@T3", item.T3 ?? "");
                            cmd.Parameters.AddWithValue("@T4", item.T4 ?? "");
                            cmd.Parameters.AddWithValue("@T5", item.T5 ?? "");
                            cmd.Parameters.AddWithValue("@T6", item.T6 ?? "");
                            cmd.Parameters.AddWithValue("@T7", item.T7 ?? "");
                            cmd.Parameters.AddWithValue("@T8", item.T8 ?? "");
                            // The stock mode goes out as a short, the same form LoadData casts
                            // back to ProductMojodiSt.
                            cmd.Parameters.AddWithValue("@MOJODI", (short)item.Mojodi);
                            cmd.Parameters.AddWithValue("@BAZARYABPERCENT", (decimal)item.BPercent1);
                            cmd.Parameters.AddWithValue("@DiscountPercent", (decimal)item.DiscountPercent);
                            cmd.Parameters.AddWithValue("@ISSerial", item.IsSerial);
                            cmd.Parameters.AddWithValue("@ScaleST", item.ScaleSt);
                            cmd.Parameters.AddWithValue("@DateCreate", item.CreateDate);
                            cmd.Parameters.AddWithValue("@BuyLast", Math.Round(item.BuyLast, 0));
                            cmd.Parameters.AddWithValue("@AutoSellST", item.AutoSellSt);
                            // IsShenas is sent as false for every product.
                            cmd.Parameters.AddWithValue("@IsShenas", false);
                            cmd.Parameters.AddWithValue("@BPercent2", item.BPercent2);
                            cmd.Parameters.AddWithValue("@BPercent3", item.BPercent3);
                            cmd.Parameters.AddWithValue("@BPercent4", item.BPercent4);
                            cmd.Parameters.AddWithValue("@ISMaliat", item.IsTax);
                            cmd.Parameters.AddWithValue("@FullContent", item.FullContent??"");
                            cmd.Parameters.AddWithValue("@QuickText", item.QuickText??"");
                            cmd.Parameters.AddWithValue("@GUID", item.Guid);
                            cmd.Parameters.AddWithValue("@Special", item.Special);
                            // A null or empty image list is sent as ""; otherwise the names are
                            // joined by commas, so ["a.jpg", "b.jpg"] becomes "a.jpg,b.jpg".
                            if (item?.ImageListData == null || item?.ImageListData.Count <= 0)
                            {
                                cmd.Parameters.AddWithValue("@imgList", "");
                            }
                            else
                            {
                                cmd.Parameters.AddWithValue("@imgList", string.Join(",", item.ImageListData));
                            }


                            await cmd.ExecuteNonQueryAsync();


                            MessageDisplayInstance.SetNotification(
                                EntityPart.Product,
                                "ذخیره سازی کالای  " + item.Name,
                                "با موفقیت انجام شد",
                                MessageStatus.Accept);

                            // A successful save yields a delivery with status true and empty
                            // messages, keyed by the product Guid.
                            var q = new WebDelivery
                            {
                                Guid = item.Guid,
                                Message = "",
                                DeliveryStatus = true,
                                DeliveryDate = DateTime.Now,
                                ShortMessage = "",
                                Part = EntityPart.Product
                            };

                            ret.Add(q);
                        }
                        catch (Exception e)
                        {
                            // The failed item is logged with its JSON form, so the record that
                            // caused the failure can be seen in the log.
                            WebErrorLog.ErrorLogInstance.StartLog(e, "Item:" + item.ToStringJson(false));


                            WebDelivery dl = new WebDelivery
                            {
                                Guid = item.Guid,
                                Message = e.Message,
                                DeliveryStatus = false,
                                DeliveryDate = DateTime.Now,
                                ShortMessage = e.Message,
                                Part = EntityPart.Product
                            };


                            MessageDisplay.MessageDisplayInstance.SetMessage("خطا در ذخیره سازی کالا با نام   " + item.Name + " === " + e.Message);
                            MessageDisplayInstance.SetNotification(
                                EntityPart.Product,
                                "  ذخیره سازی کالای  " + item.Name,
                                "خطا در ذخیره سازی به علت" + e.Message,
                                MessageStatus.Reject);
                            ret.Add(dl);

                        }


                    }

                    // If an exception escapes the loop, this line is skipped; the using blocks
                    // dispose the command and connection, and the outer handler logs the error.
                    con.Close();
                }
            }
            catch (Exception e)
            {

                WebErrorLog.ErrorLogInstance.StartLog(e);


            }

            // The list holds one entry for each item processed before any outer failure, so its
            // length may be smaller than lst.
            return ret;
        }

        /// <summary>
        /// Looks up the Guid of the product row with the given numeric id, synchronously. It
        /// returns Guid.Empty when no row matches, when the column is null, or when any exception
        /// occurs, which is logged. Callers therefore cannot tell a missing product from a failed
        /// query.
        /// </summary>
        public static Guid GetGuidById(int id, string connectionString)
        {

            using var m = new JaegerMonitor(nameof(GetGuidById));
            Guid guid = Guid.Empty;
            try
            {
                using (SqlConnection con = new SqlConnection(connectionString))
                using (SqlCommand cmd = new SqlCommand("Select [Guid] from Products where id=@id", con) { CommandType = CommandType.Text })
                {
                    cmd.Parameters.AddWithValue("@id", id);
                    con.Open();

                    using SqlDataReader dr = cmd.ExecuteReader();
                    {
                        // Only the first matching row is read.
                        if (dr.Read())
                        {
                            if (dr["Guid"] != DBNull.Value) guid = (Guid)dr["Guid"];
                        }

                        con.Close();
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");

            }

            return guid;
        }



    }

}
