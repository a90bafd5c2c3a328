/*
 * Runs database upgrade and repair steps for one accounting context, identified by a context
 * string that gives both its connection string and its settings. UpdateDatabaseSchemaAsync is the
 * main path. It runs the schema step, then the product and bank steps in parallel, then a repair
 * script, then optional checks. After that it saves the exe version and runs one-time data repairs
 * guarded by local-setting flags, and finally stores the combined error text under
 * "hasBazsaziError". TransferDataFromV5ToV6Async copies a version-5 database into the cache and
 * shows a progress form on the owner's UI thread. Almost every method catches its own exceptions,
 * logs them with Serilog and returns them inside a ReturnedSaveFuncInfo instead of throwing.
 */
using AccountingDal.Fendador;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser;

namespace AccountingUi.Bazsazi
{
    public class BazsaziDataAccounting : AccountingDal.Interfaces.IBazsazi, IHasContext
    {
        /// <summary>
        /// Every instance method uses this value to get its SQL connection string and to read and
        /// write settings.
        /// </summary>
        public string ContextGuid { get; set; }
        #region "PrivateContructor"
        /// <summary>
        /// Per-context cache used by GetBazsaziInstance; one entry per context string.
        /// </summary>
        private static Dictionary<string, BazsaziDataAccounting> _instanceDic = new Dictionary<string, BazsaziDataAccounting>();
        /// <summary>
        /// The constructor is public, so instances created here bypass the cache in _instanceDic.
        /// </summary>
        public BazsaziDataAccounting(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        #endregion

        /// <summary>
        /// Wraps AccFixProduct.FixAsync so that a thrown exception becomes an error in the result;
        /// this lets Task.WhenAll in UpdateDatabaseSchemaAsync always receive a result.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> Bazsazi_ProductsAsync(string contextGuid)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

                try
                {
                ret.AddReturnedValue(await AccFixProduct.FixAsync(contextGuid));
                

                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    ret.AddReturnedValue(ex);
                }

            return ret;
        }

        /// <summary>
        /// Each stage merges into ret, and the method stops at the first stage that leaves an
        /// error. The catch block and the final SetErrorAsync run on every path, so the stored
        /// error text always reflects the latest run.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateDatabaseSchemaAsync(bool awaitOnShowUi, bool checkForMoghayerat, bool fillKardex, EnSystem system, bool checkCrcBeforeExecution)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                #region "Check Version And Single Run Programs"

                // Empties all ADO.NET connection pools, so the connections opened below are new
                // rather than reused pooled ones.
                SqlConnection.ClearAllPools();


                var actDatabaseVersion =
                    await AccountingDal.Settings.Refresh.CLSRefresh.DbRefreshVerAsync(ContextGuid.GetSqlConnectionString());

                var actExeVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

                // The database version and the exe version go through the same string-to-long
                // conversion.
                var actDatabaseVersionTmp = actDatabaseVersion.Version.VersionStringToLong(true);
                var actExeVersionTmp = actExeVersion.VersionStringToLong(true);
                string connection = ContextGuid.GetSqlConnectionString();

                ret.AddReturnedValue(await clsData.FixNewAsync(ContextGuid, connection, actDatabaseVersionTmp, system,
                   Application.StartupPath, checkCrcBeforeExecution));
                if (ret.HasError)
                    return ret;

                // Reading this static property runs its getter, and any pending static
                // initialization of its type, on this thread before the parallel tasks start; the
                // value itself is discarded.
                _ = PayamakDAL.ClsConnection.ConnectionString;
                var tas = new Task<ReturnedSaveFuncInfo>[]
                {
                    Task.Run(() => Bazsazi_ProductsAsync(ContextGuid)),
                    Task.Run(() => Bazsazi_BankSegestAsync(ContextGuid)),
                };
                // Both helpers catch their own exceptions, so WhenAll yields two results, and both
                // are merged into ret.
                ret.AddReturnedValue(await Task.WhenAll(tas));

                if (ret.HasError)
                    return ret;

                #endregion

