/*
 * Builds a snapshot of a license record, its file record and the current cashier for one context,
 * then saves an offline-state change for it. GetFactoryAsync must create the object, because the
 * constructor is private. SaveAsync holds a static one-slot semaphore while it writes. When no
 * transaction name is given, it opens a transaction on both the department and accounting
 * databases, saves the license and any file records, then writes a cashier log entry. Errors and
 * cancellations are collected in the returned ReturnedSaveFuncInfo instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Business.Customers;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Business.Department
{
    public class LkInfoOfflineBusiness : IHasContext
    {
        public string ContextGuid { get; private set; }

        public LkInfoBusiness LkInfo { get; private set; }
        public List<FileInfoBusiness> FileInfo { get; set; }
        public bool IsOffline { get; set; }
        public Guid CashierGuid { get; private set; }
        public string Description { get; set; }

        /// <summary>
        /// Private, so every instance comes from GetFactoryAsync with LkInfo, FileInfo and
        /// CashierGuid filled in.
        /// </summary>
        private LkInfoOfflineBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// یک نمونه جدید از ان بر می گرداند
        /// </summary>
        /// <param name="contextGuid"></param>
        /// <param name="lk"></param>
        /// <returns></returns>
        public static async Task<LkInfoOfflineBusiness> GetFactoryAsync(string contextGuid, LkInfoBusiness lk)
        {
            try
            {
                LkInfoOfflineBusiness self = new LkInfoOfflineBusiness(contextGuid);
                self.LkInfo = lk;
                // The `is { } file` pattern wraps a non-null result in a one-item list. A null
                // result leaves FileInfo null, so SaveAsync later skips saving files.
                self.FileInfo = await FileInfoBusiness.GetAsync(contextGuid, lk.Guid).ConfigureAwait(false) is { } file ? new List<FileInfoBusiness> { file } : null;
                // The cashier is captured when the object is built, not when SaveAsync runs, and
                // is used for both the license save and the log entry.
                self.CashierGuid = CashierBusiness.GetCurrentCashierGuid(contextGuid);
                return self;
            }
            catch (Exception ex)
            {
                // Failures are logged and then rethrown, so the caller gets no partial instance.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        /// <summary>
        /// Static, with one slot, so it is shared by every instance in the process rather than per
        /// object or per context.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// ذخیره عملیات مربوطه
        /// </summary>
        /// <param name="system"></param>
        /// <param name="version"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(PacketParser.Entities.EnSystem system, string version, CancellationToken token, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            // An empty or null tranName means this method owns the transaction: it generates a
            // GUID name, begins it, and settles it in the finally block. A caller-supplied name
            // means the caller settles it.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = System.Guid.NewGuid().ToString();

            var transactionHasBeenCreated = false;

            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true, "LkInfoOfflineBusiness/SaveAsync", 60000, token).ConfigureAwait(false))
                {
                    // Returning here happens before any transaction is begun, so the finally block
                    // has nothing to settle.
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    if (autoTran)
                    {
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).DptDatabaseManager.BeginTransactionAsync(tranName).ConfigureAwait(false));
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName).ConfigureAwait(false));

                        // Set only after both begin calls return. If the first begin throws, the
                        // flag stays false and the finally block makes no TransactionDestiny call.
                        transactionHasBeenCreated = true;
                    }

                    // Copies the requested offline state onto the license entity and marks it
                    // modified before it is saved.
                    LkInfo.IsOffline = IsOffline;
                    LkInfo.Modified = DateTime.Now;
                    LkInfo.ServerStatus = PacketParser.Entities.ServerStatusForClient.ModifiedDate;

                    ret.AddReturnedValue(await LkInfo.SaveAsync(PacketParser.Utilities.GetTranslate("قفل آفلاین شد"), system,
                        CashierGuid, true, PacketParser.Entities.Priority.PrimaryDatabase, true, false, tranName: tranName,
                        token: dis.Token).ConfigureAwait(false));
                    // The early return still runs the finally block, which passes ret.HasError
                    // (now true) to TransactionDestiny.
                    if (ret.HasError)
                        return ret;

                    if (FileInfo != null)
                    {
                        ret.AddReturnedValue(await FileInfoBusiness.SaveRangeAsync(system, dis.Token, 0,
                            FileInfo).ConfigureAwait(false));
                        if (ret.HasError)
                            return ret;
                    }

                    // The cashier lookup may yield null. Every use below goes through `?.`, so the
                    // log still saves with an empty name.
                    var cashier = await CashierBusiness.GetAsync(ContextGuid, CashierGuid, dis.Token, tranName)
                        .ConfigureAwait(false);
                    var log = new CashiersLogBusiness(ContextGuid)
                    {
                        Action = PacketParser.Entities.ENAction.Edition,
                        ApplicationVersion = version,
                        CashierGuid = CashierGuid,
                        Guid = System.Guid.NewGuid(),
                        CashierName = cashier?.Name,
                        ChangeStatus = PacketParser.Entities.EntityChangeSt.New,
                        ContextGuid = ContextGuid,
                        DateM = DateTime.Now,
                        Level = PacketParser.Entities.ReturnedState.Information,
                        Modified = DateTime.Now,
                        SanadGuid = LkInfo.Guid,
                        SanadType = PacketParser.Entities.EnLog.Lisence,
                        ServerStatus = PacketParser.Entities.ServerStatusForClient.ModifiedDate,
                        Source = PacketParser.Entities.ENSource.CashierSytem,
                        Status = true, 
                        System = system, 
                        Title = PacketParser.Utilities.GetTranslate("وضعیت افلاین قفل با شماره سریال") + " " + PacketParser.Utilities.GetTranslate($" {LkInfo.LKSerial} ") +
                            $@" { 
                                PacketParser.Utilities.GetTranslate("در تاریخ") 
                            } {
                                PacketParser.Calendar.MiladiToCalture(DateTime.Now)
                            } { 
                                PacketParser.Utilities.GetTranslate(" توسط")
                            } { 
                                PacketParser.Utilities.GetTranslate(" " + cashier?.Name)
                            } {
                                PacketParser.Utilities.GetTranslate(" در حالت ")
                            } {
                                PacketParser.Utilities.GetTranslate(string.Format("{0}", IsOffline))
                            } { 
                                PacketParser.Utilities.GetTranslate(" قرار گرفت")
                            } " +
                            Description
                    };
                    // Saving the log is the last step. Its result is added to ret, so a failure
                    // here also reaches the finally block as HasError.
                    ret.AddReturnedValue(await log.SaveAsync(system, true, token: dis.Token).ConfigureAwait(false));
                }
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is recorded in ret without being sent to WebErrorLog, unlike other
                // exceptions.
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Runs only when this call began the transactions. It passes ret.HasError after
                // every earlier step and exception has been added, so an error anywhere in the try
                // block reaches TransactionDestiny.
                if (autoTran && transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true).ConfigureAwait(false));
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true).ConfigureAwait(false));
                }
            }

            return ret;
        }
    }
}
