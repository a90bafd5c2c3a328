/*
 * Stores and removes links between a biometric record and an attendance device, and queues data
 * for the device whenever a link is saved. SaveAsync, RemoveAsync and SaveRangeAsync share one
 * static single-slot semaphore and one transaction pattern. When no transaction name is given,
 * they create one, begin it, and settle it in finally through TransactionDestiny according to
 * whether the result has an error. SaveRangeAsync holds the semaphore itself and calls RemoveAsync
 * and SaveAsync with awaitOnSemaphore false under its own transaction name, so every nested step
 * runs inside the same named transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Entities;
using EntityCache.Repository;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Attendance.Biometric;

namespace EntityCache.Business.Attendance
{
    public partial class BioDeviceRelationBusiness : IBioDeviceRelation, PacketParser.Entities.Interfaces.IHasContext
    {

        #region Fields
        /// <summary>
        /// Static, so one slot is shared by every instance and every context; a second wait on it
        /// cannot succeed until the holder releases it, which is why nested calls pass
        /// awaitOnSemaphore as false.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        #endregion

        #region properties

        public Guid BioGuid { get; set; }
        public Guid DeviceGuid { get; set; }
        /// <summary>
        /// Must be greater than zero to pass CheckValidationAsync; together with DeviceGuid it
        /// identifies the relation that SaveRangeAsync checks for conflicts.
        /// </summary>
        public int HardwareCode { get; set; }
        public EnAttendancePrivilage Privilage { get; set; }
        public DateTime? FromDateM { get; set; }
        public DateTime? ToDateM { get; set; }
        public bool Status { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>
        /// Chooses which cache from ClsCache.GetCache serves every repository and database call
        /// made by this instance.
        /// </summary>
        public string ContextGuid { get; set; }

        #endregion

        #region Constructor

        public BioDeviceRelationBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #endregion




        #region Save

        /// <summary>
        /// Validates, saves the relation, then resolves a name for the device and saves a
        /// BioWriteDevice record for it, all under tranName. A blank hardwareName is replaced by
        /// the linked person's LatinFullName; if the biometric record or person cannot be found,
        /// the relation is still saved but no device write is queued.
        /// </summary>
        public async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SaveAsync(CancellationToken token, DateTime insertedTime, EnDeviceMessageType messageType, string hardwareName = "", Guid? userGuid = null,
            bool awaitOnSemaphore = true, string tranName = "")
        {
            // An empty tranName means this call owns the transaction: it invents a unique Guid
            // name here and must begin and settle it itself.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            using (new PacketParser.Entities.JaegerMonitor())
            {
                var res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
                var transactionHasBeenCreated = false;
                try
                {
                    // The guard receives the shared semaphore, the awaitOnSemaphore flag, a label,
                    // the value 60000 and the token; its Token is the one checked below.
                    using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "BioDeviceRelationBusiness/SaveAsync", 60000, token)
                        .ConfigureAwait(false))
                    {
                        // Returning here leaves transactionHasBeenCreated false, so finally does
                        // not settle a transaction that was never begun.
                        if (dis.Token.IsCancellationRequested)
                        {
                            return res.AddErrorTokenIsCancelled();
                        }
                        if (autoTran)
                        {
                            res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AttDatabaseManager.BeginTransactionAsync(tranName)
                                .ConfigureAwait(false));
                        }
                        // Set even when the caller owns the transaction, but finally only acts on
                        // it together with autoTran.
                        transactionHasBeenCreated = true;
                        // Validation runs before any write, so a HardwareCode of 0 stops the save
                        // with nothing written.
                        res.AddReturnedValue(await CheckValidationAsync(dis.Token).ConfigureAwait(false));
                        if (res.HasError)
                        {
                            return res;
                        }
                        res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.BioDeviceRelation.SaveAsync(this, token, tranName)
                            .ConfigureAwait(false));
                        if (res.HasError)
                        {
                            return res;
                        }
                        //اگر شماره سخت افزاری برای دستگاه تعیین نشده است
                        if (string.IsNullOrEmpty(hardwareName))
                        {
                            if (BioGuid == Guid.Empty)
                            {
                                return res;
                            }
                            var bio = await BiometricBusiness.GetAsync(ContextGuid, BioGuid, token, tranName).ConfigureAwait(false);
                            // A null biometric, a null PersonGuid or an empty PersonGuid all skip
                            // the device write without adding an error.
                            if (bio?.PersonGuid == null || bio.PersonGuid == Guid.Empty)
                            {
                                return res;
                            }
                            var personBusiness = await AttPersonBusiness.GetAsync(ContextGuid, bio.PersonGuid.Value, token, tranName).ConfigureAwait(false);
                            if (personBusiness == null)
                            {
                                return res;
                            }

                            hardwareName = personBusiness.LatinFullName;
                        }
                        //هر زمان رابطه دستگاه و بیومتریک ایجاد شد اطلاعات جهت ارسال به دستگاه جاری گردد
                        var writeBio = await BioWriteDeviceBusiness.GenerateNewAsync(ContextGuid, insertedTime,
                            messageType, this, hardwareName, userGuid).ConfigureAwait(false);
                        res.AddReturnedValue(await writeBio.SaveAsync(token, false, tranName).ConfigureAwait(false));


                    }


                }
                catch (Exception e)
                {
                    // The error is logged and added to res, then rethrown; finally still runs
                    // first and settles an owned transaction.
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(e);
                    res.AddReturnedValue(e);
                    throw;
                }
                finally
                {

                    // Only a transaction this call both owns and actually began is committed or
                    // rolled back here, with res.HasError passed as the outcome.
                    if (autoTran && transactionHasBeenCreated)
                    {
                        res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError).ConfigureAwait(false));
                    }

                }


                return res;
            }
        }

        /// <summary>
        /// Adds an error to res rather than throwing when HardwareCode is zero or negative, for
        /// example -3.
        /// </summary>
        private async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> CheckValidationAsync(CancellationToken token)
        {
            var res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();

            try
            {

                if (HardwareCode <= 0)
                {
                    await res.AddErrorAsync("کد سخت افزاری معتبر نمی باشد").ConfigureAwait(false);
                }

            }

            catch (OperationCanceledException)
            {
                // A cancellation becomes a cancelled-token error in res instead of propagating.
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception e)
            {
                // Unlike SaveAsync, other exceptions are logged and added to res but not rethrown,
                // so the caller sees them through res.HasError.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(e);
                res.AddReturnedValue(e);
            }
            return res;
        }

        #endregion

        #region Remove section

        /// <summary>
        /// Deletes the relation identified by this instance's BioGuid and DeviceGuid, following the
        /// same transaction ownership rules as SaveAsync.
        /// </summary>
        internal async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> RemoveAsync(bool awaitOnSemaphore, CancellationToken token, string tranName)
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            using (new PacketParser.Entities.JaegerMonitor())
            {
                var res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
                var transactionHasBeenCreated = false;
                try
                {
                    // Same guard as SaveAsync, but with the value 300000 instead of 60000.
                    using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "BioDeviceRelationBusiness/RemoveAsync", 300000, token)
                        .ConfigureAwait(false))
                    {
                        if (dis.Token.IsCancellationRequested)
                        {
                            return res.AddErrorTokenIsCancelled();
                        }
                        if (autoTran)
                        {
                            res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AttDatabaseManager.BeginTransactionAsync(tranName)
                                .ConfigureAwait(false));
                        }
                        transactionHasBeenCreated = true;

                        // Only BioGuid and DeviceGuid select the row; HardwareCode and the other
                        // properties are not used for the removal.
                        res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.BioDeviceRelation.RemoveAsync(BioGuid, DeviceGuid, token, tranName)
                            .ConfigureAwait(false));
                    }

                }
                catch (Exception e)
                {
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(e);
                    res.AddReturnedValue(e);
                    throw;
                }
                finally
                {
                    if (autoTran && transactionHasBeenCreated)
                    {
                        res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError).ConfigureAwait(false));
                    }

                }


                return res;
            }
        }








        #endregion

        #region SaveRange


        /// <summary>
        /// Saves a batch of relations in one transaction while holding the shared semaphore for the
        /// whole loop. Null items are skipped, and the first error stops the loop and returns.
        /// </summary>
        public static async Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, List<BioDeviceRelationBusiness> list, Guid userGuid, EnDeviceMessageType messageType, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            using (new PacketParser.Entities.JaegerMonitor())
            {
                var res = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
                var transactionHasBeenCreated = false;
                try
                {

                    // A null or empty list throws inside try, so the exception is logged and
                    // rethrown; no transaction was begun, yet ForceSendToService in finally still
                    // runs.
                    if (list?.Any() != true)
                    {
                        throw new ArgumentNullException();
                    }
                    // awaitOnSemaphore is fixed to true here; the nested calls below pass false
                    // because this call already holds the slot.
                    using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true, "BioDeviceRelationBusiness/SaveRangeAsync", 300000, token)
                        .ConfigureAwait(false))
                    {
                        if (dis.Token.IsCancellationRequested)
                        {
                            return res.AddErrorTokenIsCancelled();
                        }
                        if (autoTran)
                        {
                            res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AttDatabaseManager.BeginTransactionAsync(tranName).ConfigureAwait(false));
                        }
                        transactionHasBeenCreated = true;

                        foreach (var item in list)
                        {
                            if (item != null)
                            {
                                // Keeps one biometric per hardware code on a device. For example,
                                // if device D has code 7 bound to bio A and the item maps code 7
                                // to bio B, the relation (A, D) is removed and then (B, D, 7) is
                                // saved.
                                var oldOne = await GetAsync(contextGuid, item.DeviceGuid, item.HardwareCode, token, tranName).ConfigureAwait(false);
                                if (oldOne != null)
                                {
                                    // When the existing relation already has the item's BioGuid,
                                    // nothing is removed and the save below updates it.
                                    if (oldOne.BioGuid != item.BioGuid)
                                    {
                                        res.AddReturnedValue(await oldOne.RemoveAsync(false, token, tranName).ConfigureAwait(false));
                                        if (res.HasError)
                                        {
                                            return res;
                                        }
                                    }
                                }

                                // Each item gets an insertedTime of now plus five minutes and an
                                // empty hardwareName, so SaveAsync looks up the name from the
                                // linked person.
                                res.AddReturnedValue(await item.SaveAsync(token, DateTime.Now.AddMinutes(5), messageType, "", userGuid, false, tranName).ConfigureAwait(false));
                                if (res.HasError)
                                {
                                    return res;
                                }


                            }


                        }


                    }


                }
                catch (Exception e)
                {
                    PacketParser.Entities.WebErrorLog.Instance.StartLog(e);
                    res.AddReturnedValue(e);
                    throw;
                }
                finally
                {
                    if (autoTran && transactionHasBeenCreated)
                    {
                        // Any error from an item reaches TransactionDestiny as HasError true, for
                        // the whole batch.
                        res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError).ConfigureAwait(false));
                    }

                    // Runs on every exit from the try block, including an early return, an error
                    // or a thrown exception.
                    BioWriteDeviceBusiness.ForceSendToService();


                }


                return res;
            }
        }

        #endregion
    }
}
