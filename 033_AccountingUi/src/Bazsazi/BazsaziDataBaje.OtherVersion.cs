/*
 * Provides a per-context implementation of IBazsazi that prepares the database and the entity
 * cache for the accounting UI. Static dictionaries keyed by the context GUID hold one main-form
 * completion source and one instance per context, so all callers using the same GUID share them.
 * UpdateDatabaseSchemaAsync clears SQL connection pools and runs its schema step, and
 * FendadorBeforeCacheInitAsync passes straight through to the data layer. InitCacheAsync waits for
 * the owner form's handle, creates the sync status form on the UI thread and initializes the
 * entity cache. It then either asks for the web-service credentials or starts the server
 * connection in the background. Errors are logged and returned inside the result object rather
 * than thrown.
 */
using AccountingDal;
using AccountingDal.Bazsazi;
using AccountingDal.Interfaces;
using AccountingUi.FormAccounting;
using AccountingUi.Setting;
using AccountingUi.WizardForms;
using AccountingUi.WizardForms.Fes;
using EntityCache;
using EntityCache.Business;
using EntityCache.Interfaces.Sync;
using FormCustom;
using FormCustom.Cache;
using FormCustom.SignalRConnection;
using System.Data.SqlClient;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Bazsazi
{
    public class BazsaziDataBaje : IBazsazi, IHasContext
    {
        /// <summary>
        /// این متغیر برای تشخیص اینکه فرم اصلی برنامه بارگذاری شده است یا خیر مورد استفاده قرار گرفته است
        /// در صورتی که فرمی موجود باشد در واقع باز شدن سایر فرم ها قابل انجام است
        /// تلاش شده است که قبل از بارگذاری فرم اصلی هیچ فرمی به بارگذاری نشود
        /// </summary>
        private static Dictionary<string, TaskCompletionSource<Form>> FrmMain = new Dictionary<string, TaskCompletionSource<Form>>();


        /// <summary>
        /// این تابع برای برگرداندن فرم اصلی برنامه استفاده شده است
        /// درصورتی که فرم موجود باشد برگشت داده خواهد شد در غیر این صورت نال برگردانده خواهد شد
        /// </summary>
        public static TaskCompletionSource<Form> GetMainForm(string contextGuid)
        {
            TaskCompletionSource<Form> ret = null;
            try
            {
                // A missing key and a key mapped to null both end up here, and each is replaced by
                // a new, not yet completed source, so callers can await the main form before it
                // exists.
                FrmMain.TryGetValue(contextGuid, out ret);

                if (ret == null)
                {
                    ret = new TaskCompletionSource<Form>();
                    // Remove runs before Add so that a key already present with a null value does
                    // not make Add throw on a duplicate key.
                    FrmMain.Remove(contextGuid);
                    FrmMain.Add(contextGuid, ret);
                }
            }
            catch (Exception ex)
            {
                // On an exception the error is only logged, and the caller gets whatever ret held
                // at that point, which can be null.
                Log.Error(ex, "");
            }


            return ret;
        }


        /// <summary>
        /// Caches one BazsaziDataBaje per context GUID. The first call for a GUID creates and
        /// stores the instance, and every later call returns that same object.
        /// </summary>
        public class BazsaziFactoryBaje : IBazsaziFactory
        {
            private static Dictionary<string, IBazsazi> _store = new Dictionary<string, IBazsazi>();

            public IBazsazi Get(string contextGuid, CancellationToken token = default)
            {
                _store.TryGetValue(contextGuid, out var ret);

                if (ret == null)
                {
                    ret = new BazsaziDataBaje(contextGuid);
                    _store.Add(contextGuid, ret);
                }

                return ret;
            }
        }

        #region Constructors

        public string ContextGuid { get ; set; }
        public BazsaziDataBaje(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #endregion



        #region UpdateDatabaseSchemaAsync

        public static Task<ReturnedSaveFuncInfo> Bazsazi_EN2FAAsync()
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            return Task.FromResult(ret);
        }

        public async Task<ReturnedSaveFuncInfo> UpdateDatabaseSchemaAsync(bool showUi, bool checkForMoghayerat, bool fillKardex, EnSystem system, bool checkCrcBeforeExecution)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                // Pooled connections are dropped so that the steps after this one open fresh
                // connections.
                SqlConnection.ClearAllPools();

               
                ret.AddReturnedValue(await Bazsazi_EN2FAAsync());
                // Stops at the first failed step and returns its error to the caller.
                if (ret.HasError)
                {
                    return ret;
                }

               
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }



            return ret;
        }
        #endregion


        #region FendadorBeforeCacheInitAsync

        public Task<ReturnedSaveFuncInfo> FendadorBeforeCacheInitAsync(string connection, bool checkCrcBeforeExecution)
        {
            // Uses this instance's ContextGuid, not a parameter, to pick the context for the data
            // layer.
            return AccountingDal.Fendador.clsData.FendadorBeforeCacheInitAsync(ContextGuid, connection, checkCrcBeforeExecution);
        }

        #endregion

        #region InitCacheAsync

        public async Task<ReturnedSaveFuncInfoWithValue<ClsCache>> InitCacheAsync(string contextGuid, string sqlConnectionString, bool autoConnectToServer, CacheBaseForm owner, IUserInterfaceAggregator aggregator = null)
        {
            ReturnedSaveFuncInfoWithValue<ClsCache> res = new ReturnedSaveFuncInfoWithValue<ClsCache>();
            try
            {
                if (string.IsNullOrEmpty(sqlConnectionString))
                {
                    // This exception is caught below and comes back as an error in res; it does
                    // not reach the caller.
                    throw new ArgumentException("sqlConnectionString is null or empty !!!");
                }


                string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();

                FrmConnectionSyncStatus frmSync = null;

                // Polls every 100 ms with no timeout, because Invoke needs the owner's window
                // handle to exist.
                while (!owner.IsHandleCreated)
                {
                    await Task.Delay(100);
                }

                // Invoke runs the lambda synchronously on the UI thread, so frmSync is already set
                // when the cache is initialized on the next line.
                owner.Invoke(new Func<FrmConnectionSyncStatus>(() => frmSync = FrmConnectionSyncStatus.GetInstance(ContextGuid)));


                res.AddReturnedValue(await EntityCachConfigBaje.InitAsync(ContextGuid, sqlConnectionString, version, ENSource.Accounting_NetCore, frmSync, owner, aggregator:aggregator));
                if (res.HasError)
                {
                    return res;
                }

                var settians =await LocalSettingBusiness.GetWebServiceSettingsAsync(ContextGuid);

                string userName = settians.IXRIVANUserName;
                string pass = settians.IXRIVANPassword;
                // If either credential is missing, a modal dialog asks for it. The OK branch saves
                // the values, and both branches return early without starting the background
                // connection.
                if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(pass))
                {
                    _2_frmTransKey frm = new _2_frmTransKey(ContextGuid, version);

                    var res1 = frm.ShowDialog(owner);

                    if (res1 == DialogResult.OK)
                    {
                        settians.IXRIVANUserName = frm.UserTabadol;
                        settians.IXRIVANPassword = frm.PassTabadol;

                        await settians.SaveAsync(ContextGuid);

                        frm.Dispose();

                        return res;
                    }
                    else
                    {
                        return res;
                    }
                }

                // Fire-and-forget: the method does not wait for ConnectAsync, and any exception it
                // raises is not observed here.
                _ = Task.Run( () => EntityCacheConfigCommon.ConnectAsync(ContextGuid));

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }

        #endregion
    }
}
