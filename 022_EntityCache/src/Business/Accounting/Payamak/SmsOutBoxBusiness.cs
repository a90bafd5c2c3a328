/*
 * Represents an outgoing SMS record and saves it through a cache that is looked up per context.
 * The constructor binds the instance to a context GUID and gives it a new Guid. SaveAsync looks up
 * that context's cache with ClsCache.GetCache for both the database manager and the SmsOutBox
 * repository, so ContextGuid must be set before saving. A save either joins a transaction name
 * supplied by the caller or opens its own transaction and settles it in the finally block.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Payamak.Entities;
using PacketParser.Payamak.Interfaces.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Payamak
{
    /// <summary>
    /// پیام کوتاه خروجی
    /// </summary>
    public class SmsOutBoxBusiness : BaseSms, ISmsOutBox, PacketParser.Entities.Interfaces.IHasContext, PacketParser.Entities.Interfaces.IHasJustGuid
    {
        #region Definitions - constructor

        public SmsOutBoxBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
            // Each new instance starts with a freshly generated identifier.
            Guid = Guid.NewGuid();
        }
        #endregion

        #region Definitions - Properties

        public Guid Guid { get; set; }

        public SMSSchadulingType SchadulingType { get; set; }

        public short Priority { get; set; }

        public int DeletedItemsId { get; set; }

        public int DraftId { get; set; }

        public int SentBoxId { get; set; }

        public bool Delivery { get; set; }

        public string RefrenceAccountId { get; set; }

        public string Rstr4 { get; set; }

        public string Rstr5 { get; set; }

        public string SenderNumber { get; set; }

        public int RefrencedId { get; set; }

        public int AccountId { get; set; }

        public DateTime Modified { get; set; }

        /// <summary>
        /// Status has no storage of its own; reads and writes go to the base class ST member.
        /// </summary>
        public bool Status { get => base.ST; set => base.ST = value; }

        /// <summary>
        /// Defaults to the moment the instance is created.
        /// </summary>
        public DateTime SchadulingM { get; set; } = DateTime.Now;

        public string ContextGuid
        {
            get;
            set;
        }

        #endregion

        #region Methods
        /// <summary>
        /// ذخیره سازی
        /// </summary>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        internal async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token = default(CancellationToken), string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();

            // A null or empty tranName means this call owns the transaction, named with a new
            // GUID.
            bool autotran = (string.IsNullOrEmpty(tranName));
            if (autotran)
                tranName = Guid.NewGuid().ToString();
            bool trantionBeenCreate = false;

            try
            {
                if (autotran)
                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName).ConfigureAwait(false));

                // Set before the error check, so if beginning the transaction reported an error,
                // the finally block still passes that failed result to TransactionDestiny.
                trantionBeenCreate = true;

                // Skips the repository save when opening the transaction failed.
                if (res.HasError)
                    return res;

                res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.SmsOutBox.SaveAsync(this, token, tranName).ConfigureAwait(false));

            }
            catch (OperationCanceledException)
            {
                // Cancellation is recorded in the result instead of being rethrown.
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                // Only a transaction this method opened is settled here, with res.HasError
                // deciding the outcome; a caller-supplied transaction is left for the caller.
                if (trantionBeenCreate & autotran)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError, true).ConfigureAwait(false));
            }

            return res;
        }

        #endregion
    }
}
