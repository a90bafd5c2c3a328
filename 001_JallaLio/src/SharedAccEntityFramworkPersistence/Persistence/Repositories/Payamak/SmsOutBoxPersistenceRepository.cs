/*
 * Saves outgoing SMS records by handing them to a per-context Payamak client hub instance, not by
 * writing through a database context. SaveAsync finds the hub instance by the context Guid and
 * looks up the sender account. It then maps the business item into a new BaseSmsOutBox, stamps the
 * account's sender number on it and passes it to the hub's out box. SaveRangeAsync feeds items one
 * at a time through SaveAsync. The held ContextHolder is read for that Guid, exposed as Context,
 * and released by Dispose.
 */
using EntityCache.Business.Accounting.Payamak;
using EntityCache.Core;
using EntityCache.Core.Repository.Global;
using EntityCache.Mapping.BusinessMappers.Payamak;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Payamak;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Payamak
{
    internal partial class SmsOutBoxPersistenceRepository : ISmsOutBoxRepository
    {
        /// <summary>
        /// Set by the constructor and cleared to null by Dispose, after which Context and
        /// ContextGuid throw on access.
        /// </summary>
        protected JallaLio.ContextHolder dbContext;

        public WebContextHolder Context =>
            dbContext.Context;

        /// <summary>
        /// Key used both to find the hub instance and as the mapper's context in SaveAsync.
        /// </summary>
        public string ContextGuid =>
            dbContext.Context.Guid;

        private bool _isDisposed = false;

        #region ctore
        public SmsOutBoxPersistenceRepository(JallaLio.ContextHolder context)
        {
            this.dbContext = context;
        }
        #endregion


        public void Dispose()
        {
            try
            {
                // The flag is set before disposing, so a second call returns at once even if the
                // first one failed and was only logged.
                if (_isDisposed)
                    return;
                _isDisposed = true;
                this.dbContext?.Dispose();
                dbContext = null;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public Task<ReturnedSaveFuncInfo> SaveAsync(SmsOutBoxBusiness item, short tryCount, CancellationToken token, string tranName) => SaveAsync(item, token, tranName);
        public async Task<ReturnedSaveFuncInfo> SaveAsync(SmsOutBoxBusiness item, CancellationToken token = default, string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // A null item and an AccountId of zero or less both end here as an error result,
                // and nothing is sent to the hub.
                if ((item?.AccountId ?? 0) <= 0)
                    return await res.AddErrorAsync("Sms Account Not Found").ConfigureAwait(false);

                var instance = ClientHub.AccountingHubs.PayamakClientHubInstances.GetInstance(ContextGuid);

                // With no hub instance for this context, the empty result is returned without an
                // error and without saving.
                if (instance == null)
                    return res;
                if (instance.SmsOutBox == null)
                    throw new NullReferenceException("Sms instance.SmsOutBox is Null!!");
                var getSmsNetAccount = await instance.SmsNetAccount.GetByIdAsync(item.AccountId).ConfigureAwait(false);
                var smsNetAccount = getSmsNetAccount?.value;
                if (smsNetAccount == null)
                    throw new NullReferenceException(nameof(smsNetAccount));
                // Mapping targets a fresh BaseSmsOutBox, and the next line overwrites any sender
                // number the mapper set, so the account always decides the sender.
                var sms = await SmsOutBoxMapper.Instance.MapAsync(ContextGuid, item, new PacketParser.Payamak.Entities.BaseSmsOutBox(), tranName, token).ConfigureAwait(false);
                sms.SenderNumber = smsNetAccount.SenderNumber;
                await instance.SmsOutBox.SaveAsync(sms, token).ConfigureAwait(false);

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Errors are logged and then rethrown, so the caller gets the exception rather
                // than this result.
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
                throw;
            }
            return res;
        }

        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<SmsOutBoxBusiness> items, short tryCount, CancellationToken token, string tranName) => SaveRangeAsync(items, token, tranName);
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<SmsOutBoxBusiness> items, CancellationToken token = default, string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // Null or empty input yields an empty result.
                if (items?.Any() != true)
                    return res;
                foreach (var item in items)
                {
                    // Null entries are skipped. Any exception from an item, cancellation included,
                    // is caught below: the loop stops, later items are not saved, and the
                    // exception is logged and added to the result instead of being thrown.
                    if (item != null)
                        res.AddReturnedValue(await SaveAsync(item, token, tranName).ConfigureAwait(false));
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;

        }
    }
}