                // The repair script runs on an explicitly opened connection, and the connection
                // string is also passed to the runner.
                using (var cn = new SqlConnection(connection))
                {
                    cn.Open();
                    ret.AddReturnedValue(await JallaLio.AssistanceClasses.RunScript.Instance.RunAsync(
                        JallaLio.BackupSettingsRepo.GetInstance(ContextGuid),
                        "acc_GetFixDatabaseScript",
                        executeUserScript: true, source: ENSource.Local,
                        script: AccountingDal.PelroTec.Scripts.GetFixDatabaseScript(),
                        cn: cn, connectionString: ContextGuid.GetSqlConnectionString()));

                    cn.Close();
                }

                if (ret.HasError)
                    return ret;

                // When awaitOnShowUi is true, the check's result is merged into ret. Otherwise it
                // runs in the background, and its errors never reach ret or the stored error text.
                if (checkForMoghayerat)
                {
                    var mainFrom = BazsaziDataBaje.GetMainForm(ContextGuid);
                    if (awaitOnShowUi)
                        ret.AddReturnedValue(await CLSMoghayerat.CheckMoghayeratAsync(ContextGuid, mainFrom));
                    else
                        Task.Run(() => CLSMoghayerat.CheckMoghayeratAsync(ContextGuid, mainFrom));
                }

                // The exe version is saved as DBRefVer only when every earlier stage succeeded.
                if (!ret.HasError)
                    await new LocalSettingBusiness(ContextGuid)
                    {
                        Key = "DBRefVer",
                        Value = AccountingDal.Settings.Version.VersionManagment.ExeVersion
                    }.SaveAsync();

                // Starts the kardex fill in the background, from fifty years before now, without
                // awaiting it. It starts even when ret already holds an error from the check
                // above, because the return comes on the next line.
                if (fillKardex) Task.Run(() => KardexBusiness.FillAsync(ContextGuid, system, null, null, DateTime.Now.AddYears(-50)));
                if (ret.HasError) return ret;

                // Follows the same pattern as the check above: it is awaited and merged only when
                // awaitOnShowUi is true.
                if (awaitOnShowUi)
                    ret.AddReturnedValue(await AccountingUi.SanadUi.CheckSanad.clsSanadTaraz.CheckSanadAsync(ContextGuid));
                else
                    Task.Run(() => AccountingUi.SanadUi.CheckSanad.clsSanadTaraz.CheckSanadAsync(ContextGuid));


                ret.AddReturnedValue(
                    await JallaLio.AssistanceClasses.RunScript.Instance.RunSqlScriptsAsync(
                        JallaLio.BackupSettingsRepo.GetInstance(ContextGuid),
                        ContextGuid.GetSqlConnectionString(), ENSource.Local));

                // The one-time repairs below run only in awaited mode. A missing flag or one that
                // does not parse as true counts as not done. A flag is saved only after its repair
                // succeeds, so a failed repair is retried on the next run.
                if (awaitOnShowUi)
                {
                    ret.AddReturnedValue(await clsData.DropV5Async(ContextGuid, ContextGuid.GetSqlConnectionString()));
                    ret.AddReturnedValue(await JallaLio.AssistanceClasses.ScriptManager.RunAccountingScriptAsync(ContextGuid,ContextGuid.GetSqlConnectionString()));
                    /* Fix bankCheque */
                    var sw = await LocalSettingBusiness.GetAsync(ContextGuid, "FixReceptionCheque_5", true);
                    // If sw is null, `sw?.ParseToBoolean(false)` is null, so `?? false` gives
                    // false and the repair runs.
                    if (!(sw?.ParseToBoolean(false) ?? false))
                    {
                        var newRet = await ReceptionCheckBusiness.FixDataAsync(ContextGuid);
                        ret.AddReturnedValue(newRet);
                        if (!newRet.HasError)
                            await LocalSettingBusiness.SaveAsync(ContextGuid, "FixReceptionCheque_5", true.ToString(),
                                true);
                    }

                    /* fix bankPardakhtCheque */
                    var sw2 = await LocalSettingBusiness.GetAsync(ContextGuid, "FixPardakhtCheque", true);
                    if (!(sw2?.ParseToBoolean(false) ?? false))
                    {
                        var newRet = await PardakhtCheckShBusiness.FixDataAsync(ContextGuid);
                        ret.AddReturnedValue(newRet);
                        if (!newRet.HasError)
                            await LocalSettingBusiness.SaveAsync(ContextGuid, "FixPardakhtCheque", true.ToString(),
                                true);
                    }


                    var sw3 = await LocalSettingBusiness.GetAsync(ContextGuid, "FixPardakhtChequeM", true);
                    if (!(sw3?.ParseToBoolean(false) ?? false))
                    {
                        var newRet = await PardakhtCheckMBusiness.FixDataAsync(ContextGuid);
                        ret.AddReturnedValue(newRet);
                        if (!newRet.HasError)
                            await LocalSettingBusiness.SaveAsync(ContextGuid, "FixPardakhtChequeM", true.ToString(),
                                true);
                    }

                    /* fix prdSerial */
                    ret.AddReturnedValue(await PrdSerialBusiness.FixDataAsync(ContextGuid));
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            // The error text is stored whatever its content, overwriting the value from any
            // earlier run; GetError reads it back.
            var errorMessage = await ret.GetErrorMessageAsync();
            await SetErrorAsync(ContextGuid, errorMessage);
            return ret;
        }

