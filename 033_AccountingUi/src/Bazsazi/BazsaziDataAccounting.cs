/*
 * Runs database repair, upgrade and migration steps for one accounting context, identified by a
 * context GUID, and collects each step's outcome in a ReturnedSaveFuncInfo; exceptions are logged
 * and folded into that result rather than thrown. GetBazsaziInstance keeps one instance per
 * context in a static dictionary. UpdateDatabaseSchemaAsync is the main pipeline: it runs
 * version-based clsData fixes, then product and bank fixes in parallel, a fix script, optional
 * checks and one-time cheque repairs guarded by local-setting flags, and finally stores the error
 * text under "hasBazsaziError", which GetError reads back. TransferDataFromV5ToV6Async copies
 * version-5 data into the current database while a progress form is shown on the owner's UI
 * thread. The remaining methods forward to clsData or clean up old version-5 databases.
 */
using AccountingDal.Fendador;
using AccountingDal.Interfaces;
using AccountingDal.Settings;
using AccountingDal.Settings.ApllicationSettings;
using AccountingDal.Settings.Refresh;
using AccountingDal.Settings.Version;
using AccountingDal.PelroTec;
using AccountingUi.Advanced;
using AccountingUi.Setting;
using AccountingUi.SanadUi.CheckSanad;
using JallaLio;
using JallaLio.AssistanceClasses;
using JallaLio.Persistence.Aggregator;
using JallaLio.Persistence.Repositories;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.LkService;
using EntityCache.Interfaces.Sync;
using FormCustom.Cache;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Settings;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Bazsazi
{
    /// <summary>
    /// Every instance method works against the database reached through
    /// ContextGuid.GetSqlConnectionString(), so one instance serves exactly one context.
    /// </summary>
    public class BazsaziDataAccounting : IBazsazi,PacketParser.Entities.Interfaces.IHasContext
    {

        public string ContextGuid { get; set; }

        public BazsaziDataAccounting(string contextGuid)
        {
            ContextGuid = contextGuid;
        }



        /// <summary>
        /// Static and parameterised by context so UpdateDatabaseSchemaAsync can run it on the
        /// thread pool next to the bank fix; a thrown exception is logged and added to the result,
        /// so callers detect failure through HasError.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> Bazsazi_ProductsAsync(string contextGuid)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                ret.AddReturnedValue(await AccFixProduct.FixAsync(contextGuid), ReturnedState.Success);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);

            }
            return ret;
        }





        /// <summary>
        /// Holds one instance per context GUID; entries are added by GetBazsaziInstance, and
        /// nothing in this class removes them.
        /// </summary>
        private static Dictionary<string, BazsaziDataAccounting> _instanceDic =
            new Dictionary<string, BazsaziDataAccounting>();
        /// <summary>
        /// Steps run in a fixed order and several checkpoints return early once ret has an error.
        /// awaitOnShowUi decides whether the checks are awaited, with their results merged into
        /// ret, or started in the background with their results discarded. Returning from inside
        /// the try skips the SetErrorAsync call at the end, so only a run that gets past every
        /// checkpoint, or throws, updates the stored error text.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateDatabaseSchemaAsync(bool awaitOnShowUi, bool checkForMoghayerat, bool fillKardex,EnSystem system,bool checkCrcBeforeExecution)
        {
            using var monitor =
                new JaegerMonitor(nameof(UpdateDatabaseSchemaAsync), 60000);

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // Empties every SqlConnection pool in the process, so each connection opened below
                // is a new physical connection rather than a reused one.
                SqlConnection.ClearAllPools();
                VersionModel version = await CLSRefresh.DbRefreshVerAsync(ContextGuid.GetSqlConnectionString());
                string exeVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                // The database version is converted to a number so FixNewAsync can pick which
                // fixes apply to it.
                long DBVersion = version.Version.VersionStringToLong(true);
                long ExeVersion = exeVersion.VersionStringToLong(true);

                string connection = ContextGuid.GetSqlConnectionString();

                ret.AddReturnedValue(await clsData.FixNewAsync(ContextGuid, connection, DBVersion, system, Application.StartupPath,
                    checkCrcBeforeExecution));
                if (ret.HasError) return ret;
                // Both fixes start at once and both run to completion even if one fails; WhenAll
                // yields their results in argument order, and they are merged before the
                // checkpoint.
                var result = await Task.WhenAll(
                    Task.Run(() => Bazsazi_ProductsAsync(ContextGuid)),
                    Task.Run(() => Bazsazi_BankSegestAsync(ContextGuid))
                );
                ret.AddReturnedValue(result);
                if (ret.HasError) return ret;
                // This connection is opened and closed by hand around the single fix-script run,
                // which is given a 30 second timeout.
                SqlConnection cn = new SqlConnection(connection);
                cn.Open();
                ret.AddReturnedValue(await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(ContextGuid), "acc_GetFixDatabaseScript",
                    true, ENSource.AccountingService, AccountingDal.PelroTec.Scripts.GetFixDatabaseScript(), cn, ContextGuid.GetSqlConnectionString(), timeOut: 30));
                cn.Close();
                if (ret.HasError) return ret;
                if (checkForMoghayerat)
                {
                    // The check receives the main form's TaskCompletionSource so it can attach to
                    // the form once it exists.
                    TaskCompletionSource<Form> mainFrom = BazsaziDataBaje.GetMainForm(ContextGuid);
                    if (awaitOnShowUi)
                        ret.AddReturnedValue(await CLSMoghayerat.CheckMoghayeratAsync(ContextGuid, mainFrom));
                    else
                        _ = Task.Run((() => CLSMoghayerat.CheckMoghayeratAsync(ContextGuid, mainFrom)));

                }
                // Only an error from an awaited check can be present here, since earlier errors
                // already returned; in that case DBRefVer keeps its previous value.
                if (!ret.HasError)
                {
                    LocalSettingBusiness setting = new LocalSettingBusiness(ContextGuid);
                    setting.Key = "DBRefVer";
                    setting.Value = AccountingDal.Settings.Version.VersionManagment.ExeVersion;
                    await LocalSettingBusiness.SaveAsync(ContextGuid, setting.Key, setting.Value);
                }

                if (fillKardex)
                {
                    // Always fire-and-forget: its result is never merged into ret, and it covers
                    // dates from fifty years before now.
                    _ = Task.Run(() => KardexBusiness.FillAsync(ContextGuid, system, null, null, DateTime.Now.AddYears(-50)));
                }

                // Stops here if the awaited check above reported an error, so the sanad check and
                // the SQL scripts are skipped.
                if (ret.HasError) return ret;
                if (awaitOnShowUi)
                    ret.AddReturnedValue(await clsSanadTaraz.CheckSanadAsync(ContextGuid,default));
                else
                    _ = Task.Run((() => clsSanadTaraz.CheckSanadAsync(ContextGuid, default)));

                // Runs whether or not awaitOnShowUi is set; its errors are recorded but do not
                // stop the block below.
                ret.AddReturnedValue(await RunScript.Instance.RunSqlScriptsAsync(BackupSettingsRepo.GetInstance(ContextGuid)
                    , ContextGuid.GetSqlConnectionString(), ENSource.AccountingService));



                // Dropping version-5 objects, the accounting script and the data repairs run only
                // in the awaited mode.
                if (awaitOnShowUi)
                {
                    ret.AddReturnedValue(await clsData.DropV5Async(ContextGuid, ContextGuid.GetSqlConnectionString()));
                    ret.AddReturnedValue(await ScriptManager.RunAccountingScriptAsync(ContextGuid,
                        ContextGuid.GetSqlConnectionString()));
                    

                    // One-time repair pattern: a missing or non-true flag means the repair has not
                    // succeeded yet. The flag is saved only when the repair reports no error, so a
                    // failed repair is retried on the next run.
                    var ln = await LocalSettingBusiness.GetAsync(ContextGuid, "FixReceptionCheque_5", true);
                    bool works = ln?.ParseToBoolean(false) ?? false;
                    if (works == false)
                    {
                        var receptionResult = await ReceptionCheckBusiness.FixDataAsync(ContextGuid);
                        ret.AddReturnedValue(receptionResult);
                        if (receptionResult.HasError == false)
                            await LocalSettingBusiness.SaveAsync(ContextGuid, "FixReceptionCheque_5", true.ToString());
                    }

                    // Same one-time pattern with its own flag, independent of the previous
                    // repair's outcome.
                    var ln2 = await LocalSettingBusiness.GetAsync(ContextGuid, "FixPardakhtCheque", true);
                    works = ln2?.ParseToBoolean(false) ?? false;
                    if (works == false)
                    {
                        var pardakhtResult = await PardakhtCheckShBusiness.FixDataAsync(ContextGuid);
                        ret.AddReturnedValue(pardakhtResult);
                        if (pardakhtResult.HasError == false)
                            await LocalSettingBusiness.SaveAsync(ContextGuid, "FixPardakhtCheque", true.ToString());

                    }

                    // Third independent flag-guarded repair; its failure is recorded but does not
                    // block the serial fix below.
                    var ln3 = await LocalSettingBusiness.GetAsync(ContextGuid, "FixPardakhtChequeM", true);
                    works = ln3?.ParseToBoolean(false) ?? false;
                    if (works == false)
                    {
                        var pardakhtMResult = await PardakhtCheckMBusiness.FixDataAsync(ContextGuid);
                        ret.AddReturnedValue(pardakhtMResult);
                        if (pardakhtMResult.HasError == false)
                            await LocalSettingBusiness.SaveAsync(ContextGuid, "FixPardakhtChequeM", true.ToString());

                    }

                    // Unlike the cheque repairs, this fix has no flag and runs on every awaited
                    // pass.
                    ret.AddReturnedValue(await PrdSerialBusiness.FixDataAsync(ContextGuid));
                }

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }


            // Reached after the try completes or after an exception is caught, so the stored
            // message reflects exceptions as well as collected errors.
            string errorMessage = await ret.GetErrorMessageAsync();
            await SetErrorAsync(ContextGuid, errorMessage);

            return ret;
        }


        /// <summary>
        /// Reads the value written by SetErrorAsync under the same key.
        /// </summary>
        public static string GetError(string contextGuid)
        {
            return clsSettings.GetValue(contextGuid, "hasBazsaziError");
        }

        public static async Task SetErrorAsync(string contextGuid, string errorMessage)
        {

            await clsSettings.SetValueAsync(contextGuid, "hasBazsaziError", errorMessage);
        }

        /// <summary>
        /// Static like the product fix so it can run in parallel with it; exceptions become errors
        /// in the returned result.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> Bazsazi_BankSegestAsync(string contextGuid)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                ret.AddReturnedValue(await UpdateBankSegest.UpdateAysnc(contextGuid, contextGuid.GetSqlConnectionString()));
                ;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);

            }
            return ret;

        }


        /// <summary>
        /// Flow: run temporary queries, build the persistence and UI aggregators, show the progress
        /// form, sync the data, optionally start the post-transfer fill, close the form, and report
        /// the outcome in the finally block.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> TransferDataFromV5ToV6Async(string contextGuidVersion5,CacheBaseForm owner,TransferSqquestAggregator aggregator)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                var contextHolder = WebContextHolder.GetWebContextHolder(contextGuidVersion5);
                // Its result is recorded but not checked, so the transfer continues even if these
                // queries fail.
                var tempRet = await clsData.Exec_TempQueriesThanShouldRemovedOrChangedOnNextVersions(ContextGuid,ContextGuid.GetSqlConnectionString());
                ret.AddReturnedValue(tempRet);

                var ulcAggregator =
                    new PersistenceAggregatorAccountingVersion5(ContextGuid.GetSqlConnectionString(), contextHolder);
                var userInterfaceAggregator =
                    new UserInterfaceAggregator(contextGuidVersion5, ENSource.AccountingService, owner, ulcAggregator);
                var transferParamaters = new SolraTix.TransferParameter()
                {
                    ContextGuid = ContextGuid,
                    System = EnSystem.Accounting,
                    IsUpdateAccount = true,
                    PersistenceAggregator = userInterfaceAggregator,
                    TransferWaiter = aggregator,
                    ContextGuidVersion5 = contextGuidVersion5
                };
                var dataConvertor =
                    new SolraTix.AccV5DataTransferToCache(ContextGuid.GetSqlConnectionString(), transferParamaters);

                Form frm = null;
                // BeginInvoke needs the owner's window handle, so this polls every 100 ms until
                // the handle exists; if the owner is disposed meanwhile, the method returns a
                // cancelled result, and the finally block still runs.
                while (!owner.IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (owner.IsDisposed)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                }

                // The progress form is created on the UI thread asynchronously, so frm may still
                // be null when later code reads it; a failure here is only logged and does not
                // stop the sync.
                owner.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        frm = new FrmTransferProgressFromV5ToV6(ContextGuid, dataConvertor);

                        frm.Show(owner);
                    }
                    catch (Exception ex1)
                    {
                        Serilog.Log.Error(ex1, "");
                    }


                }));

                // The sync runs while the progress form is showing; the form receives the same
                // convertor, presumably to display its progress.
                ret.AddReturnedValue(await dataConvertor.SyncDataAsync());

                // The background fill starts only when the sync succeeded and CheckTransferAsync
                // returns false; for example, a successful sync whose check returns true skips the
                // fill.
                var needWaitForCheckTransfer = !ret.HasError;
                if (needWaitForCheckTransfer)
                    needWaitForCheckTransfer = !await aggregator.CheckTransferAsync();
                if (needWaitForCheckTransfer)

                    _ = Task.Run(async () => await clsData.FillDataAfterTransferAsync(ContextGuid,
                        ContextGuid.GetSqlConnectionString()));

                while (!owner.IsHandleCreated)
                {
                    await Task.Delay(100); //صبر میکنیم تا فرم لود شود
                    if (owner.IsDisposed)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                }

                // The inner check is repeated because the form may be disposed between queuing the
                // delegate and its running on the UI thread.
                if (frm?.IsDisposed != true && owner?.IsDisposed != true)
                    owner.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            if (frm?.IsDisposed != true)
                            {
                                frm.Close();
                                frm.Dispose();
                            }
                        }
                        catch (Exception ex2)
                        {
                            Serilog.Log.Error(ex2, "");
                        }
                    }));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Runs on every path, including the early cancelled returns, and shows either the
                // collected errors or a success message on the owner's UI thread, provided the
                // owner is not disposed.
                if (owner?.IsDisposed == false)
                    owner.BeginInvoke(new Func<Task>(async () =>
                        {

                            try
                            {
                                if (ret.HasError)
                                {
                                    await owner.ShowReturnedSavedFuncInfoAsync(ret,
                                       "انتقال داده ها با شکست مواجه شد");
                                }
                                else
                                {
                                    owner.ShowMessage("انتقال داده ها با موفقیت انجام شد.", "پیغام سیستم");
                                }
                            }
                            catch (Exception ex3)
                            {
                                Serilog.Log.Error(ex3, "");
                            }


                        }));



            }
            return ret;

        }

     

        /// <summary>
        /// A database without the ApllicationSettings table is treated as valid and returns an
        /// empty result. Otherwise a stored version below 5589 adds an error; for example, 5588
        /// fails and 5589 passes.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckVersion5VersionIsValidAsync(string connectionString)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                var tables = await SqlServerTableInformation.GetAllAsync(connectionString, "ApllicationSettings");

                if (tables == null || tables.Any() == false)
                    return res;

              var version = await clsSettingsV5.GetVersionFromApplicationSettingAsync(connectionString);

                if (version < 5589)
                
                    res.AddError(EnSystem.Accounting, "نسخه فایل نصبی معتبر نمی باشد \r\n لطفا ابتدا نسخه 5.5.8.9 و سپس نسخه جاری را نصب نمایید");
                

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }

        /// <summary>
        /// Classifies the database by which of four sample tables exist. If all four or none exist,
        /// nothing changes. If only Acc_FileInfo exists, it is dropped. Any other combination, such
        /// as Acc_Product plus Acc_FileInfo, throws a descriptive exception that the catch turns
        /// into an error.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAccFileInfoTableOnOldV5DatabasesIfExistsAsync(string connectionString)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                List<string> sampleTables = new List<string>()
                {
                    "Acc_Cashier",    "Acc_Product",  "Acc_LocalSetting",    "Acc_FileInfo"
                };
                var existsTables = await SqlServerTableInformation.GetAllAsync(connectionString, sampleTables.ToArray());

                if (sampleTables.Count == existsTables.Count)
                {
                    return ret;
                }

                if (!existsTables.Any())
                    return ret;

                if (existsTables.Count == 1)
                {
                    // The table name is compared case-insensitively, so a differently cased
                    // Acc_FileInfo is still dropped.
                    if (string.Equals(existsTables.FirstOrDefault()?.TableName, "Acc_FileInfo",
                        StringComparison.CurrentCultureIgnoreCase))
                    {
                        using (SqlConnection cn = new SqlConnection(connectionString))
                        {
                            await cn.OpenAsync();
                            using (SqlCommand cmd = new SqlCommand("drop table Acc_FileInfo", cn))
                            {
                                await cmd.ExecuteNonQueryAsync();
                                cn.Close();
                            }
                        }
                        return ret;
                    }
                }
                // The exception text includes the lk serial, server, catalog and schema-qualified
                // names of the tables found, to identify the database in the log.
                var lk = await LkActivatorBaseBusiness.GetLkSerialAsync(ContextGuid);
                var connectionInfo = new SqlConnectionStringBuilder(connectionString);
                throw new Exception($"Does not match expected tables//LK({lk.value})//{connectionInfo.DataSource}/{connectionInfo.InitialCatalog}//{ string.Join(",", existsTables.Select(p=> "[" + p.SchemaName +"].[" + p.TableName +"]"))}");

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
                return ret;
            }
        }

        /// <summary>
        /// Forwards to clsData with this instance's context; the caller supplies the connection
        /// string.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> FillDataAfterTransferAsync(string connection)
        {
            return clsData.FillDataAfterTransferAsync(ContextGuid, connection);
        }

        /// <summary>
        /// Forwards using the context's own connection string.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> UpdateDatabaseConstraintsAsync(bool checkCrcBeforeExecution)
        {
            return clsData.UpdateDatabaseConstraintsAsync(ContextGuid, ContextGuid.GetSqlConnectionString(),checkCrcBeforeExecution);
        }

        /// <summary>
        /// Forwards using the context's own connection string.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> UpdateDatabaseColumnsAsync(bool checkCrcBeforeExecution)
        {
            return clsData.UpdateDatabaseColumnsAsync(ContextGuid,ContextGuid.GetSqlConnectionString(),checkCrcBeforeExecution);
        }
        /// <summary>
        /// The interface member forwards to the public overload, leaving webServiceUserName and
        /// webServicePassword at their defaults.
        /// </summary>
        Task<ReturnedSaveFuncInfoWithValue<ClsCache>> IBazsazi.InitCacheAsync(string contextGuid, string connectionString, bool autoConnectToServer, CacheBaseForm owner, IUserInterfaceAggregator aggregator) => InitCacheAsync(contextGuid, connectionString, autoConnectToServer, owner, aggregator);
        /// <summary>
        /// Passes the running assembly's version to the cache initialisation and returns its result
        /// with the created cache as value.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<ClsCache>> InitCacheAsync(string contextGuid,string connectionString, bool autoConnectToServer, CacheBaseForm owner, IUserInterfaceAggregator aggregator=null,string webServiceUserName="",string webServicePassword="")
        {
            ReturnedSaveFuncInfoWithValue<ClsCache> ret = new ReturnedSaveFuncInfoWithValue<ClsCache>();
            try
            {
                var exeVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

                var cls =await EntityCachConfigAccounting.InitAsync(contextGuid,connectionString,exeVersion, autoConnectToServer, owner,
                    aggregator);

                ret.AddReturnedValue(cls);
                // value stays null when the initialisation returns null.
                ret.value = cls?.value;

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Returns the cached instance for the context, or creates and registers one on first
        /// request.
        /// </summary>
        public static BazsaziDataAccounting GetBazsaziInstance(string contextGuid)
        {
            if (_instanceDic.TryGetValue(contextGuid, out var res))
            {
                return res;
            }

            res = new BazsaziDataAccounting(contextGuid);
            _instanceDic.Add(contextGuid, res);
            return res;

        }

      

        /// <summary>
        /// Forwards to clsData with this instance's context and the given connection string.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> FendadorBeforeCacheInitAsync(string connection, bool checkCrcBeforeExecution)
        {
            return clsData.FendadorBeforeCacheInitAsync(ContextGuid, connection, checkCrcBeforeExecution);
        }

        public async Task<ReturnedSaveFuncInfo> RemoveSanadKharjShodeAsync(string connectionString)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                var str = await LocalSettingPersistenceRepository.GetValueAsync(ContextGuid,connectionString,"AccExeVersion", default);

                if (string.IsNullOrEmpty(str))
                    return res;
                
                var version = str.VersionStringToLong();
                if (version < "6.2.8".VersionStringToLong() && version > "5.5.8.9".VersionStringToLong())
                {

                    using (SqlConnection cn = new SqlConnection(connectionString))
                    {
                      
                        using (SqlCommand cmd = new SqlCommand(AccountingDal.Properties.Resources.RemoveSanadKharjShode, cn))
                        {
                            await cn.OpenAsync();
                            await cmd.ExecuteNonQueryAsync();
                            cn.Close();
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }
    }
}
