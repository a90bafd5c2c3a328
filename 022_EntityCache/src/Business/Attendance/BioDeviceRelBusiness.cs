/*
 * Holds the link between a biometric record (BioGuid) and a device (DeviceGuid), with
 * HardwareCode, Privilage and an optional date window, and saves or removes it through the
 * context's cache repository. It follows the pattern of BioDataBusiness: a private constructor,
 * defaults from GenerateDefaultAsync, a class-wide semaphore around SaveAsync, caller-supplied or
 * self-made transactions, and one ReturnedSaveFuncInfo that collects every result. Links are read
 * per biometric Guid, and removal is keyed by the BioGuid and DeviceGuid pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Attendance.Biometric;
using PacketParser.Mapping;

namespace EntityCache.Business.Attendance
{
    public class BioDeviceRelBusiness : IBioDeviceRel, PacketParser.Entities.Interfaces.IHasContext
    {
        #region properties

        /// <summary>
        /// BioGuid and DeviceGuid together are the key RemoveAsync passes to the repository.
        /// BioGuid alone is what GetByFilterByPropAsync searches on.
        /// </summary>
        public Guid BioGuid { get; set; }
        public Guid DeviceGuid { get; set; }
        public int HardwareCode { get; set; }
        public short Privilage { get; set; }
        /// <summary>
        /// Both window bounds are nullable. GenerateDefaultAsync sets only FromDateM, and nothing
        /// in this class compares the two bounds or checks their order.
        /// </summary>
        public DateTime? FromDateM { get; set; }
        public DateTime? ToDateM { get; set; }

        public DateTime Modified { get; set; }

        public bool Status { get; set; }

        public string ContextGuid { get; set; }
        /// <summary>
        /// The constructor sets this to New. BioDeviceRelMapper does not copy it, so a mapped copy
        /// keeps the destination's own status.
        /// </summary>
        public EntityChangeSt ChangeStatus { get; set; }

        #endregion

        #region sync properties
        /// <summary>
        /// The delivery fields below are plain data that BioDeviceRelMapper copies across one by
        /// one.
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
        /// Being private, this is reachable only from code in this class, such as
        /// GenerateDefaultAsync. Each instance gets its context and a New change status.
        /// </summary>
        private BioDeviceRelBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
            ChangeStatus = EntityChangeSt.New;
        }

        #endregion

        #region apply items

        private static async Task<IEnumerable<BioDeviceRelBusiness>> ApplyAccessAsync(string contextGuid, List<BioDeviceRelBusiness> items, CancellationToken token, string tranName)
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
        /// Passes uId to the repository's GetByBioGuidAsync, so the filter is the BioGuid. The
        /// null-conditional ToList returns null instead of throwing when the repository yields
        /// null, and otherwise copies the sequence into a new list.
        /// </summary>
        public static async Task<List<BioDeviceRelBusiness>> GetByFilterByPropAsync(string contextGuid, Guid uId, CancellationToken token = default, string tranName = "")
        {
            return (await ClsCache.GetCache(contextGuid).CacheRepository.BioDeviceRel.GetByBioGuidAsync(uId, token, tranName))?.ToList();
        }

        /// <summary>
        /// The default has empty Guids, HardwareCode 0 and Privilage 0, and each of these
        /// fails validation. FromDateM starts at the local current time, and ToDateM stays null, so
        /// the window is open.
        /// </summary>
        public static async Task<BioDeviceRelBusiness> GenerateDefaultAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            try
            {
                var res = new BioDeviceRelBusiness(contextGuid)
                {
                    BioGuid = Guid.Empty,
                    Modified = DateTime.Now,
                    Status = true,
                    DeviceGuid = Guid.Empty,
                    HardwareCode = 0,
                    FromDateM = DateTime.Now,
                    Privilage = 0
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
        /// Static with a count of 1, so it is shared by every BioDeviceRelBusiness in the process
        /// whatever its ContextGuid. It is separate from the semaphore in BioDataBusiness, so saves
        /// of the two types can run at the same time.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// A non-empty tranName joins the caller's transaction and leaves its outcome to the
        /// caller. An empty one makes this method begin and settle a transaction named with a new
        /// Guid.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token = default, bool awaitOnSemaphore = true, string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo(); ;
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            // Becomes true only after the guard has been passed without cancellation, so the
            // finally block never settles a transaction that was not begun.
            var transactionHasBeenCreated = false;
            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "BioDeviceRelBusiness/SaveAsync", 300000, token).ConfigureAwait(false))
                {
                    // The cancellation test uses the guard object's token. Returning here leaves
                    // transactionHasBeenCreated false, so nothing is settled.
                    if (dis.Token.IsCancellationRequested)
                    {
                        return res.AddErrorTokenIsCancelled();
                    }

                    if (autoTran)
                    {
                        res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AttDatabaseManager.BeginTransactionAsync(tranName, 300000).ConfigureAwait(false));
                    }
                    transactionHasBeenCreated = true;
                    // Errors accumulate in res, so a begin call that reported an error also trips
                    // HasError, and the method returns before the repository save.
                    res.AddReturnedValue(await CheckValidationAsync(false, system, token, tranName).ConfigureAwait(false));
                    if (res.HasError)
                    {
                        return res;
                    }
                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.BioDeviceRel.SaveAsync(this, 1, token, tranName).ConfigureAwait(false));
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // Logged and recorded in res rather than rethrown, and the resulting HasError also
                // reaches TransactionDestiny below.
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran && transactionHasBeenCreated)
                {
                    // Passes HasError for the whole call, so the outcome of the self-made
                    // transaction follows the result. When autoTran is false, the caller's
                    // transaction is left alone.
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError).ConfigureAwait(false));
                }
            }

            return res;
        }

        /// <summary>
        /// Skips every check on delete. For a save, each failing rule adds its own message and the
        /// errors stack. For example, BioGuid and DeviceGuid set with HardwareCode 0 and Privilage
        /// 3 gives one error.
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

                if (BioGuid == Guid.Empty)
                {
                    await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("شناسه بیومتریک معتبر نمی باشد")).ConfigureAwait(false);
                }

                if (DeviceGuid == Guid.Empty)
                {
                    await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("شناسه دستگاه بیومتریک معتبر نمی باشد")).ConfigureAwait(false);
                }

                // Only 0 is refused, so a negative HardwareCode passes this check.
                if (HardwareCode == 0)
                {
                    await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("کد سخت افزاری بیومتریک معتبر نمی باشد")).ConfigureAwait(false);
                }

                // 0 is the unset value from GenerateDefaultAsync. Any other value passes.
                if (Privilage == 0)
                {
                    await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("مجوز بیومتریک معتبر نمی باشد")).ConfigureAwait(false);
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
        /// Uses the transaction pattern of SaveAsync without the semaphore. It returns right after
        /// a begin that reported an error, and with autoTran the finally block passes the name and
        /// HasError to TransactionDestiny.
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

                // Validation on delete returns an empty result, so this stops only on an exception
                // caught inside it.
                res.AddReturnedValue(await CheckValidationAsync(true, system, token, tranName).ConfigureAwait(false));

                if (res.HasError)
                {
                    return res;
                }

                // The repository removal is keyed by BioGuid and DeviceGuid, not by HardwareCode.
                res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.BioDeviceRel.RemoveAsync(BioGuid, DeviceGuid, 1, token, tranName).ConfigureAwait(false));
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
