/*
 * Loads one Tafsil row, found either by its code or by its name, and builds the business object
 * inside the database query instead of loading the entity first. Both overloads follow the same
 * order. They get a context for the named transaction, run the projection with
 * FirstOrDefaultAsync, log and rethrow any error, and dispose the context only when no transaction
 * name was passed. A caller's transaction context therefore stays open for that caller's later
 * work. The Account value is summed from the row's related account entries within the same query.
 */
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using PacketParser.Entities;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting.TafsilPersistanceRepo
{
    internal abstract partial class TafsilPersistenceRepositoryBase : PersistenceSyncRepository<EntityCache.Business.Accounting.TafsilBusiness,
        JallaLio.Entities.Accounting.Tafsil>, EntityCache.Core.Repository.Accounting.ITafsilRepository



    {

        /// <summary>
        /// Looks up by exact code and returns null when no row has that code. Without an ordering,
        /// which row comes back is not fixed if several rows share the code.
        /// </summary>
        public async Task<EntityCache.Business.Accounting.TafsilBusiness> GetAsync(long tafsilCode, string tranName = "", CancellationToken token = default)
        {
            // The transaction name picks the context, so a caller inside a transaction reads
            // through that transaction's context.
            var dbContext = (Acc_ModelContext)(await this.dbContext.GetContextAsync(tranName));
            // The monitor is disposed when this block exits, whether the method returns or throws.
            using (var jaeger = new JaegerMonitor("GetAsync"))
            {

                EntityCache.Business.Accounting.TafsilBusiness def = null;

                try
                {
                    // The projection sets ChangeStatus to NoChanging and ContextGuid to this
                    // repository's value, so the result is marked as freshly loaded and not yet
                    // edited. Account is the sum of the Account field across p.Accounts.
                    var tafsilBus = await dbContext.Tafsil
                         .Where(p => p.Code == tafsilCode).Select(p => new
   TafsilPersistenceRepositoryBase.TafsilBusinessWithEmptyConstructor()
                         {
                             ContextGuid = this.ContextGuid,
                             ChangeStatus = PacketParser.Entities.EntityChangeSt.NoChanging,
                             Status = p.Status,
                             Guid = p.Guid,
                             DeliveryMessage = p.DeliveryMessage,
                             DeliveryShortMessage = p.DeliveryShortMessage,
                             Code = p.Code,
                             DateM = p.DateM,
                             DeliveryDate = p.DeliveryDate,
                             DeliveryId = p.DeliveryId,
                             Description = p.Description,
                             HType = p.HType,
                             HostRefrenced = p.HostRefrenced,
                             Modified = p.Modified,
                             Name = p.Name,
                             SerializedData = p.SerializedData,
                             ServerStatus = p.ServerStatus,
                             System = p.System,
                             TafsilGroupGuid = p.TafsilGroupGuid,
                             Account = p.Accounts.Sum(q => q.Account),
                             IsSpecial = p.IsSpecial,
                             Version = p.Version
                         }).FirstOrDefaultAsync(token);
                    def = tafsilBus;
                }
                catch (Exception cus_c)
                {
                    // The error is logged with an empty message, and the bare throw then passes
                    // the original exception and stack trace on to the caller.
                    Serilog.Log.Error(cus_c, "");
                    throw;
                }
                finally
                {
                    // A null or empty transaction name means this method opened its own context,
                    // so it disposes it here. A named transaction's context is left for its owner
                    // to close.
                    if (string.IsNullOrEmpty(tranName)) await dbContext.DisposeAsync("GetAsync");
                }
                // Holds the projected object, or null when no row matched.
                return def;

            }
        }

        /// <summary>
        /// Looks up by name and otherwise works like the code overload, with the same projection,
        /// logging and disposal rules.
        /// </summary>
        public async Task<EntityCache.Business.Accounting.TafsilBusiness> GetAsync(string name, string tranName = "", CancellationToken token = default)
        {
            var dbContext = (Acc_ModelContext)(await this.dbContext.GetContextAsync(tranName));
            using (var jaeger = new JaegerMonitor("GetAsync"))
            {

                EntityCache.Business.Accounting.TafsilBusiness def = null;

                try
                {
                    // Both sides are lowercased and trimmed before the comparison. For example, a
                    // stored name of " Cash " matches the argument "cash".
                    var tafsilBus = await dbContext.Tafsil
                         .Where(p => p.Name.ToLower().Trim() == name.ToLower().Trim()).Select(p => new
   TafsilPersistenceRepositoryBase.TafsilBusinessWithEmptyConstructor()
                         {
                             ContextGuid = this.ContextGuid,
                             ChangeStatus = PacketParser.Entities.EntityChangeSt.NoChanging,
                             Status = p.Status,
                             Guid = p.Guid,
                             DeliveryMessage = p.DeliveryMessage,
                             DeliveryShortMessage = p.DeliveryShortMessage,
                             Code = p.Code,
                             DateM = p.DateM,
                             DeliveryDate = p.DeliveryDate,
                             DeliveryId = p.DeliveryId,
                             Description = p.Description,
                             HType = p.HType,
                             HostRefrenced = p.HostRefrenced,
                             Modified = p.Modified,
                             Name = p.Name,
                             SerializedData = p.SerializedData,
                             ServerStatus = p.ServerStatus,
                             System = p.System,
                             TafsilGroupGuid = p.TafsilGroupGuid,
                             Account = p.Accounts.Sum(q => q.Account),
                             IsSpecial = p.IsSpecial,
                             Version = p.Version
                         }).FirstOrDefaultAsync(token);
                    def = tafsilBus;
                }
                catch (Exception cus_c)
                {
                    Serilog.Log.Error(cus_c, "");
                    throw;
                }
                finally
                {
                    // As in the code overload, only a context opened without a transaction name is
                    // disposed.
                    if (string.IsNullOrEmpty(tranName)) await dbContext.DisposeAsync("GetAsync");
                }
                // Returns null when no name matched after trimming and lowercasing.
                return def;

            }
        }
    }
}
