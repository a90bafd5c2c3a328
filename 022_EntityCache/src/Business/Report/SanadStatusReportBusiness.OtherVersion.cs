/*
 * Saves and loads a sanad status report record through the cache repository of the context named
 * by ContextGuid. The static GetAsync and GetNextIdAsync calls hand off to that repository.
 * SaveAsync holds _databaseSemaphore, opens transactions when the caller passes no transaction
 * name, validates, draws an id, saves any attached file info, then saves this record and, on the
 * client, updates access. Afterwards it settles the transactions it opened and can send the record
 * to the server.
 */
using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Extentions;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Entities.MetaData;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace EntityCache.Business.Report
{
    public partial class SanadStatusReportBusiness : BaseBusiness<SanadStatusReportBusiness>, ISanadStatusReport
    {
        public Guid Guid { get; set; }
        public int Id { get; set; }

        private string _name;

        public string Name
        {
            // Leading whitespace is trimmed on each read, and a null name stays null.
            get => _name?.TrimStart();
            // The value passes through FixString before it is stored, so reading it back may not
            // give exactly what was assigned.
            set => _name = PacketParser.Text.FixString(value);
        }
        public Document AsType { get; set; }
        public string AsTypeName => AsType.GetDisplay();
        public string Description { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public override string ContextGuid { get ; set; }
        public SanadStatusReportMetaData MetaData { get; set; } 
        public int WarningMinutes { get; set; } 
        public int ErrorMinutes { get; set; } 
        public ServerStatusForClient ServerStatus { get ; set ; }
        public DateTime? DeliveryDate { get ; set ; }
        public int DeliveryId { get ; set ; }
        public string DeliveryMessage { get ; set ; }
        public string DeliveryShortMessage { get ; set ; }
        public string HostRefrenced { get; set; }
        public long? Id2From { get ; set ; }
        public long? Id2To { get; set; }
        /// <summary>
        /// Neither JSON nor XML serialization carries this flag, so it keeps its default after a
        /// round trip.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        public bool IsChecked { get; set; }
        #region DB Related
        /// <summary>
        /// The manager is looked up in the cache on each access, so ContextGuid must already be
        /// set; the constructor sets it.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;
        #endregion
        #region Not Db
        public static int NotDeterminedId { get => 9999; }
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        CancellationTokenSource _sendToken = new CancellationTokenSource();
        #endregion

        /// <summary>
        /// Each instance gets a fresh Guid and is marked New, and Id stays 0 until SaveAsync draws
        /// one.
        /// </summary>
        public SanadStatusReportBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
            Guid = Guid.NewGuid();
            ChangeStatus = EntityChangeSt.New;
        }
        /// <summary>
        /// The tranName is passed straight to the repository, so a lookup can run inside a caller's
        /// open transaction.
        /// </summary>
        public static Task<SanadStatusReportBusiness> GetAsync(string contextGuid, int id, CancellationToken token = default, string tranName = "") => ClsCache.GetCache(contextGuid).CacheRepository.SanadStatusReport.GetAsync(id, token, tranName);

        public static Task<SanadStatusReportBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "") => ClsCache.GetCache(contextGuid).CacheRepository.SanadStatusReport.GetAsync(guid, token, tranName);

        public static Task<int> GetNextIdAsync(string contextGuid, CancellationToken token = default, string tranName = "") => ClsCache.GetCache(contextGuid).CacheRepository.SanadStatusReport.GetNextIdAsync(token, tranName);


        /// <summary>
        /// The result collects every step's outcome in ret, and callers check HasError rather than
        /// catching exceptions.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool sendToServer, FileInfoBusiness fileInfo = null, bool await4send = false, CancellationToken token = default, short tryCount = 10, string tranName = "")
        {
            // With an empty tranName this call owns the transaction: it makes a Guid name, opens
            // the transactions and settles them in finally. With a name such as "T1", nothing is
            // opened or settled here.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            bool transactionHasBeenCreated = false;
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                ReturnedSaveFuncInfo l;
                // Waits up to 60000 ms for the database semaphore, and the token can end the wait
                // sooner.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true, "SanadStatusReportBusiness/SaveAsync", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    if (autoTran)
                    {
                        l = await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName);
                        ret.AddReturnedValue(l);
                    }

                    if (autoTran)
                    {
                        l = await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName);
                        ret.AddReturnedValue(l);
                    }

                    // This is set even when the caller owns the transaction, but finally also
                    // checks autoTran.
                    transactionHasBeenCreated = true;
                    // On a validation error the early return still runs finally, which settles
                    // with HasError true and skips the server send.
                    l = await CheckValidationAsync(system, token, tranName);
                    ret.AddReturnedValue(l);
                    if (ret.HasError)
                        return ret;

                    // Every new entry draws a new id, whatever its Status.
                    if (Id <= 0)
                        Id = await GetNextIdAsync(ContextGuid, token, tranName);

                    if (fileInfo != null)
                    {
                        // The file info's server status is reset to None before its own save,
                        // which shares this transaction name and send flag.
                        fileInfo.ServerStatus = ServerStatusForClient.None;
                        l = await fileInfo.SaveAsync(
                            system: system, 
                            tryCount: tryCount,
                            sendToServer: sendToServer,
                            tranName: tranName,
                            token: token
                        );
                        ret.AddReturnedValue(l);
                        if (ret.HasError)
                            return ret;
                    }

                    if (ret.HasError)
                        return ret;

                    l = await ClsCache.GetCache(ContextGuid).CacheRepository.SanadStatusReport.SaveAsync(this, tryCount, token, tranName);
                    ret.AddReturnedValue(l);

                    // UpdateAccessAsync runs only on the Client system and only when every earlier
                    // step succeeded.
                    if (ret.HasError || system != EnSystem.Client) return ret;
                    l = await UpdateAccessAsync(sendToServer, system, await4send, token, tranName);
                    ret.AddReturnedValue(l);
                }
            }

            catch (OperationCanceledException tex)
            {
                // Cancellation is recorded in the result without logging, while other exceptions
                // are logged first.
                ret.AddReturnedValue(tex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                {
                    // ret.HasError is passed in, so the outcome of the owned transaction depends
                    // on whether any step failed.
                    var l = await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError);
                    ret.AddReturnedValue(l);
                    l = await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError);
                    ret.AddReturnedValue(l);
                }

                // Sending happens only after the transactions are settled, and only when nothing
                // failed.
                if (!ret.HasError && sendToServer)
                {
                    if (await4send)
                    {
                        var l = await Send2ServerAsync(token, system);
                        ret.AddReturnedValue(l);
                    }
                    else
                    {
                        // Without await4send the send runs on the thread pool, and its result
                        // never reaches ret.
                        Task.Run(() => Send2ServerAsync(token, system));
                    }
                }
            }
            return ret;
        }
    }
}
