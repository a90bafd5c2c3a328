/*
 * Implements IDatabaseManager by forwarding transaction begin, commit and rollback, plus existence
 * checks, to an IContextHolderSignalRClient. Each transaction call also passes the held
 * EnCacheConfig. The transaction methods wrap the client's answer in a ReturnedSaveFuncInfo, and
 * an exception is logged through WebErrorLog and added to that result rather than rethrown.
 * Disposal marks the holder, asks the client to dispose and drops the WebContextHolder. Local
 * settings come from LocalSettingBusiness rather than from the client.
 */
using EntityCache.Business;
using EntityCache.Core;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio
{
    /// <summary>
    /// This is a wrapper that just calls the service under the hood.
    /// </summary>
    public class SignalRContextHolder : IDatabaseManager
    {
        /// <summary>
        /// Set by Dispose(bool) and checked there, so a repeated disposal returns early.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Every transaction and existence call goes through this client.
        /// </summary>
        private IContextHolderSignalRClient _service;



        /// <summary>
        /// Passed as the first argument of each transaction call on the client; only the
        /// constructor sets it.
        /// </summary>
        public EnCacheConfig Config { get; private set; }

		public WebContextHolder Context { get; set; }



		public string ConnectionString { get; set; }



		public bool IsDisposed { get => _isDisposed; }

		public SignalRContextHolder(EnCacheConfig config, WebContextHolder context)
		{
			try
			{
				Config = config;
				Context = context;
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex);
			}
		}

		public async Task<ReturnedSaveFuncInfo> RollBackTransactionAsync(string tranName, bool disposeContext,
          string memberName,
            string sourceFilePath,
            int sourceLineNumber)
        {
            var res = new ReturnedSaveFuncInfo();
            // Failures come back inside res, so callers must inspect the result instead of
            // catching exceptions.
            try
            {
                res.AddReturnedValue(await _service.RollBackTransactionAsync(Config, tranName, disposeContext).ConfigureAwait(false));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }

		/// <summary>
		/// The timeout is handed to the client unchanged, 60000 when omitted.
		/// </summary>
		public async Task<ReturnedSaveFuncInfo> BeginTransactionAsync(string tranName, int timeout = 60000, [CallerMemberName] string memberName = "",
           [CallerFilePath] string sourceFilePath = "",
           [CallerLineNumber] int sourceLineNumber = 0)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                res.AddReturnedValue(await _service.BeginTransactionAsync(Config, tranName, timeout).ConfigureAwait(false));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }

        public async Task<ReturnedSaveFuncInfo> CommitTransactionAsync(string tranName, bool disposeContext,
            string memberName,
            string sourceFilePath,
            int sourceLineNumber,
            string debugInfo = "")
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // disposeContext goes to the client only; this holder's Context stays set.
                res.AddReturnedValue(await _service.CommitTransactionAsync(Config, tranName, disposeContext).ConfigureAwait(false));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }

		public void Dispose()
		{
            Dispose(true);
		}

		public async Task<AccGlobalSettings> GetLocalSettingAsync(string contextGuid)
		{
			// Looks settings up by context guid through LocalSettingBusiness, without the client
			// or the disposed flag.
			return await LocalSettingBusiness.GetSettingAsync(contextGuid).ConfigureAwait(false);
		}


		public void Dispose(bool disposing)
        {
            try
            {
                if (IsDisposed)
                    return;

                // The flag is set before the client call, so the holder stays marked disposed even
                // if that call throws.
                _isDisposed = true;
                _service.DisposeAsync().ConfigureAwait(false);

                Context = null;



            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public async Task<ReturnedSaveFuncInfoWithValue<bool>> ExistsAsync(CancellationToken token, string tranName)
        {
          // The token is not used; the bool from the other overload is wrapped in value.
          return new ReturnedSaveFuncInfoWithValue<bool> { value = await ExistsAsync(tranName) };
        }

        public Task<bool> ExistsAsync(string tranName)
        {
          // Returns the client's task directly, without the logging and wrapping the transaction
          // methods apply.
          return _service.ExistsAsync(tranName);
        }
    }
}