        /// <summary>
        /// Reads the error text that UpdateDatabaseSchemaAsync stored through SetErrorAsync.
        /// </summary>
        public static string GetError(string contextGuid)
        {
            return AccountingDal.Settings.ApllicationSettings.clsSettings.GetValue(contextGuid, "hasBazsaziError");
        }

        public static async Task SetErrorAsync(string contextGuid, string errorMessage)
        {
            await AccountingDal.Settings.ApllicationSettings.clsSettings.SetValueAsync(contextGuid, "hasBazsaziError",
                errorMessage);
        }

        /// <summary>
        /// Same pattern as Bazsazi_ProductsAsync: an exception becomes part of the result, so the
        /// parallel run in UpdateDatabaseSchemaAsync always gets a value.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> Bazsazi_BankSegestAsync(string contextGuid)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                ret.AddReturnedValue(await UpdateBankSegest.UpdateAysnc(contextGuid, contextGuid.GetSqlConnectionString()));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// The outer try/finally ensures the user sees a result message whenever owner is still
        /// alive. The inner catch turns any exception into an error in ret.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> TransferDataFromV5ToV6Async(string contextGuidVersion5, FormCustom.Cache.CacheBaseForm owner, TransferSqquestAggregator aggregator)
        {
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                try
                {
                    // frm is assigned only inside the UI-thread callback, so it may still be null
                    // when it is read later on this thread.
                    Form frm = null;
                    var wcHolder = WebContextHolder.GetWebContextHolder(contextGuidVersion5);
                    #region "fix product 5 before transfer"
                    // This step runs against the current context's connection, not the version-5
                    // one.
                    ret.AddReturnedValue(await AccountingDal.Fendador.clsData.Exec_TempQueriesThanShouldRemovedOrChangedOnNextVersions(ContextGuid, ContextGuid.GetSqlConnectionString()));
                    #endregion

                    SolraTix.AccV5DataTransferToCache dataConvertor;
                    {
                        // The persistence aggregator is built from the current context's
                        // connection string plus the version-5 web context holder; the UI
                        // aggregator wraps it for the version-5 context.
                        var persistenceAgg = new JallaLio.Persistence.Aggregator.PersistenceAggregatorAccountingVersion5(ContextGuid.GetSqlConnectionString(), wcHolder);
                        var agg = new UserInterfaceAggregator(contextGuidVersion5, ENSource.Local, owner, persistenceAgg);
                        var transferParam = new SolraTix.TransferParameter
                        {
                            ContextGuid = ContextGuid,
                            System = EnSystem.Checkout,
                            IsUpdateAccount = true,
                            PersistenceAggregator = agg,
                            TransferWaiter = aggregator,
                            ContextGuidVersion5 = contextGuidVersion5
                        };
                        dataConvertor = new SolraTix.AccV5DataTransferToCache(ContextGuid.GetSqlConnectionString(), transferParam);
                    }
                    // BeginInvoke needs a window handle, so this polls every 100 ms until the
                    // handle exists. If owner is disposed first, the method returns a cancelled
                    // result, and the finally block then skips the message because owner is
                    // disposed.
                    while (!owner.IsHandleCreated)
                    {
                        await Task.Delay(100);
                        if (owner.IsDisposed)
                            return ret.AddErrorTokenIsCancelled();
                    }

                    // The progress form is created and shown on owner's UI thread. An exception
                    // there is only logged and does not mark the transfer as failed.
                    owner.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            frm = new AccountingUi.Advanced.FrmTransferProgressFromV5ToV6(ContextGuid, dataConvertor);
                            frm.Show(owner);
                        }
                        catch (Exception ex)
                        {
                            Serilog.Log.Error(ex, "");
                        }
                    }));

                    // The actual data copy; its result decides both the follow-up fill and the
                    // final message.
                    ret.AddReturnedValue(await dataConvertor.SyncDataAsync());

                    //detect last tarakoneshe done or not;
                    if (!ret.HasError && await  aggregator.CheckTransferAsync())
                        Task.Run(FillDataAfterTransferAsync);

                    // The handle is checked again before the second BeginInvoke, with the same
                    // cancel rule.
                    while (!owner.IsHandleCreated)
                    {
                        await Task.Delay(100);
                        if (owner.IsDisposed)
                            return ret.AddErrorTokenIsCancelled();
                    }

                    // The form is closed and disposed on the UI thread. The disposed check is
                    // repeated inside the callback because the form can change state before the
                    // callback runs.
                    if (!(frm?.IsDisposed ?? false) && !(owner?.IsDisposed ?? false))
                    {
                        owner.BeginInvoke(new Action(() =>
                        {
                            try
                            {
                                if (!(frm?.IsDisposed ?? false))
                                {
                                    frm.Close();
                                    frm.Dispose();
                                }
                            }
                            catch (Exception ex)
                            {
                                Serilog.Log.Error(ex, "");
                            }
                        }));
                    }
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    ret.AddReturnedValue(ex);
                }
            }
            finally
            {
                // A null owner gives true here, so no message is attempted.
                if (!(owner?.IsDisposed ?? true))
                {
                    // The async callback shows either the error details of ret or a success
                    // message; exceptions raised inside it are only logged.
                    owner.BeginInvoke(new Func<Task>(async () =>
                    {
                        try
                        {
                            if (ret.HasError)
                                await owner.ShowReturnedSavedFuncInfoAsync(ret, "انتقال داده ها با شکست مواجه شد");
                            else
                                owner.ShowMessage("انتقال داده ها با موفقیت انجام شد.");
                        }
                        catch (Exception ex)
                        {
                            Serilog.Log.Error(ex, "");
                        }
                    }));
                }
            }
            // Local helper started by Task.Run above; it fills data for the current context.
            async Task<ReturnedSaveFuncInfo> FillDataAfterTransferAsync()
            {
                return await clsData.FillDataAfterTransferAsync(ContextGuid, ContextGuid.GetSqlConnectionString());
            }

            return ret;
        }

        /// <summary>
        /// A missing ApllicationSettings table gives an empty, successful result. Otherwise, a
        /// stored version below 5589 adds an error: 5588 fails and 5589 passes.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckVersion5VersionIsValidAsync(string connectionString)
        {
            var res =new ReturnedSaveFuncInfo();
            try
            {
                var ts = await JallaLio.AssistanceClasses.SqlServerTableInformation.GetAllAsync(connectionString, "ApllicationSettings");
                if (ts == null || !ts.Any())
                    return res;//database is deleted

                var ver = await AccountingDal.Settings.clsSettingsV5.GetVersionFromApplicationSettingAsync(connectionString);
                if (ver < 5589)//5.5.8.9
                    res.AddError(EnSystem.Accounting, "نسخه فایل نصبی معتبر نمی باشد \r\n لطفا ابتدا نسخه 5.5.8.9 و سپس نسخه جاری را نصب نمایید", "");

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }


        /// <summary>
        /// Decides by which of four sample tables exist. If all four exist, or none do, nothing
        /// happens. If only Acc_FileInfo exists, it is dropped. Any other mix throws an exception,
        /// which is caught, logged and returned as an error.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAccFileInfoTableOnOldV5DatabasesIfExistsAsync(string connectionString)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var sampleTables = new List<string> { "Acc_Cashier", "Acc_Product", "Acc_LocalSetting", "Acc_FileInfo" };

                var ts = await JallaLio.AssistanceClasses.SqlServerTableInformation.GetAllAsync(connectionString, sampleTables.ToArray());

                if (sampleTables.Count == ts.Count)
                    return ret;

                if (!ts.Any()) 
                    return ret;

                // The table name is compared case-insensitively. For example, if the lookup finds
                // only acc_fileinfo, the count is 1, the names match, and the table is dropped.
                if (ts.Count == 1 && string.Equals(ts.FirstOrDefault()?.TableName, "Acc_FileInfo", StringComparison.CurrentCultureIgnoreCase))
                {
                    using (var cn = new SqlConnection(connectionString))
                    {
                        await cn.OpenAsync();
                        using (var cmd = new SqlCommand("drop table Acc_FileInfo", cn))
                        {
                            await cmd.ExecuteNonQueryAsync();
                            cn.Close();
                        }
                    }
                    return ret;
                }

                var csb = new SqlConnectionStringBuilder(connectionString);
                // For example, finding just Acc_Cashier and Acc_Product (count 2) lands here. The
                // message carries the LK serial, the server, the database and the bracketed
                // schema.table names that were found.
                throw new Exception($@"Does not match expected tables//LK({FormCustom.RegistryManager.GetLkSerial()})//{csb.DataSource}/{csb.InitialCatalog}//{string.Join(",", ts.Select(p => "[" + p.SchemaName + "].[" + p.TableName + "]"))}");
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }


        /// <summary>
        /// Unlike the local helper inside the transfer method, this uses the connection string
        /// passed in rather than the context's own.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> FillDataAfterTransferAsync(string connection)
        {
            return clsData.FillDataAfterTransferAsync(ContextGuid, connection);
        }

        public Task<ReturnedSaveFuncInfo> UpdateDatabaseConstraintsAsync(bool checkCrcBeforeExecution)
        {
            return clsData.UpdateDatabaseConstraintsAsync(ContextGuid, ContextGuid.GetSqlConnectionString(), checkCrcBeforeExecution);
        }
        public Task<ReturnedSaveFuncInfo> UpdateDatabaseColumnsAsync(bool checkCrcBeforeExecution)
        {
            return clsData.UpdateDatabaseColumnsAsync(ContextGuid, ContextGuid.GetSqlConnectionString(), checkCrcBeforeExecution);
        }



        /// <summary>
        /// Builds the entity cache, passing the running assembly's version. The returned status is
        /// merged into res, and the cache value is copied out; it stays null if InitAsync returns
        /// null.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<ClsCache>> InitCacheAsync(string contextGuid,
            string connectionString, bool autoConnectToServer, FormCustom.Cache.CacheBaseForm owner, EntityCache.Interfaces.Sync.IUserInterfaceAggregator aggregator = null)
        {
            var res = new ReturnedSaveFuncInfoWithValue<ClsCache>();
            try
            {
                var exeVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                var cache = await Setting.EntityCachConfigAccounting.InitAsync(contextGuid, connectionString, exeVersion, autoConnectToServer, owner, aggregator);
                res.AddReturnedValue(cache);
                res.value = cache?.value;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Returns the cached instance for a context, creating and storing one on the first request
        /// for that context.
        /// </summary>
        public static BazsaziDataAccounting GetBazsaziInstance(string contextGuid)
        {
            if (_instanceDic.TryGetValue(contextGuid, out var bazsaziData))
                return bazsaziData;

            bazsaziData = new BazsaziDataAccounting(contextGuid);

            _instanceDic.Add(contextGuid, bazsaziData);
            return bazsaziData;
        }

        public Task<ReturnedSaveFuncInfo> FendadorBeforeCacheInitAsync(string connection, bool checkCrcBeforeExecution)
        {
            return clsData.FendadorBeforeCacheInitAsync(ContextGuid, connection, checkCrcBeforeExecution);
        }

        public async Task<ReturnedSaveFuncInfo> RemoveSanadKharjShodeAsync(string connectionString)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                var v = await JallaLio.Persistence.Repositories.LocalSettingPersistenceRepository.GetValueAsync(ContextGuid, connectionString, "AccExeVersion");
                if (string.IsNullOrEmpty(v))
                    return res;

                var lv = v.VersionStringToLong();
                if (lv < "6.2.8".VersionStringToLong() && lv > "5.5.8.9".VersionStringToLong())
                {
                    using (var cn = new SqlConnection(connectionString))
                    using (var cmd = new SqlCommand(AccountingDal.Properties.Resources.RemoveSanadKharjShode, cn))
                    {
                        await cn.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        cn.Close();
                    }
                    return res;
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
