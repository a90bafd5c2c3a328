/*
 * Holds one person's biometric enrolment record for a device group, plus the enrolment details
 * under it, and saves it through the context's cache repository. Static entry points find the
 * record by guid or by person plus device group. They create it when it is absent and tie it to a
 * device hardware code through BioDeviceRelationBusiness. ChangeHardwareAsync moves or drops that
 * tie and saves device messages through BioWriteDeviceBusiness. Each write path takes the single
 * static _databaseSemaphore; when no transaction name is given, it opens its own transaction and
 * settles it in finally with the error flag, while nested saves pass awaitOnSemaphore false and
 * the outer transaction name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core;
using EntityCache.Mapping.BusinessMappers.Attendance;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Attendance;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using PacketParser.Entities.Attendance.Biometric;
using PacketParser.Entities.Interfaces.Attendance.Biometric;

namespace EntityCache.Business.Attendance
{
    /// <summary>
    /// ContextGuid selects the ClsCache instance used for every lookup, transaction and save, so it
    /// must be set before any of them run.
    /// </summary>
    public class BiometricBusiness : IBiometric, PacketParser.Entities.Interfaces.IHasContext
    {
        /// <summary>
        /// Backing list, created lazily by DetailList or AddDetailAsync; RemoveDetailAsync and
        /// ClearDetailList also cope with it still being null.
        /// </summary>
        private List<BiometricDetailBusiness> _detailList;


        public Guid Guid { get; set; }

        public DateTime Modified { get; set; }

        /// <summary>
        /// Marked obsolete with the error flag set, so any compiled use of this property fails the
        /// build.
        /// </summary>
        [Obsolete("", true)] public bool Status { get; set; }


        public string ContextGuid { get; set; }

        public EnDeviceGroup DeviceGroup { get; set; }

        public Guid? PersonGuid { get; set; }

        /// <summary>
        /// Counts fingerprint entries among the live details and casts the count to short; for
        /// example, details of types FingerPrint, FingerPrint and Face give 2.
        /// </summary>
        public short FingerPrintCount =>
            (short)(DetailList?.Count(q => q.EnrolType == EnrolType.FingerPrint) ?? 0);

        /// <summary>
        /// Each Has flag is true when at least one live detail has that enrolment type, and false
        /// for an empty list.
        /// </summary>
        public bool HasPalm => DetailList?.Any(q => q.EnrolType == EnrolType.Palm) ?? false;

        public bool HasFace => DetailList?.Any(q => q.EnrolType == EnrolType.Face) ?? false;
        public bool HasCard => DetailList?.Any(q => q.EnrolType == EnrolType.Card) ?? false;

        public bool HasPassword => DetailList?.Any(q => q.EnrolType == EnrolType.Password) ?? false;

        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        /// <summary>
        /// Each read creates the list if needed and first prunes null and disposed entries, so the
        /// count and flags above never see a disposed detail; the returned collection is the
        /// backing list itself.
        /// </summary>
        public IReadOnlyCollection<BiometricDetailBusiness> DetailList
        {
            get
            {
                if (_detailList == null)
                {
                    _detailList = new List<BiometricDetailBusiness>();
                }

                _detailList.RemoveAll(q => q == null || q.IsDisposed);
                return _detailList;
            }
        }

        public BiometricBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Looks up the record by its own guid in the context's cache repository.
        /// </summary>
        public static Task<BiometricBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.BioMetricData.GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// Looks up the record for a person within one device group; the static SaveAsync uses it
        /// to reuse an existing record instead of creating a second one.
        /// </summary>
        internal static Task<BiometricBusiness> GetAsync(string contextGuid, Guid personGuid, EnDeviceGroup deviceGroup, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.BioMetricData.GetAsync(personGuid, deviceGroup, token, tranName);
        }


        /// <summary>
        /// Saves this record. Callers that already hold _databaseSemaphore pass awaitOnSemaphore
        /// false, because that semaphore admits only one holder at a time; an empty tranName makes
        /// this call own its transaction.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token, bool awaitOnSemaphore = true, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            // A fresh guid names the transaction this call opens, so the name cannot clash with a
            // caller's transaction.
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            using (new JaegerMonitor())
            {
                var res = new ReturnedSaveFuncInfo();
                var transactionHasBeenCreated = false;
                try
                {
                    using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, $"{nameof(BiometricBusiness)}/SaveAsync", tokens: new CancellationToken[] { token }).ConfigureAwait(false))
                    {
                        // The guard's token is checked, and a cancellation returns before any
                        // transaction has begun.
                        if (dis.Token.IsCancellationRequested)
                        {
                            return res.AddErrorTokenIsCancelled();
                        }

                        if (autoTran)
                        {
                            res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AttDatabaseManager.BeginTransactionAsync(tranName: tranName).ConfigureAwait(false), ReturnedState.None);
                        }

                        // Set only after the optional begin, so finally settles a transaction only
                        // once one has been started; with a caller's tranName it is true but has
                        // no effect, because autoTran is false.
                        transactionHasBeenCreated = true;
                        // Validation runs inside the transaction; an error stops the save, and
                        // finally then settles the transaction with HasError true.
                        res.AddReturnedValue(await CheckValidationAsync(dis.Token).ConfigureAwait(false));
                        if (res.HasError)
                        {
                            return res;
                        }

                        res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.BioMetricData.SaveAsync(this, token: token, tranName: tranName).ConfigureAwait(false));
                    }
                }
                catch (Exception exc)
                {
                    // Exceptions are logged and merged into res rather than thrown, so callers
                    // must check HasError.
                    WebErrorLog.Instance.StartLog(exc);
                    res.AddReturnedValue(exc);
                }
                finally
                {
                    // Only a transaction opened here is settled; a caller's transaction is left to
                    // the caller, which receives res with its error state.
                    if (autoTran && transactionHasBeenCreated)
                    {
                        res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError).ConfigureAwait(false));
                    }
                }

                return res;
            }
        }

        /// <summary>
        /// Returns an empty result, so this validation step never reports an error.
        /// </summary>
        private Task<ReturnedSaveFuncInfo> CheckValidationAsync(CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfo();
            return Task.FromResult(res);
        }


        /// <summary>
        /// Shared by all instances and all static write paths of this class; an initial count of 1
        /// lets only one save or hardware change run at a time, across all contexts.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Links a person to a device hardware code. It throws ArgumentException on null input,
        /// then reuses the person's record for the device group derived from DeviceType or creates
        /// a new one. It then saves the record and a new relation in one transaction.
        /// </summary>
        internal static async Task<ReturnedSaveFuncInfo> SaveAsync(string contextGuid, HardWareCodeCustomerModel hardwareCodeCus, Guid userGuid, CancellationToken token, bool awaitOnSemaphore = true, string tranName = "")
        {
            if (hardwareCodeCus == null)
            {
                throw new ArgumentException();
            }

            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            using (new JaegerMonitor())
            {
                var res = new ReturnedSaveFuncInfo();
                var transactionHasBeenCreated = false;
                try
                {
                    using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, $"{typeof(BiometricBusiness).Name}/SaveAsync", tokens: new CancellationToken[] { token }).ConfigureAwait(false))
                    {
                        if (dis.Token.IsCancellationRequested)
                        {
                            return res.AddErrorTokenIsCancelled();
                        }

                        if (autoTran)
                        {
                            res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AttDatabaseManager.BeginTransactionAsync(tranName: tranName).ConfigureAwait(false), ReturnedState.None);
                        }

                        transactionHasBeenCreated = true;
                        // The record is keyed by person and device group, so enrolling one person
                        // on two devices of the same group shares a single record.
                        var bioMetricData = await GetAsync(contextGuid, hardwareCodeCus.PersonGuid, PacketParser.Utilities.GetDeviceGroup(hardwareCodeCus.DeviceType), token, tranName).ConfigureAwait(false);
                        if (bioMetricData == null)
                        {
                            bioMetricData = new BiometricBusiness(contextGuid)
                            {
                                ContextGuid = contextGuid,
                                Guid = Guid.NewGuid(),
                                DeviceGroup = PacketParser.Utilities.GetDeviceGroup(hardwareCodeCus.DeviceType),
                                Modified = DateTime.Now,
                                PersonGuid = hardwareCodeCus.PersonGuid
                            };
                        }

                        // HardWareCode is parsed to int here; the relation points at the record's
                        // guid, which is why the record must be saved first.
                        var deviceRelation = new BioDeviceRelationBusiness(contextGuid)
                        {
                            BioGuid = bioMetricData.Guid,
                            ContextGuid = contextGuid,
                            DeviceGuid = hardwareCodeCus.DeviceGuid,
                            HardwareCode = hardwareCodeCus.HardWareCode.ParseToInt(),
                            Modified = DateTime.Now,
                            Status = true,
                            Privilage = EnAttendancePrivilage.None
                        };

                        // Passes false for awaitOnSemaphore because this method already holds
                        // _databaseSemaphore; passing tranName makes the nested save join this
                        // transaction instead of opening its own.
                        res.AddReturnedValue(await bioMetricData.SaveAsync(token, false, tranName).ConfigureAwait(false));
                        // A failed record save returns before the relation is written.
                        if (res.HasError)
                        {
                            return res;
                        }

                        // The relation is saved with a WriteContext message type, the hardware
                        // name and the acting user.
                        res.AddReturnedValue(await deviceRelation.SaveAsync(token, DateTime.Now, EnDeviceMessageType.WriteContext, hardwareCodeCus.HardWareName, userGuid, false, tranName).ConfigureAwait(false));
                    }
                }
                catch (Exception exc)
                {
                    WebErrorLog.Instance.StartLog(exc);
                    res.AddReturnedValue(exc);
                }
                finally
                {
                    if (autoTran && transactionHasBeenCreated)
                    {
                        res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError).ConfigureAwait(false));
                    }
                }

                return res;
            }
        }


        /// <summary>
        /// Saves each hardware-code pairing in turn and merges all results into one res. With an
        /// empty tranName each item opens and settles its own transaction, so earlier items stay
        /// saved when a later one fails.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, List<HardWareCodeCustomerModel> lst, Guid userGuid, CancellationToken token = default, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                // Null or empty input returns an empty result with no error.
                if (lst?.Any() != true)
                {
                    return res;
                }

                foreach (var pi in lst)
                {
                    // Cancellation is checked between items; items already processed are not
                    // undone.
                    if (token.IsCancellationRequested)
                    {
                        return res.AddErrorTokenIsCancelled();
                    }

                    res.AddReturnedValue(await SaveAsync(contextGuid, pi, userGuid, token, true, tranName).ConfigureAwait(false));
                }

                // Called once after the loop rather than per item; it is skipped when the loop
                // returns early on cancellation or an exception is caught.
                BioWriteDeviceBusiness.ForceSendToService();
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception exc)
            {
                WebErrorLog.Instance.StartLog(exc);
                res.AddReturnedValue(exc);
            }

            return res;
        }

        /// <summary>
        /// Attaches a detail by stamping its MasterGuid with this record's Guid, so Guid must be
        /// set before details are added. A null detail is ignored, and duplicates are not checked.
        /// </summary>
        public Task AddDetailAsync(BiometricDetailBusiness det)
        {
            try
            {
                if (det == null)
                {
                    return Task.CompletedTask;
                }

                if (_detailList == null)
                {
                    _detailList = new List<BiometricDetailBusiness>();
                }

                det.MasterGuid = Guid;

                _detailList.Add(det);
            }
            catch (Exception exc)
            {
                WebErrorLog.Instance.StartLog(exc);
            }

            return Task.CompletedTask;
        }

        public async Task AddDetailListAsync(List<BiometricDetailBusiness> list)
        {
            try
            {
                if (list?.Any() != true)
                {
                    return;
                }

                foreach (var fi in list)
                {
                    // Each item goes through AddDetailAsync, so it gets the same null check and
                    // MasterGuid stamping.
                    await AddDetailAsync(fi).ConfigureAwait(false);
                }
            }
            catch (Exception exc)
            {
                WebErrorLog.Instance.StartLog(exc);
            }
        }

        /// <summary>
        /// Disposes the matching detail before dropping it. SingleOrDefault throws when two details
        /// share detGuid; that exception is logged and nothing is removed.
        /// </summary>
        public Task RemoveDetailAsync(Guid detGuid)
        {
            try
            {
                var f = _detailList?.SingleOrDefault(q => q.Guid == detGuid);
                if (f == null)
                {
                    return Task.CompletedTask;
                }

                f.Dispose(true);
                _detailList.Remove(f);
            }
            catch (Exception exc)
            {
                WebErrorLog.Instance.StartLog(exc);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Drops all details without disposing them, unlike RemoveDetailAsync.
        /// </summary>
        public void ClearDetailList()
        {
            _detailList?.Clear();
        }

        /// <summary>
        /// Applies detail data read from devices. For each item, the relation found by device and
        /// hardware code leads to the stored record, whose details are replaced by the mapped ones
        /// before it is saved. Items with no relation, an empty relation guid or no record are
        /// skipped without an error.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, List<WebBiometricReadMaster> list, CancellationToken token = default)
        {
            using (new JaegerMonitor())
            {
                var res = new ReturnedSaveFuncInfo();

                try
                {
                    // Unlike the other SaveRangeAsync, this one reports empty input as an error.
                    if (list?.Any() != true)
                    {
                        res.AddError("BioMetric Data sync received but data is null!");
                        return res;
                    }

                    foreach (var item in list)
                    {
                        if (item == null)
                        {
                            continue;
                        }

                        var relation = await BioDeviceRelationBusiness.GetAsync(contextGuid, item.DeviceGuid, item.HardwareCode, token).ConfigureAwait(false);
                        if ((relation?.BioGuid ?? Guid.Empty) == Guid.Empty)
                        {
                            continue;
                        }

                        var bioData = await BiometricBusiness.GetAsync(contextGuid, relation.BioGuid, token).ConfigureAwait(false);
                        if (bioData == null)
                        {
                            continue;
                        }

                        // Clearing first makes the mapped list a full replacement rather than a
                        // merge.
                        bioData.ClearDetailList();
                        var detailList = await BiometricDetailMapper.Instance.MapListAsync(contextGuid, item.Details, new List<BiometricDetailBusiness>(), "", token).ConfigureAwait(false);
                        foreach (var d in detailList)
                        {
                            d.MasterGuid = bioData.Guid;
                        }

                        await bioData.AddDetailListAsync(detailList).ConfigureAwait(false);
                        // This method holds neither the semaphore nor a transaction, so the record
                        // save waits on _databaseSemaphore itself and each item's save is settled
                        // separately.
                        res.AddReturnedValue(await bioData.SaveAsync(token).ConfigureAwait(false));
                    }
                }
                catch (Exception exc)
                {
                    WebErrorLog.Instance.StartLog(exc);
                    res.AddReturnedValue(exc);
                }

                return res;
            }
        }

        /// <summary>
        /// Moves a person's relation on one device to newHardwareCode, or removes it when
        /// newHardwareCode is zero or negative. Example: a person on code 5 moved to code 7 first
        /// loses any relation already on 7. A RemoveContext message is then saved for 5, and the
        /// relation is updated to 7 and saved with WriteContext.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ChangeHardwareAsync(string contextGuid, Guid deviceGuid, Guid? personGuid, int newHardwareCode, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            using (new JaegerMonitor())
            {
                var res = new ReturnedSaveFuncInfo();
                var transactionHasBeenCreated = false;
                try
                {
                    // This path always waits on the semaphore, because it takes no
                    // awaitOnSemaphore parameter.
                    using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true, $"{typeof(BiometricBusiness).Name}/ChangeHardwareAsync", tokens: new CancellationToken[] { token }).ConfigureAwait(false))
                    {
                        if (dis.Token.IsCancellationRequested)
                        {
                            return res.AddErrorTokenIsCancelled();
                        }

                        if (autoTran)
                        {
                            res.AddReturnedValue(await ClsCache.GetCache(contextGuid).AttDatabaseManager.BeginTransactionAsync(tranName: tranName).ConfigureAwait(false), ReturnedState.None);
                        }

                        transactionHasBeenCreated = true;
                        var device = await DeviceInfoBusiness.GetAsync(contextGuid, deviceGuid, token, tranName).ConfigureAwait(false);
                        // A positive target code is freed first by removing whatever relation
                        // already holds it on this device; no check is made on whose relation that
                        // is.
                        if (newHardwareCode > 0)
                        {
                            var existRelationNewHardwareCode = await BioDeviceRelationBusiness.GetAsync(contextGuid, deviceGuid, newHardwareCode, token, tranName).ConfigureAwait(false);
                            if (existRelationNewHardwareCode != null)
                            {
                                res.AddReturnedValue(await existRelationNewHardwareCode.RemoveAsync(awaitOnSemaphore: true, token: token, tranName: tranName).ConfigureAwait(false));
                                if (res.HasError)
                                {
                                    return res;
                                }
                            }
                        }

                        BioDeviceRelationBusiness existRelation = null;
                        // Without a personGuid no existing relation is looked up. A positive code
                        // then leads to a new record and relation, while a non-positive code ends
                        // with nothing done.
                        if ((personGuid ?? Guid.Empty) != Guid.Empty)
                        {
                            existRelation = await BioDeviceRelationBusiness.GetByPersonAsync(contextGuid, deviceGuid, personGuid.Value, token, tranName).ConfigureAwait(false);
                        }

                        // Removal path: a RemoveContext message for the old code is saved, then
                        // the relation is deleted; a failed message save returns before the
                        // delete.
                        if (newHardwareCode <= 0)
                        {
                            if (existRelation != null)
                            {
                                // The message is dated ten seconds in the past, while the later
                                // WriteContext save is dated ten seconds ahead, so a removal is
                                // dated before a write issued in the same call.
                                var writeDevice = await BioWriteDeviceBusiness.GenerateNewAsync(contextGuid, DateTime.Now.AddSeconds(-10), EnDeviceMessageType.RemoveContext, existRelation).ConfigureAwait(false);
                                writeDevice.BioGuid = existRelation.BioGuid;
                                writeDevice.HarwareName = "";
                                writeDevice.HardwareCode = existRelation.HardwareCode;
                                res.AddReturnedValue(await writeDevice.SaveAsync(token, true, tranName).ConfigureAwait(false));
                                if (res.HasError)
                                {
                                    return res;
                                }

                                res.AddReturnedValue(await existRelation.RemoveAsync(awaitOnSemaphore: true, token: token, tranName: tranName).ConfigureAwait(false));
                            }

                            return res;
                        }

                        if (existRelation != null)
                        {
                            // When the code is unchanged, no removal message is saved, but the
                            // relation is still saved again below.
                            if (existRelation.HardwareCode != newHardwareCode)
                            {
                                var writeDevice = await BioWriteDeviceBusiness.GenerateNewAsync(contextGuid, DateTime.Now.AddSeconds(-10), EnDeviceMessageType.RemoveContext, existRelation).ConfigureAwait(false);
                                writeDevice.BioGuid = existRelation.BioGuid;
                                writeDevice.HarwareName = "";
                                writeDevice.HardwareCode = existRelation.HardwareCode;
                                res.AddReturnedValue(await writeDevice.SaveAsync(token, true, tranName).ConfigureAwait(false));
                            }
                        }
                        else
                        {
                            existRelation = await BioDeviceRelationBusiness.GetAsync(contextGuid, deviceGuid, newHardwareCode, token, tranName).ConfigureAwait(false);
                            if (existRelation != null)
                            {
                                res.AddReturnedValue(await existRelation.RemoveAsync(awaitOnSemaphore: true, token: token, tranName: tranName).ConfigureAwait(false));
                                res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError, false).ConfigureAwait(false));
                            }

                            if (res.HasError)
                            {
                                return res;
                            }

                            // The new record's device group comes from the device model, so a null
                            // device throws here and the exception is logged into res.
                            var bio = new BiometricBusiness(contextGuid)
                            {
                                Guid = Guid.NewGuid(),
                                PersonGuid = personGuid,
                                DeviceGroup = PacketParser.Utilities.GetDeviceGroup(device.Model)
                            };

                            // Saved inside this transaction without waiting again on the semaphore
                            // this method holds; the relation built below points at this record's
                            // guid.
                            res.AddReturnedValue(await bio.SaveAsync(token, false, tranName).ConfigureAwait(false));
                            if (res.HasError)
                            {
                                return res;
                            }

                            existRelation = new BioDeviceRelationBusiness(contextGuid)
                            {
                                BioGuid = bio.Guid,
                                ContextGuid = contextGuid,
                                DeviceGuid = deviceGuid,
                                HardwareCode = newHardwareCode,
                                Modified = DateTime.Now,
                                Status = true,
                                Privilage = EnAttendancePrivilage.None
                            };
                        }

                        // Applies the new code both to an updated relation and to a newly built
                        // one.
                        existRelation.HardwareCode = newHardwareCode;

                        // The relation is saved with a WriteContext message type dated ten seconds
                        // ahead, an empty hardware name and no user.
                        res.AddReturnedValue(await existRelation.SaveAsync(token, DateTime.Now.AddSeconds(10), EnDeviceMessageType.WriteContext, "", null, true, tranName).ConfigureAwait(false));
                    }
                }
                catch (Exception exc)
                {
                    WebErrorLog.Instance.StartLog(exc);
                    res.AddReturnedValue(exc);
                }
                finally
                {
                    if (autoTran && transactionHasBeenCreated)
                    {
                        res.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, res.HasError).ConfigureAwait(false));
                    }
                }

                return res;
            }
        }
    }
}
