/*
 * Receives transaction control replies (begin, commit, roll back and an existence check) from a
 * SignalR hub and routes each to a waiting task. InitializeConnectionAsync registers four handlers
 * keyed by server method name. Each handler completes its own TaskCompletionSource field, so the
 * four operations never share a source. A reply that arrives while its field is null is discarded,
 * and a source that has already completed ignores further replies. Failures inside a handler or
 * during registration are written to WebErrorLog and are not rethrown.
 */
using PacketParser.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities.Interfaces;
using Microsoft.AspNetCore.SignalR.Client;
using Serilog;
using System;
using System.Threading.Tasks;

namespace ClientHub
{
    public partial class ContextHolderClientHub : RetriableHubConnection, IContextHolderSignalRClient
    {
        /// <summary>
        /// Completed by "OnRollBackTransaction".
        /// </summary>
        TaskCompletionSource<ReturnedSaveFuncInfo> _rollBackTask;
        /// <summary>
        /// Completed by "OnBeginTransaction".
        /// </summary>
        TaskCompletionSource<ReturnedSaveFuncInfo> _beginTask;
        /// <summary>
        /// Completed by "OnCommitTransaction".
        /// </summary>
        TaskCompletionSource<ReturnedSaveFuncInfo> _commitTask;
        /// <summary>
        /// Completed by "OnExistTransaction". A false result is a real answer, while no reply
        /// leaves the task pending.
        /// </summary>
        TaskCompletionSource<bool> _existTask;

        #region IGenericHubMembers
        /// <summary>
        /// قفسه حسابداری را برمی گرداند
        /// </summary>
        public string ContextGuid { get; set; }

        /// <summary>
        /// نام سرویس را برمی گرداند
        /// </summary>
        public override ServiceInfo ServiceInformation
        {
            get
            {
                return new ServiceInfo("حسابداری");
            }
        }
        #endregion


        #region Constructor
        /// <summary>
        /// contextGuid is kept only on this object, and the endpoint and logger go to the base
        /// connection.
        /// </summary>
        public ContextHolderClientHub(string contextGuid, string endPointUrl, ILogger logger)
            : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }
        #endregion

        #region Overrides
        public override Task InitializeConnectionAsync()
        {
            try
            {
                // Each call to this method adds another handler for the same name. If it is called
                // twice, a second TrySetResult on the same source returns false.
                Connection.On<ReturnedSaveFuncInfo>("OnRollBackTransaction", (e) =>
                {
                    try
                    {
                        _rollBackTask?.TrySetResult(e);
                    }
                    catch (Exception es)
                    {
                        WebErrorLog.Instance.StartLog(es);
                    }
                });
                Connection.On<ReturnedSaveFuncInfo>("OnBeginTransaction", (e) =>
                {
                    try
                    {
                        _beginTask?.TrySetResult(e);
                    }
                    catch (Exception es)
                    {
                        WebErrorLog.Instance.StartLog(es);
                    }
                });
                Connection.On<ReturnedSaveFuncInfo>("OnCommitTransaction", (e) =>
                {
                    try
                    {
                        _commitTask?.TrySetResult(e);
                    }
                    catch (Exception es)
                    {
                        WebErrorLog.Instance.StartLog(es);
                    }
                });
                Connection.On<bool>("OnExistTransaction", (e) =>
                {
                    try
                    {
                        // The bool is passed through unchanged, so false completes the task just
                        // as true does.
                        _existTask?.TrySetResult(e);
                    }
                    catch (Exception es)
                    {
                        WebErrorLog.Instance.StartLog(es);
                    }
                });
            }
            catch (Exception es)
            {
                WebErrorLog.Instance.StartLog(es);
            }
            // All four registrations complete synchronously, so an already finished task is
            // returned.
            return Task.CompletedTask;
        }

        #endregion


    }
}
