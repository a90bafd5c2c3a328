/*
 * Two GetAsync overloads read at most one Tafsil row by Guid (one also filters by HType) and
 * project it straight into a TafsilBusiness in the database query. Both get the database context
 * from dbContext by transaction name. Both dispose that context only when no transaction name was
 * given. The first overload logs and rethrows query errors; the second lets them propagate
 * unlogged.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Core.Repository.Accounting;
using Ninject;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using JallaLio.Entities.Accounting;
using Microsoft.EntityFrameworkCore;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Coding;
using JallaLio.Model;
using JallaLio.Persistence.Repositories.Utilities;
using System.Threading;
using JallaLio.Entities;
using Serilog;
using Serilog.Data;
using EntityCache.Business.Bank;
using PacketParser.Models.CacheModel;
using InstanceProvider;

namespace JallaLio.Persistence.Repositories.Accounting.TafsilPersistanceRepo;

internal abstract partial class TafsilPersistenceRepositoryBase : PersistenceSyncRepository<TafsilBusiness, Tafsil>, ITafsilRepository
{
    /// <summary>
    /// Returns the Tafsil matching both the Guid and the HesabType, or null when
    /// FirstOrDefaultAsync finds no match.
    /// </summary>
    public async Task<TafsilBusiness> GetAsync(
         Guid hesabGuid,
            HesabType hesabtype,
            CancellationToken token, 
            string tranName)
    {
        Acc_ModelContext? baseDB = null;
        // With an empty tranName this context belongs to this call alone and is disposed in the
        // finally block; with a name it is left open.
        baseDB = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000);
        // Declared with using var, so the monitor is disposed when the method exits, after the
        // finally block has run.
        using var jaegarLog = new JaegerMonitor();
        try
        {
            try
            {
                // Both sides are cast to int, so HType and hesabtype are compared by their numeric
                // value. The projection runs inside the query, so only the listed columns and the
                // Accounts sum are read. ChangeStatus is set to None, which marks the fresh read
                // as unchanged. ContextGuid comes from this repository, not from the row. Account
                // is the total of the Account values of the row's Accounts.
                var ent = await baseDB.Tafsil.Where(p => p.Guid == hesabGuid && (int)p.HType == (int)hesabtype)
                        .Select(u => new TafsilBusinessWithEmptyConstructor
                        {
                            ChangeStatus = PacketParser.Entities.EntityChangeSt.None,
                            ContextGuid = ContextGuid,
                            Status = u.Status,
                            Guid = u.Guid,
                            DeliveryMessage = u.DeliveryMessage,
                            DeliveryShortMessage = u.DeliveryShortMessage,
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
                            Account = u.Accounts.Sum(q => q.Account) ,
                            IsSpecial= u.IsSpecial,
                            Version=u.Version

                        }).FirstOrDefaultAsync(token);
                TafsilBusiness GetAt = ent;
                return GetAt;
            }
            catch (Exception ex)
            {
                // Logs with an empty message template; the exception carries the detail.
                Log.Error(ex, "");
                // A bare throw rethrows the original exception with its stack trace, and the
                // finally block still runs.
                throw;
            }
        }
        finally
        {
            // The context is disposed only when this method opened it without a transaction name.
            if (string.IsNullOrEmpty(tranName))
                await baseDB.DisposeAsync();
        }
    }


    /// <summary>
    /// Same projection as the overload above, matched on Guid alone, with no HType filter and no
    /// error logging.
    /// </summary>
    public async Task<TafsilBusiness?> GetAsync(
           Guid hesabGuid,
           CancellationToken token,
           string tranName)
    {
        Acc_ModelContext? baseDB = null;
        baseDB = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000);
        using var jaegarLog = new JaegerMonitor();
        try
        {
            var ent = await baseDB.Tafsil.Where(p => p.Guid == hesabGuid)
                .Select(u => new TafsilBusinessWithEmptyConstructor
                {
                    ChangeStatus = PacketParser.Entities.EntityChangeSt.None,
                    ContextGuid = ContextGuid,
                    Status = u.Status,
                    Guid = u.Guid,
                    DeliveryMessage = u.DeliveryMessage,
                    DeliveryShortMessage = u.DeliveryShortMessage,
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
                    Account = u.Accounts.Sum(q => q.Account),
                    IsSpecial = u.IsSpecial,
                    Version=u.Version

                }).FirstOrDefaultAsync(token);
            return ent;
        }
        finally
        {
            // Same rule as above: a context tied to a named transaction is not disposed here.
            if (string.IsNullOrEmpty(tranName))
                await baseDB.DisposeAsync();
        }
    }

}
