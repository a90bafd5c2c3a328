/*
 * Holds one biometric enrolment record for a person, and saves or removes it through the context's
 * cache repository. The constructor is private, so new instances are built by GenerateDefaultAsync
 * and then filled in by a caller or by BioDataMapper. SaveAsync takes a class-wide semaphore,
 * begins a transaction when the caller did not name one, validates the fields, and then hands the
 * object to the repository. RemoveAsync uses the same transaction pattern without the semaphore,
 * and its validation passes on delete. Every step's outcome goes into one ReturnedSaveFuncInfo,
 * and its HasError decides both the early returns and the transaction's outcome.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Threading.Tasks;
using System.Threading;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Attendance.Biometric;
using PacketParser.Mapping;

namespace EntityCache.Business.Attendance
{
    public class BioDataBusiness : IBioData, PacketParser.Entities.Interfaces.IHasContext
    {
        #region properties

        public Guid Guid { get; set; }

        public DateTime Modified { get; set; }

        public bool Status { get; set; }

        public Guid PersonGuid { get; set; }

        public EnrolType EnrolType { get; set; }

        public int Ordinal { get; set; }

        public string Data { get; set; }

        /// <summary>
        /// Chooses which cache every repository and transaction call of this instance uses, through
        /// ClsCache.GetCache. The constructor sets it, and BioDataMapper overwrites it with the
        /// context it is given.
        /// </summary>
        public string ContextGuid { get; set; }
        /// <summary>
        /// The constructor sets this to New, and nothing in this class or in BioDataMapper changes
        /// it afterwards.
        /// </summary>
        public EntityChangeSt ChangeStatus { get; set; }

        #endregion

        #region sync properties
        /// <summary>
        /// The delivery and sync fields below carry no logic here; BioDataMapper copies each of
        /// them from source to destination.
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; }

        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        #endregion

        #region constructor

        /// <summary>
        /// Being private, this is reachable only from code inside this class, such as
        /// GenerateDefaultAsync. Every instance starts with its context and a New change status.
        /// </summary>
        private BioDataBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
            ChangeStatus = EntityChangeSt.New;
        }

        #endregion

        #region apply items

        private static async Task<IEnumerable<BioDataBusiness>> ApplyAccessAsync(string contextGuid, List<BioDataBusiness> items, CancellationToken token, string tranName)
        {
            try
            {
                return items ?? null;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// Resolves the cache for contextGuid on each call and returns the repository's task
        /// directly. With no try block here, any exception reaches the caller without being logged.
        /// </summary>
        public static Task<BioDataBusiness> GetByPersonAsync(string contextGuid, Guid personGuid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.BioData.GetByPersonAsync(personGuid, token, tranName);
        }

        /// <summary>
        /// Builds an unsaved record with a fresh Guid, local time in Modified, Status true, Ordinal
        /// 1 and empty Data. As built it fails CheckValidationAsync three times, because PersonGuid
        /// is empty, Data is empty and EnrolType is None. A caller must set all three before
        /// SaveAsync reaches the repository.
        /// </summary>
        public static async Task<BioDataBusiness> GenerateDefaultAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            try
            {
                var res = new BioDataBusiness(contextGuid)
                {
                    Guid = Guid.NewGuid(),
                    Modified = DateTime.Now,
                    Status = true,
                    EnrolType = EnrolType.None,
                    Ordinal = 1,
                    Data = ""
                };

                return res;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        #region db functions

        /// <summary>
        /// Static with a count of 1, so it is shared by every BioDataBusiness in the process
        /// whatever its ContextGuid. Saves that wait on it through GaurdAsync run one at a time.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// A non-empty tranName joins the caller's transaction and leaves its outcome to the
        /// caller. An empty one makes this method begin and settle its own transaction, named with
        /// a new Guid.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token = default, bool awaitOnSemaphore = true, string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo(); ;
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            // Stays false until the begin step is reached, so the finally block does not settle a
            // transaction when the guard throws or the token is already cancelled.
            var transactionHasBeenCreated = false;
            try
            {
                // The guard receives the semaphore, the wait flag, a label, 300000 and the token.
                // The object it returns is disposed when the using block ends, including on the
                // early returns inside it.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "BioDataBusiness/SaveAsync", 300000, token).ConfigureAwait(false))
                {
                    // Tests the token carried by the guard object. For example, with autoTran true
                    // and a cancelled token, the method returns here, transactionHasBeenCreated
                    // stays false, and the finally block skips TransactionDestiny.
                    if (dis.Token.IsCancellationRequested)
                    {
                        return res.AddErrorTokenIsCancelled();
                    }

                    if (autoTran)
                    {
                        res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AttDatabaseManager.BeginTransactionAsync(tranName, 300000).ConfigureAwait(false));
                    }
                    // Also set when the caller supplied the transaction. The finally block still
                    // requires autoTran, so a caller's transaction is never settled here.
                    transactionHasBeenCreated = true;
                    // res accumulates every added value, so a begin call that reported an error
                    // also makes HasError true and returns below before the repository is touched.
                    res.AddReturnedValue(await CheckValidationAsync(false, system, token, tranName).ConfigureAwait(false));
                    if (res.HasError)
                    {
                        return res;
                    }
                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.BioData.SaveAsync(this, 1, token, tranName).ConfigureAwait(false));
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and added to res rather than rethrown, so callers must
                // inspect HasError. The recorded error then also steers the finally block.
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                {
                    // HasError tells TransactionDestiny how the whole call went, including
                    // validation and repository errors, and its own result is added to res as
                    // well.
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError).ConfigureAwait(false));
                }
            }

            return res;
        }

        /// <summary>
        /// On delete it returns an empty result, so removal is never blocked here. Otherwise the
        /// three checks run independently and each failing rule adds its own translated message.
        /// For example, PersonGuid set with Data empty and EnrolType None gives two errors.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(bool isDeleteAction, EnSystem system, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (isDeleteAction)
                {
                    return res;
                }

                if (PersonGuid == Guid.Empty)
                {
                    await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("شناسه شخص معتبر نمی باشد")).ConfigureAwait(false);
                }

                if (string.IsNullOrEmpty(Data))
                {
                    await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("داده بیومتریک معتبر نمی باشد")).ConfigureAwait(false);
                }

                if (EnrolType == EnrolType.None)
                {
                    await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("نوع ثبت نام معتبر نمی باشد")).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }

        public async Task<bool> CanInsertAsync(CancellationToken token = default)
        {
            try
            {
                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return false;
            }
        }


        public async Task<bool> CanUpdateAsync(CancellationToken token = default)
        {
            try
            {
                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return false;
            }
        }

        public async Task<bool> CanDeleteAsync(CancellationToken token = default)
        {
            try
            {
               
                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return false;
            }
        }


        /// <summary>
        /// Follows the transaction pattern of SaveAsync without taking the semaphore. It returns
        /// right after a begin that reported an error, and with autoTran the finally block passes
        /// the name and HasError to TransactionDestiny.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
               

                if (autoTran)
                {
                    // Passes 60000 here, where SaveAsync passes 300000.
                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AttDatabaseManager.BeginTransactionAsync(tranName, 60000).ConfigureAwait(false));
                }

                if (res.HasError)
                {
                    return res;
                }

                // With isDeleteAction true, validation returns an empty result, so this stops only
                // when an exception was caught inside it.
                res.AddReturnedValue(await CheckValidationAsync(true, system, token, tranName).ConfigureAwait(false));

                if (res.HasError)
                {
                    return res;
                }

                // Removal is keyed by this instance's Guid alone; the person, data and enrolment
                // fields play no part.
                res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.BioData.RemoveAsync(Guid, 1, token, tranName).ConfigureAwait(false));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                {
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError).ConfigureAwait(false));
                }
            }

            return res;
        }



        #endregion


        #endregion
    }
}
