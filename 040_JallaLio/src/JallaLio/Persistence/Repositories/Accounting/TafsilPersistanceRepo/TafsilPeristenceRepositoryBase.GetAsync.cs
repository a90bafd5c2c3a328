/*
 * Loads one Tafsil row from the accounting database, found by Guid or by code and account type,
 * and copies it into a TafsilBusinessWithEmptyConstructor. Both methods get a context from
 * dbContext.GetContextAsync(tranName), cast it to Acc_ModelContext, and run inside a JaegerMonitor
 * scope. Any exception is logged and rethrown. The context is disposed only when tranName is null
 * or empty, so a context tied to a named transaction stays open for the caller.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using Serilog;
using Serilog.Core;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Coding;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Common;
using JallaLio.Model;
using JallaLio.Persistence.Repositories.Accounting.AccountClassPersistanceRepo;

using EntityCache.Business.Accounting;
using EntityCache.Business.EntityCacheTools;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.ServicesDto.Accounting;

using PacketParser.Entities;
using EntityCache.Business.Core;
using System.Threading;
using EntityCache.Core.Repository;
using EntityCache.Business.Common;

using ErpSharedServiceHost.Persistence.Repositories.Accounting.TafsilPersistanceRepo;
using PacketParser.Command;
using SignalRCoreConnectionCore.SignalRClient;
using EntityCache.Models;
using ClientHubStandard;
using ClientHubStandard.Core;
using ClientHubStandard.Entity;
using ClientHubStandard.SpecialHandler.GetList;


namespace JallaLio.Persistence.Repositories.Accounting.TafsilPersistanceRepo
{
    internal abstract partial class TafsilPersistenceRepositoryBase : PersistenceSyncRepository<TafsilBusiness, Tafsil>, ITafsilRepository
    {
        /// <summary>
        /// Returns null when no row has this Guid, because FirstOrDefaultAsync then yields the
        /// default value. The token is passed to the query, so cancelling it stops the database
        /// read.
        /// </summary>
        public async Task<TafsilBusiness> GetAsync(Guid hesabGuid, string tranName, CancellationToken token)
        {
            var model = await dbContext.GetContextAsync(tranName);
            // The cast throws InvalidCastException if the returned context is not an
            // Acc_ModelContext.
            Acc_ModelContext modelContext = (Acc_ModelContext)model;
            // The inner finally runs before this monitor object is disposed, so the monitored span
            // also covers the context disposal.
            using (new JaegerMonitor("GetAsync"))
            {
                try
                {
                    try
                    {
                        // The projection is translated into the query, so only these columns and
                        // the summed Account reach the client. ChangeStatus is always Initialize,
                        // and ContextGuid comes from this repository rather than from the row. For
                        // example, related accounts of 100 and -40 give Account = 60.
                        TafsilBusinessWithEmptyConstructor row = await modelContext.Tafsil.Where(p => p.Guid == hesabGuid).Select(u => new TafsilBusinessWithEmptyConstructor()
                        {
                            ChangeStatus = EntityChangeSt.Initialize,
                            ContextGuid = ContextGuid,
                            Status = u.Status,
                            Guid = u.Guid,
                            DeliveryMessage= u.DeliveryMessage,
                            DeliveryShortMessage=u.DeliveryShortMessage,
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
                            IsSpecial=u.IsSpecial,
                            Version = u.Version
                            
                        }).FirstOrDefaultAsync(token);
                        return row;
                    }
                    catch (Exception e1)
                    {
                        // The message template is empty, so the log entry carries only the
                        // exception. A bare throw keeps the original stack trace.
                        Log.Error(e1, "");
                        throw;
                    }
                }
                finally
                {
                    // A null or empty tranName means this call created its own context, so it must
                    // release it. A named transaction's context is left open for later calls in
                    // that transaction.
                    if (string.IsNullOrEmpty(tranName))
                        await modelContext.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Matches rows whose Code and HType both equal the arguments. The query has no ordering,
        /// so if several rows match, which one is returned is not fixed. Returns null when none
        /// match.
        /// </summary>
        public async Task<TafsilBusiness> SpecialGetByCodeAndHType(long code, HesabType hesabType, string tranName, CancellationToken token)
        {
            var model = await dbContext.GetContextAsync(tranName);
            Acc_ModelContext modelContext = (Acc_ModelContext)model;
            // The span name includes the runtime type's full name, so each derived repository
            // reports under its own name.
            using (new JaegerMonitor($"{GetType().FullName}.SpecialGetByCodeAndHType"))
            {
                try
                {
                    try
                    {
                        // This projection is the same as in GetAsync, but FirstOrDefault runs the
                        // query synchronously on the calling thread.
                        TafsilBusinessWithEmptyConstructor row = modelContext.Tafsil.Where(p =>  p.Code == code &&  p.HType == hesabType).Select(u => new TafsilBusinessWithEmptyConstructor()
                        {
                            ChangeStatus = EntityChangeSt.Initialize,
                            ContextGuid = ContextGuid,
                            Status = u.Status,
                            Guid = u.Guid,
                            DeliveryMessage= u.DeliveryMessage,
                            DeliveryShortMessage=u.DeliveryShortMessage,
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
                            IsSpecial=u.IsSpecial,
                            Version = u.Version
                            
                        }).FirstOrDefault();
                        return row;
                    }
                    catch (Exception e1)
                    {
                        // Same logging as GetAsync: only the exception is recorded, and it is
                        // rethrown unchanged.
                        Log.Error(e1, "");
                        throw;
                    }
                }
                finally
                {
                    // Same ownership rule: the context is disposed only when it was not obtained
                    // for a named transaction.
                    if (string.IsNullOrEmpty(tranName))
                        await modelContext.DisposeAsync();
                }
            }
        }
    }
}
