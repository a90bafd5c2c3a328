/*
 * Looks up a single Tafsil row, either by exact name or by hesab type plus the referenced host
 * guid, and projects it into a TafsilBusiness whose Account is the sum of that row's Accounts
 * entries. Both lookups get a context from dbContext keyed by the optional transaction name and
 * run the query inside a JaegerMonitor scope. They dispose the context only when no transaction
 * name was given, so a caller's transaction context stays usable for later calls. SingleOrDefault
 * returns null when nothing matches and throws when more than one row matches.
 */
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Config;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Core.Repository.HesabGetter;
using EntityCache.EntityManager.Accounting;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Entities.DeliveryEntities;
using PacketParser.Entities.HesabGetter;
using PacketParser.Entities.HesabGetter.DataContract;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.States;
using Serilog;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Coding;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting.TafsilPersistanceRepo
{
    internal abstract partial class TafsilPersistenceRepositoryBase : PersistenceSyncRepository<TafsilBusiness, Tafsil>,
        ITafsilRepository
    {
        public async Task<TafsilBusiness> GetAsync(string name, string tranName = null)
        {
            // The returned context is cast to Acc_ModelContext, so any other context type fails
            // here with an InvalidCastException before the query runs.
            var model = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            using (var jaegerMonitor = new PacketParser.Entities.JaegerMonitor("GetAsync", 60000))
            {
                TafsilBusiness tafsil = null;
                try
                {
                    // The projection is translated into one query, so Account is computed by the
                    // database as the sum over the related Accounts rows rather than by loading
                    // them.
                    tafsil = model.Tafsil.Where(p => p.Name == name).Select(u => new TafsilBusinessWithEmptyConstructor()
                    {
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
                        IsSpecial = u.IsSpecial,
                        Account = u.Accounts.Sum(q => q.Account),
                        Version = u.Version

                    }).SingleOrDefault();
                }
                catch (Exception e)
                {
                    // The exception is logged and rethrown with "throw;" so the original stack
                    // trace is kept; the finally block still disposes an owned context afterwards.
                    Log.Error(e, "");
                    throw;
                }
                finally
                {
                    // A context fetched for a named transaction belongs to that transaction, and
                    // disposing it here would break the caller's later work in the same
                    // transaction.
                    if (string.IsNullOrEmpty(tranName))
                        await model.DisposeAsync("GetAsync").ConfigureAwait(false);
                }
                return tafsil;

            }
        }
        /// <summary>
        /// HostRefrenced is a string column, so it is matched against hesabGuid.ToString(), the
        /// lowercase hyphenated 36-character form; a stored value in any other format will not
        /// match.
        /// </summary>
        public async Task<TafsilBusiness> GetAsync(System.Guid hesabGuid, HesabType hesabtype, string tranName = null, CancellationToken token = default)
        {
            var model = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
            using (var jaegerMonitor = new PacketParser.Entities.JaegerMonitor("GetAsync", 60000))
            {
                TafsilBusinessWithEmptyConstructor selected = null;
                try
                {
                    // The token is passed to SingleOrDefaultAsync, so cancelling it aborts the
                    // query and surfaces as an exception.
                    selected = await model.Tafsil.Where(p => p.HType == hesabtype && p.HostRefrenced == hesabGuid.ToString()).Select(u => new TafsilBusinessWithEmptyConstructor()
                    {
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
                        IsSpecial = u.IsSpecial,
                        Account = u.Accounts.Sum(q => q.Account),
                        Version = u.Version

                    }).SingleOrDefaultAsync(token).ConfigureAwait(false);
                }
                finally
                {
                    // This overload has no catch, so failures propagate without being logged here,
                    // but an owned context is still disposed.
                    if (string.IsNullOrEmpty(tranName))
                        await model.DisposeAsync("GetAsync").ConfigureAwait(false);
                }

                return selected;
            }
        }
    }
}
