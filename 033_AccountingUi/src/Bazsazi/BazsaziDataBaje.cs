/*
 * Provides the IBazsazi setup steps for one context guid, mainly InitCacheAsync and a
 * schema-update entry point. InitCacheAsync checks the connection string and waits for the owner
 * form's handle. It then gets the sync status form on the UI thread and initializes the entity
 * cache. Next it makes sure web service credentials are stored, either by asking through a dialog
 * or by saving the ones passed in. Finally it logs in with the passed credentials, or starts a
 * background connect when there are none. Static dictionaries hold one main-form completion source
 * and, through the nested factory, one instance per context guid; every caller shares them.
 */
using AccountingDal.Interfaces;
using EntityCache;
using EntityCache.Interfaces.Sync;
using FormCustom;
using FormCustom.Cache;
using FormCustom.SignalRConnection;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Models;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.WizardForms;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Bazsazi
{
    public class BazsaziDataBaje : IBazsazi, IHasContext
    {
        public string ContextGuid { get; set; }
        public BazsaziDataBaje(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Shared by every instance and keyed by context guid, so code running for the same context
        /// awaits the same main-form completion source.
        /// </summary>
        static Dictionary<string, TaskCompletionSource<Form>> FrmMain = new Dictionary<string, TaskCompletionSource<Form>>();
        /// <summary>
        /// Returns the existing completion source for the guid, or creates and stores one. Remove
        /// runs before Add because a key that maps to null also gives null here, and Add would
        /// throw on that existing key. A null guid makes TryGetValue throw; the exception is logged
        /// and null is returned.
        /// </summary>
        public static TaskCompletionSource<Form> GetMainForm(string contextGuid)
        {
            TaskCompletionSource<Form> frmMain = null;
            try
            {
                FrmMain.TryGetValue(contextGuid, out frmMain);
                if (frmMain is null)
                {
                    frmMain = new TaskCompletionSource<Form>();
                    FrmMain.Remove(contextGuid);
                    FrmMain.Add(contextGuid, frmMain);
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }

            return frmMain;
        }
        Task<ReturnedSaveFuncInfoWithValue<LoginResponseEventArgs>> Bazsazi_LGL()
        {
            return AccountingUi.Setting.EntityCacheConfigCommon.ConnectAsync(ContextGuid);
        }
        #region IBaze Members

        public static Task<ReturnedSaveFuncInfo> Bazsazi_EN2FAAsync()
        {
            return Task.FromResult(new ReturnedSaveFuncInfo());
        }

        /// <summary>
        /// Result errors stop the method and are returned. Exceptions are logged and added to the
        /// result, so this method does not throw.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateDatabaseSchemaAsync(bool showUi, bool checkForMoghayerat, bool fillKardex, EnSystem system, bool checkCrcBeforeExecution)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Drops every pooled SQL connection, so connections opened after this point are
                // new rather than reused from the pool.
                SqlConnection.ClearAllPools();

                ret.AddReturnedValue(await Bazsazi_EN2FAAsync(), ReturnedState.Info);
                if (ret.HasError)
                {
                    return ret;
                }

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }
            return ret;
        }


        public Task<ReturnedSaveFuncInfo> UpdateDatabaseConstraintsAsync(bool checkCrcBeforeExecution)
        {
            throw new NotImplementedException();

        }

        /// <summary>
        /// Passes this instance's ContextGuid to the data layer, so callers only give the
        /// connection string and the CRC flag.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> FendadorBeforeCacheInitAsync(string connection, bool checkCrcBeforeExecution)
        {
            return AccountingDal.Fendador.clsData.FendadorBeforeCacheInitAsync(ContextGuid, connection, checkCrcBeforeExecution);
        }

        public Task<ReturnedSaveFuncInfo> UpdateDatabaseColumnsAsync(bool checkCrcBeforeExecution)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Interface callers get empty web service credentials. When no credentials are stored,
        /// they go through the dialog, and they always end in the background-connect branch rather
        /// than an awaited login.
        /// </summary>
        Task<ReturnedSaveFuncInfoWithValue<ClsCache>> IBazsazi.InitCacheAsync(string contextGuid, string connectionString, bool autoConnectToServer, CacheBaseForm owner, IUserInterfaceAggregator aggregator) => InitCacheAsync(contextGuid, connectionString, autoConnectToServer, owner, aggregator);
        public async Task<ReturnedSaveFuncInfoWithValue<ClsCache>> InitCacheAsync(string contextGuid, string sqlConnectionString, bool autoConnectToServer, CacheBaseForm owner, IUserInterfaceAggregator aggregator = null, string webserviceUserName = "", string webservicePassword = "")
        {
            var ret = new ReturnedSaveFuncInfoWithValue<ClsCache>();
            try
            {


                // This throw is caught by the method's own catch, so the caller sees an error in
                // the returned result rather than an exception.
                if (string.IsNullOrEmpty(sqlConnectionString))
                {
                    throw new ArgumentException("sqlConnectionString is null or empty !!!");
                }


                // The same version string goes to cache init, the credential dialog and the login.
                string assembelyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();

                frmMasterConnectionSyncStatus frmSync = null;
                {
                    // Invoke needs a window handle, so the loop polls every 100 ms until the owner
                    // has one. The loop has no limit or cancellation.
                    while (!owner.IsHandleCreated)
                    {
                        await Task.Delay(100);
                    }
                    // Invoke is synchronous, so frmSync is assigned on the UI thread before cache
                    // init receives it.
                    owner.Invoke((Func<frmMasterConnectionSyncStatus>)(() =>
                    {
                        frmSync = frmMasterConnectionSyncStatus.GetInstance(ContextGuid);
                        return frmSync;
                    }));
                }




                // Cache init must succeed before credentials are read. Its errors end the method
                // here.
                ret.AddReturnedValue(await AccountingUi.Setting.EntityCachConfigBaje.InitAsync(ContextGuid, sqlConnectionString, assembelyVersion, ENSource.Desktop, frmSync, owner, aggregator: aggregator), ReturnedState.Info);
                if (ret.HasError)
                {
                    return ret;
                }


                var result = await EntityCache.Business.LocalSettingBusiness.GetWebServiceSettingsAsync(ContextGuid);
                // A missing user name or a missing password counts as no stored credentials.
                if (string.IsNullOrEmpty(result.NPACCUserName) || string.IsNullOrEmpty(result.NPACCPassword))
                {
                    if (string.IsNullOrEmpty(webserviceUserName) || string.IsNullOrEmpty(webservicePassword))
                    {
                        var frmEntryExit = new _2_frmTransKey(ContextGuid, assembelyVersion);
                        // Credentials are saved only on OK. Any other dialog result returns with
                        // no login attempt and no error added.
                        if (frmEntryExit.ShowDialog(owner) == DialogResult.OK)
                        {
                            result.NPACCUserName = frmEntryExit.UserTabadol;
                            result.NPACCPassword = frmEntryExit.PassTabadol;

                            await result.SaveAsync(ContextGuid);
                            frmEntryExit.Dispose();
                        }
                        else
                        {
                            return ret;
                        }
                    }
                    else
                    {
                        // Credentials passed as parameters are saved so that later runs find them
                        // stored.
                        result.NPACCUserName = webserviceUserName;
                        result.NPACCPassword = webservicePassword;
                        await result.SaveAsync(ContextGuid);
                    }


                }

                // An awaited login happens only when both parameters are non-empty, even if stored
                // credentials already exist. Otherwise the background connect below is used.
                if (!string.IsNullOrEmpty(webserviceUserName) && !string.IsNullOrEmpty(webservicePassword))
                {
                    var loginResult = await AccountingUi.Setting.EntityCacheConfigCommon.ConnectAsync(ContextGuid, webserviceUserName, webservicePassword, new List<string>()
                    {
                        "http://hub.example:8040/HubCore"
                    }, assembelyVersion);
                    ret.AddReturnedValue(loginResult, ReturnedState.Info);

                    // A null result or a null value falls back to Unknown, which is reported as a
                    // login error just like any other non-success status.
                    var loginStatus = loginResult?.value?.Status ?? EnLoginResult.Unknown;
                    if (loginStatus != EnLoginResult.Success)
                    {
                        // The message joins a translated prefix, the display text of the status
                        // and the server message on separate lines, with a fallback when the
                        // message is null.
                        ret.AddError(EnSystem.Accounting, Utilities.GetTranslate("خطا در لاگین ") + "\r\n" + Utilities.GetDisplay(loginStatus) + "\r\n" + (loginResult?.value?.LoginResultMessage ?? "Null result Message!!!"));
                    }

                }
                else
                {
                    // The connect task is not awaited, so InitCacheAsync can return before the
                    // connection finishes, and connect failures are not added to the result.
                    Task.Run(() => { return AccountingUi.Setting.EntityCacheConfigCommon.ConnectAsync(ContextGuid); });
                }



            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }
            return ret;


        }


        #region Factory
        /// <summary>
        /// Keeps one BazsaziDataBaje per context guid in a static store. Every factory from
        /// GetInstance shares that store, so Get returns the same instance for a guid on later
        /// calls.
        /// </summary>
        public class BazsaziFactoryBaje : IBazsaziFactory
        {
            static Dictionary<string, IBazsazi> _store = new Dictionary<string, IBazsazi>();
            public static BazsaziFactoryBaje GetInstance() => new BazsaziFactoryBaje();
            public IBazsazi Get(string contextGuid, CancellationToken token = default)
            {
                _store.TryGetValue(contextGuid, out var result);

                if (result is null)
                {
                    result = new BazsaziDataBaje(contextGuid);
                    _store.Add(contextGuid, result);
                }
                return result;
            }

        }
        #endregion
        #region TransferFromOldBankDatabase
        public Task<ReturnedSaveFuncInfo> TransferDataFromV5ToV6Async(string newContextGuid, CacheBaseForm owner, TransferSqquestAggregator aggregator)
        {

            throw new NotImplementedException();

        }

        #endregion

        public Task<ReturnedSaveFuncInfo> CheckVersion5VersionIsValidAsync(string connectionString)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> RemoveAccFileInfoTableOnOldV5DatabasesIfExistsAsync(string connectionString)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> FillDataAfterTransferAsync(string connection)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> RemoveSanadKharjShodeAsync(string connectionString)
        {
            throw new NotImplementedException();
        }
        #endregion


    }
}
