/*
 * Wraps calls to an SMS-account hub: each method checks the shared Connection, invokes the hub
 * method of the same name through nameof, and folds the server's returned result into its own
 * result object. Errors from the connection check or from the server's result stop the method
 * before any value is copied. GetByIdAsync and GetByNumberAsync create their own sixty-second
 * token, used only for the connection check, and rethrow cancellation; the other methods take a
 * caller token, pass it on to InvokeAsync, and return cancellation as a logged error.
 * InitializeConnectionAsync registers nothing.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Payamak;
using PacketParser.Entities;
using PacketParser.Payamak.Entities;
using Serilog;

namespace ClientHub
{
    public class SmsNetAccountClientHub : RetriableHubConnection, ISmsNetAccountSignalRClient
    {
        #region Properties

        public string ContextGuid { get; set; }
        public override ServiceInfo ServiceInformation => new ServiceInfo(persinaServiceName: "پیامک");

        #endregion

        #region Constructor

        public SmsNetAccountClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl: endPointUrl, logger: logger)
        {
            ContextGuid = contextGuid;
        }

        #endregion
        #region Overrides

        /// <summary>
        /// Returns at once; this client only makes request calls and listens for no server method.
        /// </summary>
        public override Task InitializeConnectionAsync()
        {
            return Task.CompletedTask;
        }

        #endregion

        #region Methods


        /// <summary>
        /// Fetches one account by id; the sixty-second token guards only CheckConnectionAsync, and
        /// InvokeAsync itself runs without a token.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<BaseSmsNetAccount>> GetByIdAsync(int id)
        {
            var res = new ReturnedSaveFuncInfoWithValue<BaseSmsNetAccount>();

            try
            {

                var token = new CancellationTokenSource(60 * 1000).Token;

                var check = await CheckConnectionAsync(token).ConfigureAwait(false);
                res.AddReturnedValue(check);
                if (res.HasError) return res;

                // nameof yields "GetByIdAsync" as the hub method name, so renaming this C# method
                // also renames the remote call.
                var rs = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<BaseSmsNetAccount>>(nameof(GetByIdAsync),
                    id).ConfigureAwait(false);
                // The server's own error state is folded into res, so a server-side failure shows
                // in HasError even though no exception was thrown.
                res.AddReturnedValue(rs);

                if (res.HasError) return res;

                // Reached only when there are no errors; on any error the value is left unset.
                res.value = rs.value;

            }
            catch (OperationCanceledException)
            {
                // Rethrown so that a timed-out or cancelled connection check reaches the caller as
                // an exception.
                throw;
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }

            return res;
        }

        /// <summary>
        /// Same flow as GetByIdAsync, keyed by the sender number string, which is passed to the hub
        /// as given.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<BaseSmsNetAccount>> GetByNumberAsync(string senderNumber)
        {
            var res = new ReturnedSaveFuncInfoWithValue<BaseSmsNetAccount>();

            try
            {

                var token = new CancellationTokenSource(60 * 1000).Token;

                var check = await CheckConnectionAsync(token).ConfigureAwait(false);
                res.AddReturnedValue(check);
                if (res.HasError) return res;

                var rs = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<BaseSmsNetAccount>>(nameof(GetByNumberAsync),
                    senderNumber).ConfigureAwait(false);
                res.AddReturnedValue(rs);

                if (res.HasError) return res;

                res.value = rs.value;

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }

            return res;
        }

        /// <summary>
        /// Unlike the getters above, the caller's token is used both for the check and for
        /// InvokeAsync, where it is the cancellation token and not an argument sent to the server.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<List<BaseSmsNetAccount>>> GetAllAsync(CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfoWithValue<List<BaseSmsNetAccount>>();
            try
            {
              
                var check = await CheckConnectionAsync(token).ConfigureAwait(false);
                res.AddReturnedValue(check);
                if (res.HasError) return res;

                var ret = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<List<BaseSmsNetAccount>>>(nameof(GetAllAsync),
                    token).ConfigureAwait(false);
                res.AddReturnedValue(ret);

                if (res.HasError) return res;

                res.value = ret.value;

            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }

            return res;
        }

        /// <summary>
        /// The server's save result is merged straight into res, so the caller learns of success or
        /// failure only through HasError.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(BaseSmsNetAccount item, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var check = await CheckConnectionAsync(token).ConfigureAwait(false);
                res.AddReturnedValue(check);

                if (res.HasError) return res;

                res.AddReturnedValue(await Connection.InvokeAsync<ReturnedSaveFuncInfo>(nameof(SaveAsync),
                    item, token).ConfigureAwait(false));
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }
            return res;
        }

        /// <summary>
        /// Same flow as SaveAsync: it sends the id and uses token to cancel the invocation.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> DeleteAsync(int id, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var check = await CheckConnectionAsync(token).ConfigureAwait(false);
                res.AddReturnedValue(check);

                if (res.HasError) return res;

                res.AddReturnedValue(await Connection.InvokeAsync<ReturnedSaveFuncInfo>(nameof(DeleteAsync),
                    id, token).ConfigureAwait(false));
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }
            return res;
        }

        /// <summary>
        /// Returns the account's credit as a decimal; on any error the value is not copied, so
        /// callers should check HasError before reading it.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<decimal>> CheckAccountCreditAsync(int accountId, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfoWithValue<decimal>();
            try
            {
                var check = await CheckConnectionAsync(token).ConfigureAwait(false);
                res.AddReturnedValue(check);

                if (res.HasError) return res;

                var ret = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<decimal>>(nameof(CheckAccountCreditAsync),
                    accountId, token).ConfigureAwait(false);
                res.AddReturnedValue(ret);

                if (res.HasError) return res;

                res.value = ret.value;
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }
            return res;
        }
        #endregion
    }
}
