/*
 * Reads Tafsil rows from the accounting context: one lookup by Guid, one by account type and code,
 * and a total of Account over bank-type rows. Each method gets a context from
 * _databaseContextManager for the optional transaction name and runs its query inside a
 * JaegerMonitor block. Any exception is logged through WebErrorLog and turned into null or zero
 * instead of being thrown. The context is disposed only when no transaction name was given. The
 * two lookups build the same TafsilBusinessWithEmptyConstructor shape and differ only in their
 * filter.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Persistence.Repositories.Accounting.TafsilPersistanceRepo;

internal partial class TafsilPersistenceRepository : PersistenceSyncRepository<TafsilBusiness, JallaLio.Entities.Accounting.Tafsil>, ITafsilRepository, IEditableDelivery
{
    /// <summary>
    /// کوئری تفصیل با گوید مشخص
    /// </summary>
    /// <param name="hesabGuid">
    /// مشخص کردن گوید تفصیلی
    /// </param>
    /// <param name="tranName">
    /// مشخص کردن نام تراکنش برای همسویی با بقیه دستورات
    /// </param>
    public async Task<TafsilBusiness> GetAsync(Guid hesabGuid, string? tranName = null)
    {
        // The cast assumes the manager hands back an Acc_ModelContext; any other context type
        // throws InvalidCastException here, before the try block, so it reaches the caller instead
        // of being logged.
        var db = (Acc_ModelContext)await _databaseContextManager.GetContextAsync(tranName);
        using (var monitor = new JaegerMonitor())
        {
            try
            {
                // The result is marked with ChangeStatus None and tagged with this repository's
                // ContextGuid, so it starts out as an unchanged entity. If several rows share the
                // Guid, FirstOrDefault takes one of them with no ordering applied; if none match,
                // it yields null.
                var result = db.Tafsil.Where(p => p.Guid == hesabGuid)
                    .Select(u => new TafsilBusinessWithEmptyConstructor
                    {
                        ChangeStatus = EntityChangeSt.None,
                        ContextGuid = ContextGuid,
                        Status = u.Status,
                        Guid = u.Guid,
                        DeliveryMessage = u.DeliveryMessage,
                        DeliveryShortMessage = u.DeliveryShortMessage,
                        Account = u.Account,
                        Code = u.Code,
                        DateM = u.DateM,
                        DeliveryDate = u.DeliveryDate,
                        DeliveryId = u.DeliveryId,
                        Description = u.Description,
                        HType = u.HType,
                        HostRefrenced = u.HostRefrenced,
                        Modified = u.Modified,
                        Name = u.Name,
                        SerializedData = u.SerializedData,
                        ServerStatus = u.ServerStatus,
                        System = u.System,
                        TafsilGroupGuid = u.TafsilGroupGuid,
                    })
                    .FirstOrDefault();
                return result;
            }
            catch (Exception exception) //maybe bad data in database
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
                // Null is also what a missing row gives, so a caller cannot tell a failed query
                // from "not found".
                return null;
            }
            finally
            {
                // When a transaction name is passed, this method leaves the context undisposed so
                // later calls under the same name can keep using it; with null or an empty name
                // the context belongs only to this call.
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }
        }
    }

    /// <summary>
    /// موجودی بانک
    /// </summary>
    public async Task<decimal> GetBanksBalanceAsync(string? tranName = null)
    {
        var db = (Acc_ModelContext)await _databaseContextManager.GetContextAsync(tranName);
        using (var monitor = new JaegerMonitor())
        {
            try
            {
                // Adds Account over every row whose HType is Bank, so rows with Account 1500 and
                // -200 give 1300. Rows of other types do not count.
                var result = db.Tafsil
                                .Where(w => w.HType == HesabType.Bank)
                                ?.Sum(s => s.Account) ?? decimal.Zero;
                return result;
            }
            catch (Exception exception) //maybe bad data in database
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
                // A failure returns zero, which looks the same to the caller as a real zero
                // balance.
                return decimal.Zero;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }
        }
    }
    /// <summary>
    /// کوئری تفصیل با نوع و کد حساب
    /// </summary>
    /// <param name="hesabType">
    /// مشخص کردن نوع حساب
    /// </param>
    /// <param name="code">
    /// مشخص کردن کد حساب
    /// </param>
    /// <param name="tranName">
    /// مشخص کردن نام تراکنش برای همسویی با بقیه دستورات
    /// </param>
    public async Task<TafsilBusiness> GetAsync(HesabType hesabType, long code, string? tranName = null)
    {
        var db = (Acc_ModelContext)await _databaseContextManager.GetContextAsync(tranName);
        using (var monitor = new JaegerMonitor())
        {
            try
            {
                // Both HType and Code must match. If more than one row matches, for example a Code
                // reused under the same type, only one row is returned, with no ordering to decide
                // which.
                var result = db.Tafsil.Where(p => p.HType == hesabType && p.Code == code)
                    .Select(u => new TafsilBusinessWithEmptyConstructor
                    {
                        ChangeStatus = EntityChangeSt.None,
                        ContextGuid = ContextGuid,
                        Status = u.Status,
                        Guid = u.Guid,
                        DeliveryMessage = u.DeliveryMessage,
                        DeliveryShortMessage = u.DeliveryShortMessage,
                        Account = u.Account,
                        Code = u.Code,
                        DateM = u.DateM,
                        DeliveryDate = u.DeliveryDate,
                        DeliveryId = u.DeliveryId,
                        Description = u.Description,
                        HType = u.HType,
                        HostRefrenced = u.HostRefrenced,
                        Modified = u.Modified,
                        Name = u.Name,
                        SerializedData = u.SerializedData,
                        ServerStatus = u.ServerStatus,
                        System = u.System,
                        TafsilGroupGuid = u.TafsilGroupGuid,
                    })
                    .FirstOrDefault();
                return result;
            }
            catch (Exception exception) //maybe bad data in database
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
                // As in the Guid lookup, a logged failure and a missing row both come back as
                // null.
                return null;
            }
            finally
            {
                // Same rule as the other methods: disposal happens here only when tranName is null
                // or empty.
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }
        }

    }

  
}
