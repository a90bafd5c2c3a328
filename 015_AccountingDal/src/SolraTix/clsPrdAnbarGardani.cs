/*
 * Moves stock-count sheets from the Products_AnbarGardani table into the accounting layer and
 * saves them as documents. SaveOnAccountingV5 first waits for the moein, tafsil, user, product and
 * depot transfer tasks. It then reads header rows and their detail rows through
 * list_Server_AnbarGardaniAsync and LoadDataAsync and maps them to business objects. It appends an
 * opening-balance sheet that AddVirtualPageAsync builds from Products_anbar_relation, and saves
 * each sheet in turn. The outcome is signalled through transferwaiter.AnbarGardani.TaskStatus and
 * persisted in sett.AnbarGardani, so a later run with that flag set skips the whole transfer.
 */
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using JallaLio.AssistanceClasses;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Settings.Accounting;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SolraTix
{
    /// <summary>
    /// Holds only static members and keeps no state; every call takes the context Guid and builds
    /// its own SQL connection string from it.
    /// </summary>
    public class clsPrdAnbarGardani
    {
        /// <summary>
        /// انتقال انبارگردانی به حسابداری جدید
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveOnAccountingV5(string contextGuid, EnSystem system, TransferSqquestAggregator transferwaiter, TransferSettings sett)
        {
            ReturnedSaveFuncInfo result = new ReturnedSaveFuncInfo();
            try
            {
                // The flag means the transfer already succeeded, so the step is skipped. Because
                // result is still empty, the task is completed with true and the empty result is
                // recorded, so anything waiting on this step is not left blocked.
                if (sett.AnbarGardani)
                {
                    transferwaiter.AnbarGardani.TaskStatus.TrySetResult(!result.HasError);
                    transferwaiter.ReturnedResult.AddReturnedValue(result);
                    return result;
                }

                transferwaiter.AddProductInformation("درحال انتظار انبارگردانی برای حساب های معین، تفصیلی، کاربران، کالا و انبارها");

                // The saved sheets refer to moein and tafsil accounts, users, products and depots,
                // so those transfers must finish first. WhenAll only waits for them; their boolean
                // outcomes are not inspected here.
                var moein = transferwaiter.Moein.TaskStatus.Task;
                var tafsil = transferwaiter.Tafsil.TaskStatus.Task;
                var user = transferwaiter.User.TaskStatus.Task;
                var product = transferwaiter.Product.TaskStatus.Task;
                var depot = transferwaiter.Depot.TaskStatus.Task;

                await Task.WhenAll(moein, tafsil, user, product, depot);

                var monitor = new JaegerMonitor("SaveOnAccountingV5", 60000);
                try
                {
                    transferwaiter.AddProductInformation("شروع عملیات انتقال انبارگردانی");
                    // Returns null when the source table does not exist; the mapper receives that
                    // null and the next check handles a null or empty result.
                    var resLST = await list_Server_AnbarGardaniAsync(default(CancellationToken), contextGuid);
                    var lstData = await PrdAnbarGardaniMapper.Instance.MapListAsync(contextGuid, resLST);

                    Guid userguid;
                    if (lstData == null || lstData.Count <= 0)
                    {
                        // With no source sheets there is no row to take a user from, so the first
                        // cashier's Guid is used, or Guid.Empty when there are none. The list is
                        // created so the opening-balance sheet can still be added.
                        userguid = (await CashierBusiness.GetAllAsync(contextGuid, true))?.FirstOrDefault()?.Guid ?? Guid.Empty;
                        lstData ??= new List<PrdAnbarGardaniBusiness>();
                    }
                    else
                    {
                        // The first sheet's user becomes the default for every sheet whose
                        // CashierGuid column was null.
                        userguid = lstData.First().UserGuid;
                    }

                    // The first sheet itself may have had a null CashierGuid, so the same cashier
                    // fallback applies here.
                    if (userguid == Guid.Empty)
                    {
                        userguid = (await CashierBusiness.GetAllAsync(contextGuid, true))?.FirstOrDefault()?.Guid ?? Guid.Empty;
                    }

                    // Builds the opening-balance sheet with Number 0 and SanadNo 0, owned by the
                    // resolved user.
                    var ezafeKasrs = await AddVirtualPageAsync(contextGuid, 0, 0, userguid);

                    if (ezafeKasrs != null)
                    {
                        // The opening sheet is kept only when its KasrCount or EzafeCount is
                        // nonzero; an opening sheet with neither is dropped.
                        if (ezafeKasrs.KasrCount != 0 || ezafeKasrs.EzafeCount != 0)
                        {
                            lstData.Add(ezafeKasrs);
                        }
                    }
                    if (lstData.Count > 0)
                    {
                        // Before each progress callback, the token from the previous callback is
                        // cancelled and a new one is created, so a handler still working on an
                        // earlier report can see that it has been superseded.
                        CancellationTokenSource tokenSource = new CancellationTokenSource();
                        var counter = 0;
                        var applyPersentage = transferwaiter.AnbarGardani.PercentageAction;
                        foreach (var item in lstData)
                        {
                            // This runs before saving so that no sheet is stored with an empty
                            // user.
                            if (item.UserGuid == Guid.Empty)
                            {
                                item.UserGuid = userguid;
                            }

                            counter++;
                            // Each save's outcome is merged into result and the loop continues
                            // after a failure. The error check therefore happens only once, after
                            // every sheet has been attempted.
                            var resSanad = await item.SaveAsync(system, (short)10, false, false, default(CancellationToken), true, (short)10, ""); // جدول انبارگردانی
                            result.AddReturnedValue(resSanad);
                            resSanad = null;

                            if (applyPersentage != null)
                            {
                                tokenSource?.Cancel();
                                tokenSource = new CancellationTokenSource();
                                var cancelToken = tokenSource.Token;

                                // The total is the raw row count, not lstData.Count. With 4 source
                                // rows plus the opening sheet, the reports run 1 of 4 through 5 of
                                // 4.
                                applyPersentage(new PercenteCompletedEventArgs(resLST?.Count ?? 0, counter, item.Number.ToString(), cancelToken));
                            }
                        }

                        tokenSource = null;
                        applyPersentage = null;
                    }

                    // The early return still runs both finally blocks, so the monitor is disposed,
                    // the flag is stored as false and the task is completed with false.
                    if (result.HasError)
                    {
                        transferwaiter.AddProductError($"خطا در ذخیره سازی انبارگردانی {result.GetErrorMessage()}");
                        return result;
                    }
                    else
                    {
                        // The reported count includes the opening-balance sheet when it was added.
                        transferwaiter.AddProductSuccess($"پایان انتقال انبارگردانی با انتقال {lstData?.Count ?? 0} برگه");
                    }
                }
                finally
                {
                    monitor?.Dispose();
                    monitor = null;
                }
            }
            catch (Exception exc)
            {
                // Any exception from waiting, reading, mapping or saving ends up here. It is
                // logged and turned into an error in result rather than thrown.
                result.AddReturnedValue(exc);
                Serilog.Log.Error(exc, "");
                transferwaiter.AddProductError($"خطا در انتقال انبارگردانی {exc.Message}");
            }
            finally
            {
                // This runs on every path, including the error return above. On success the flag
                // becomes true, so the next run takes the skip branch at the top.
                sett.AnbarGardani = !result.HasError;
                transferwaiter.AnbarGardani.TaskStatus.TrySetResult(!result.HasError);
                transferwaiter.ReturnedResult.AddReturnedValue(result);
            }

            return result;
        }

        /// <summary>
        /// Reads every header row and loads the details for each one. It returns null when the
        /// table is absent, and returns the rows read so far when the token is cancelled.
        /// </summary>
        private static async Task<List<WebPrdAnbarGardani>> list_Server_AnbarGardaniAsync(CancellationToken token, string contextGuid)
        {
            try
            {
                var resultInformationTableORG = await SqlServerTableInformation.GetAllAsync(contextGuid.GetSqlConnectionString(), "Products_AnbarGardani");

                if (resultInformationTableORG == null || !resultInformationTableORG.Any())
                {
                    return null;
                }

                var lst = new List<WebPrdAnbarGardani>();
                // The reader is consumed synchronously. Each row awaits a detail query through
                // LoadDataAsync while this reader stays open.
                var con = new SqlConnection(contextGuid.GetSqlConnectionString());
                var command = new SqlCommand("Select * From Products_AnbarGardani", con);
                con.Open();
                SqlDataReader dr = command.ExecuteReader();
                while (dr.Read())
                {
                    if (token.IsCancellationRequested)
                    {
                        break;
                    }

                    lst.Add(await LoadDataAsync(dr, token, contextGuid));
                }

                dr.Close();
                con.Close();

                return lst;
            }
            catch (OperationCanceledException)
            {
                // Cancellation and thread aborts are rethrown without logging; every other
                // exception is logged first and then rethrown.
                throw;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Copies each nullable column only when it is not DBNull, leaving the property's default
        /// otherwise. Status, Modified and Type are always overwritten. A column whose stored type
        /// does not match its cast throws, and that exception is logged and rethrown.
        /// </summary>
        private static async Task<WebPrdAnbarGardani> LoadDataAsync(SqlDataReader dr, CancellationToken token, string contextGuid)
        {
            var res = new WebPrdAnbarGardani();

            try
            {
                if (dr["Guid"] != DBNull.Value) { res.Guid = (Guid)dr["Guid"]; }
                res.Status = true;
                if (dr["Description"] != DBNull.Value) { res.Description = dr["Description"].ToString(); }
                if (dr["DateM"] != DBNull.Value) { res.DateM = (DateTime)dr["DateM"]; }
                if (dr["SanadST"] != DBNull.Value) { res.SanadSt = (SanadSt)dr["SanadST"]; }
                res.Modified = DateTime.Now;

                if (dr["Number"] != DBNull.Value) { res.Number = (int)dr["Number"]; }
                if (dr["SanadNO"] != DBNull.Value) { res.SanadNo = (int)dr["SanadNO"]; }

                // The source column CashierGuid feeds UserGuid, which SaveOnAccountingV5 later
                // fills in when it is empty.
                if (dr["CashierGuid"] != DBNull.Value) { res.UserGuid = (Guid)dr["CashierGuid"]; }
                if (dr["DateSabt"] != DBNull.Value) { res.DateSabt = (DateTime)dr["DateSabt"]; }

                if (dr["EzafeDebitMoeinGuid"] != DBNull.Value) { res.EzafeDebitMoeinGuid = (Guid)dr["EzafeDebitMoeinGuid"]; }
                if (dr["EzafeCreditTafsilGuid"] != DBNull.Value) { res.EzafeCreditTafsilGuid = (Guid)dr["EzafeCreditTafsilGuid"]; }
                if (dr["EzafeCreditMoeinGuid"] != DBNull.Value) { res.EzafeCreditMoeinGuid = (Guid)dr["EzafeCreditMoeinGuid"]; }
                if (dr["KasrDebitTafsilGuid"] != DBNull.Value) { res.KasrDebitTafsilGuid = (Guid)dr["KasrDebitTafsilGuid"]; }
                if (dr["EzafeDebitTafsilGuid"] != DBNull.Value) { res.EzafeDebitTafsilGuid = (Guid)dr["EzafeDebitTafsilGuid"]; }
                if (dr["KasrDebitMoeinGuid"] != DBNull.Value) { res.KasrDebitMoeinGuid = (Guid)dr["KasrDebitMoeinGuid"]; }
                if (dr["KasrCreditMoeinGuid"] != DBNull.Value) { res.KasrCreditMoeinGuid = (Guid)dr["KasrCreditMoeinGuid"]; }
                if (dr["KasrCreditTafsilGuid"] != DBNull.Value) { res.KasrCreditTafsilGuid = (Guid)dr["KasrCreditTafsilGuid"]; }

                res.Type = SanadType.AnbarGardani;

                res.DetList ??= new List<WebPrdAnbarGardaniDet>();
                // Details are fetched by the header Guid, so a row with a null Guid column looks
                // up details for Guid.Empty.
                res.DetList.AddRange(await clsPrdAnbarGardaniDet.list_Server_AnbarGardaniDetailAsync(res.Guid, token, contextGuid));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }

            return res;
        }


        #region حذف بعداز انبارگردانی

        /// <summary>
        /// For each detail row that matches a relation row on depot and product, this adds QTKasr
        /// to Amount and then subtracts QTEzafe. For example, Amount 10 with QTKasr 2 and QTEzafe 5
        /// becomes 12 and then 7.
        /// </summary>
        private static void FixAmount(string contextGuid)
        {
            try
            {
                using (var con = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    var cmd = new SqlCommand("UPDATE Acc_PrdAnbarRelation SET Amount = Acc_PrdAnbarRelation.Amount + Products_AnbarGardani_Detail.QTKasr FROM Products_AnbarGardani_Detail INNER JOIN Acc_PrdAnbarRelation ON Products_AnbarGardani_Detail.DepotGuid = Acc_PrdAnbarRelation.AnbarGuid AND Products_AnbarGardani_Detail.ProductGuid = Acc_PrdAnbarRelation.PrdGuid", con) { CommandType = CommandType.Text };
                    var cmd2 = new SqlCommand("UPDATE Acc_PrdAnbarRelation SET Amount = Acc_PrdAnbarRelation.Amount - Products_AnbarGardani_Detail.QTEzafe FROM Products_AnbarGardani_Detail INNER JOIN Acc_PrdAnbarRelation ON Products_AnbarGardani_Detail.DepotGuid = Acc_PrdAnbarRelation.AnbarGuid AND Products_AnbarGardani_Detail.ProductGuid = Acc_PrdAnbarRelation.PrdGuid", con) { CommandType = CommandType.Text };
                    con.Open();
                    // The two updates are separate statements with no transaction, so a failure in
                    // the second leaves the first applied. The exception is logged and not
                    // rethrown.
                    cmd.ExecuteNonQuery();
                    cmd2.ExecuteNonQuery();
                    con.Close();
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        #endregion


        #region انتقال موجودی اول دوره

        /// <summary>
        /// ایجاد برگه موجودی اول دوره
        /// </summary>
        private static async Task<PrdAnbarGardaniBusiness> AddVirtualPageAsync(string contextGuid, int id, int sanadNo, Guid cashierGuid)
        {
            // The item is created before the try block; a failure during setup is logged and
            // passed on to the caller.
            PrdAnbarGardaniBusiness item = new(contextGuid);

            try
            {
                // Each call creates a fresh Guid, so the opening sheet never collides with a
                // loaded sheet.
                item.Guid = Guid.NewGuid();
                // The opening sheet is dated at the start of the fiscal year taken from local
                // settings.
                item.DateM = (await LocalSettingBusiness.GetSettingAsync(contextGuid)).MaliYearSettings.MaliyearStart;
                item.Number = id;
                item.SanadNo = sanadNo;
                item.SanadSt = SanadSt.Debitor;
                item.KasrDebitTafsilGuid = null;
                // All four kasr and ezafe moein slots use the same default account, and every
                // tafsil slot is left null.
                item.KasrDebitMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein50;
                item.KasrCreditTafsilGuid = null;
                item.KasrCreditMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein50;
                item.EzafeDebitTafsilGuid = null;
                item.EzafeCreditTafsilGuid = null;
                item.EzafeDebitMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein50;
                item.EzafeCreditMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein50;
                item.UserGuid = cashierGuid;
                item.Description = "انتقال موجودی اول دوره";
                // The type Eftetahiye distinguishes this sheet from the loaded ones, which
                // LoadDataAsync types as AnbarGardani.
                item.Type = SanadType.Eftetahiye;
                // VirtualDetsAsync returns null when Products_anbar_relation does not exist, and
                // that value is passed on unchanged.
                item.AddRangeToDetList(await VirtualDetsAsync(contextGuid), true);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }

            return item;
        }

        /// <summary>
        /// ایجاد ردیف های حواله انبارگردانی
        /// </summary>
        private static async Task<List<PrdAnbarGardaniDetBusiness>> VirtualDetsAsync(string contextGuid)
        {
            try
            {
                // Checks that the relation table exists before querying it.
                var resultInformationTableORG = await SqlServerTableInformation.GetAllAsync(contextGuid.GetSqlConnectionString(), "Products_anbar_relation");

                if (resultInformationTableORG == null || !resultInformationTableORG.Any())
                {
                    return null;
                }

                var result = new List<PrdAnbarGardaniDetBusiness>();
                // The relation table holds integer ids, so it is joined to Products and
                // Products_anbar to get their Guids. Inner joins drop relations without a matching
                // product or depot, and the where clause keeps only rows with a nonzero opening
                // amount.
                var sqlQuery = $"select  Products.GUID As PrdGuid, Products_anbar.GUID As DepGuid, Products_anbar_relation.amount_first As Amount, Products_anbar_relation.Price As UnitPrice from Products_anbar_relation inner join Products on Products_anbar_relation.id_products=Products.ID inner join Products_anbar on Products_anbar_relation.id_anbar=Products_anbar.ID where Products_anbar_relation.amount_first<>0";
                using (var con = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    var cmd = new SqlCommand(sqlQuery, con);
                    con.Open();
                    using (var dr = cmd.ExecuteReader())
                    {
                        while (dr.Read())
                        {
                            // The casts require amount_first to be stored as float and Price as
                            // decimal. A null in either column throws. An amount of 2.5 becomes a
                            // QtRealAmount of 2.5m, and the other quantity fields keep their
                            // defaults.
                            result.Add(new PrdAnbarGardaniDetBusiness(contextGuid)
                            {
                                PrdGuid = (Guid)dr["PrdGuid"],
                                DptGuid = (Guid)dr["DepGuid"],
                                UnitPrice = (decimal)dr["UnitPrice"],
                                QtRealAmount = (decimal)(double)dr["Amount"],
                            });
                        }
                        dr.Close();
                        con.Close();
                        return result;
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        #endregion
    }
}
