/*
 * Looks up one Tafsil row from the accounting context and returns it as a TafsilBusiness, either
 * by its code or by its Guid and HType. Both lookups share one pattern: get a context for the
 * optional transaction name, project the first matching row into a business object stamped with
 * this repository's ContextGuid and an unchanged status, log any exception and return null
 * instead, and dispose the context only when no transaction name was given.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Core.Repository.Accounting;
using JallaLio.Persistence.ModelChanging;
using EntityCache.Business.Accounting;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using JallaLio.Services.ModelChanging;
using Accounting;
using PacketParser.Entities;
using EntityCache.Core.Repository;

namespace JallaLio.Persistence.Repositories.Accounting.TafsilPersistanceRepo
{
    class TafsilPersistenceRepository : PersistenceSyncRepository<TafsilBusiness, Tafsil>, ITafsilRepository
    {
        #region "Getter"
        /// <summary>
        /// Both Select projections build their results through this subclass's parameterless
        /// constructor with an object initializer, so callers receive instances of this nested type
        /// typed as TafsilBusiness.
        /// </summary>
        private class TafsilBusinessWithEmptyConstructor : TafsilBusiness
        {
            public TafsilBusinessWithEmptyConstructor() : base() { }
        }
        /// <summary>
        /// Returns null when no row has the code or when the query throws; with several matching
        /// rows and no ordering, which one comes back is not fixed.
        /// </summary>
        public async Task<TafsilBusiness> GetAsync(long tafsilCode, string tranName = null)
        {
            // A named transaction reuses the context that goes with that name, so the caller keeps
            // ownership of it; without a name the context belongs to this call alone.
            var _ModelContext = (Acc_ModelContext)await eot.GetContextAsync(tranName);
            using (var _jm = new JaegerMonitor())
            {
                var CurrTafsil = default(TafsilBusiness);
                try
                {

                    // Copying the columns in the projection means no Tafsil entity is built by the
                    // query, and ChangeStatus None marks the result as matching what is stored.
                    CurrTafsil = await _ModelContext.Tafsil
                    .Where(p => p.Code == tafsilCode)
                    .Select(u => new TafsilBusinessWithEmptyConstructor
                    {
                        ContextGuid = ContextGuid,
                        ChangeStatus = EntityChangeSt.None,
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
                    }).FirstOrDefaultAsync();
                }
                catch (Exception ex)
                {
                    // The exception is swallowed after logging, so CurrTafsil stays null and the
                    // caller cannot tell a failure from a missing row.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                // Disposal still runs after a logged exception, because the catch does not
                // rethrow; a context tied to a transaction name is left open for the later calls
                // in that transaction.
                if (string.IsNullOrEmpty(tranName))
                    await _ModelContext.DisposeAsync();

                return CurrTafsil;
            }
        }

        /// <summary>
        /// Both the Guid and the HType must match, so a Guid stored under a different HType yields
        /// null.
        /// </summary>
        public async Task<TafsilBusiness> GetAsync(Guid hesabGuid, HesabType hesabtype, string tranName = null)
        {
            var _ModelContext = (Acc_ModelContext)await eot.GetContextAsync(tranName);
            using (var _jm = new JaegerMonitor())
            {
                var CurrTafsil = default(TafsilBusiness);
                try
                {

                    CurrTafsil = await _ModelContext.Tafsil
                    .Where(p => p.Guid == hesabGuid && p.HType == hesabtype)
                    .Select(u => new TafsilBusinessWithEmptyConstructor
                    {
                        ContextGuid = ContextGuid,
                        ChangeStatus = EntityChangeSt.None,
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
                    }).FirstOrDefaultAsync();
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                // Same ownership rule as the code lookup: only a context obtained without a
                // transaction name is disposed here.
                if (string.IsNullOrEmpty(tranName))
                    await _ModelContext.DisposeAsync();

                return CurrTafsil;
            }
        }
        #endregion
    }
}
