/*
 * A SignalR client connection bound to one context that lets the hub drive named transactions on
 * that context's cached database managers. InitializeConnectionAsync maps four hub events onto
 * RollBackTransactionAsync, BeginTransactionAsync, CommitTransactionAsync and ExistsAsync. The
 * first three pick a database manager from ClsCache by the EnCacheConfig value and run the
 * operation under the given transaction name. Each then reports the ReturnedSaveFuncInfo back to
 * the hub on its own response method. ExistsAsync always queries the global manager and replies
 * with a bool.
 */
using ClientHub;
using EntityCache;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using Serilog;
using System;
using System.Threading.Tasks;

namespace AccountingDal.SignalRHubs
{

    public class ContextHolderClientHub : RetriableHubConnection, IContextHolderSignalRClient
    {
        public string ContextGuid { get; set; }

        public ContextHolderClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid= contextGuid;
        }

        /// <summary>
        /// Only registers handlers on the existing Connection and does no awaiting, so it returns
        /// an already completed task. The handlers must be registered before hub messages arrive.
        /// </summary>
        public override Task InitializeConnectionAsync()
        {
            try
            {
                // Each handler ignores the method's return value. The methods catch their own
                // exceptions, so these outer catches see only what escapes them.
                Connection.On<EnCacheConfig, string, bool>("OnRollBackTransaction", async (config, tranName, disposeContext) =>
                {
                    try
                    {
                        await RollBackTransactionAsync(config, tranName, disposeContext);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });

                Connection.On<EnCacheConfig, string, int>("OnBeginTransaction", async (config, tranName, timeout) =>
                {
                    try
                    {
                        await BeginTransactionAsync(config, tranName, timeout);

                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });
                Connection.On<EnCacheConfig, string, bool>("OnCommitTransaction", async (config,tranName, disposedContext) =>
                {
                    try
                    {
                        await CommitTransactionAsync(config, tranName, disposedContext);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });
                Connection.On<string>("OnExistTransaction", async (tranName) =>
                {
                    try
                    {
                        await ExistsAsync(tranName);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });
                    


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }


            return Task.CompletedTask;
        }
        public async Task<ReturnedSaveFuncInfo> RollBackTransactionAsync(EnCacheConfig config, string tranName, bool disposeContext)
        {

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // A Disconnected connection is stopped, but the method still carries on. The
                // transaction operation below runs whatever the connection state is.
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await Connection.StopAsync();
                }

                // The enum value selects which of the five database managers in this context's
                // cache handles the transaction. Begin and commit use the same mapping.
                switch (config)
                {
                    case EnCacheConfig.GlobalManager:
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.RollBackTransactionAsync(tranName, disposeContext));
                        break;
                    case EnCacheConfig.AccMangerConfig:
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.RollBackTransactionAsync(tranName, disposeContext));
                        break;
                    case EnCacheConfig.AdvManagerConfig:
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AdvDatabaseManager.RollBackTransactionAsync(tranName, disposeContext));
                        break;
                    case EnCacheConfig.AttManagerConfig:
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AttDatabaseManager.RollBackTransactionAsync(tranName, disposeContext));
                        break;
                    case EnCacheConfig.DptMangerConfig:
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).DptDatabaseManager.RollBackTransactionAsync(tranName, disposeContext));
                        break;
                    default:
                        // An unmapped value throws before any reply is sent. The catch below
                        // records it in ret, and the hub hears nothing.
                        throw new ArgumentOutOfRangeException(nameof(config));
                }

                // The reply goes out after the rollback has already taken effect. If sending
                // throws, the exception is logged and added to ret, but the rollback stands.
                await Connection.SendAsync("RollBackResponse", ret);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
        /// <summary>
        /// Same flow as the rollback method, passing the hub-supplied timeout on to the chosen
        /// manager.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> BeginTransactionAsync(EnCacheConfig config, string tranName, int timeout)
        {

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await Connection.StopAsync();
                }

                switch (config)
                {
                    case EnCacheConfig.GlobalManager:
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName, timeout));
                        break;
                    case EnCacheConfig.AccMangerConfig:
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName, timeout));
                        break;
                    case EnCacheConfig.AdvManagerConfig:
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AdvDatabaseManager.BeginTransactionAsync(tranName, timeout));
                        break;
                    case EnCacheConfig.AttManagerConfig:
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AttDatabaseManager.BeginTransactionAsync(tranName, timeout));
                        break;
                    case EnCacheConfig.DptMangerConfig:
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).DptDatabaseManager.BeginTransactionAsync(tranName, timeout));
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(config));
                }

                // Sent only when the begin step completes without throwing, so the hub can tell
                // that the named transaction was opened.
                await Connection.SendAsync("BeginResponse", ret);
               

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
        /// <summary>
        /// Same flow as the rollback method. The commit call takes an empty string as its third
        /// argument in every branch.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CommitTransactionAsync(EnCacheConfig config, string tranName, bool disposedContext)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await Connection.StopAsync();
                }

                switch (config)
                {
                    case EnCacheConfig.GlobalManager:
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.CommitTransactionAsync(tranName, disposedContext, ""));
                        break;
                    case EnCacheConfig.AccMangerConfig:
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.CommitTransactionAsync(tranName, disposedContext, ""));
                        break;
                    case EnCacheConfig.AdvManagerConfig:
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AdvDatabaseManager.CommitTransactionAsync(tranName, disposedContext, ""));
                        break;
                    case EnCacheConfig.AttManagerConfig:
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AttDatabaseManager.CommitTransactionAsync(tranName, disposedContext, ""));
                        break;
                    case EnCacheConfig.DptMangerConfig:
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).DptDatabaseManager.CommitTransactionAsync(tranName, disposedContext, ""));
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(config));
                }

                // The commit has already been applied before this reply. A send failure does not
                // undo it and only ends up in ret and the log.
                await Connection.SendAsync("CommitResponse", ret);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
        /// <summary>
        /// Unlike the other three operations, this takes no EnCacheConfig and returns a plain bool,
        /// not a ReturnedSaveFuncInfo.
        /// </summary>
        public async Task<bool> ExistsAsync(string tranName)
        {
            bool exist = false;
            try
            {
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await Connection.StopAsync();
                }

                // Always asks the global manager, so a transaction name held only by another
                // manager is not looked up here.
                exist = await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.ExistsAsync(tranName);

                await Connection.SendAsync("ExistTransactionResponse", exist);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            // After any exception this returns false, which looks the same as a transaction that
            // does not exist, and no reply reaches the hub.
            return exist;

        }




    }
}
