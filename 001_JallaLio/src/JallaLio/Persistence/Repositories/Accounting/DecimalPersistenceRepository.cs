/*
 * Looks up single Decimalentity rows in Acc_ModelContext, either by name and country or by symbol,
 * and maps them to DecimalBusiness objects through a private mapper. The mapper also converts in
 * the other direction. A lookup with an empty transaction name owns its context and disposes it in
 * finally; with a name, the context stays open for the shared transaction. Errors whose message
 * reads as a user cancel or a closed connection become OperationCanceledException; other errors
 * are logged and rethrown. Dispose runs once and drops the mapper, after which both mapping
 * properties return null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Mapping;
using JallaLio.Model;
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
namespace JallaLio.Persistence.Repositories.Accounting
{
    /// <summary>
    /// Read-only lookups plus mapping; other persistence behaviour comes from the
    /// PersistenceRepository base.
    /// </summary>
    internal class DecimalPersistenceRepository : PersistenceRepository<DecimalBusiness, DecimalEntity>, IDecimalRepository
    {
        public bool IsDisposed { get; private set; }
        public override bool HasStatus => true;
        public override bool HasModified => true;
        public override IItemAsyncMapper<DecimalEntity, DecimalBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<DecimalBusiness, DecimalEntity> MapToDatabase => Mapper;
        /// <summary>
        /// One object implements both mapper interfaces, so both mapping properties share it.
        /// </summary>
        private mapper Mapper { get; set; } = new();
        internal DecimalPersistenceRepository(ContextHolder db) : base(db)
        {

        }
        /// <summary>
        /// The IsDisposed flag makes repeat calls do nothing. Exceptions are logged rather than
        /// thrown out of Dispose.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// No match gives null, because the mapper returns null for a null source.
        /// </summary>
        public async Task<DecimalBusiness> GetAsync
            (string name, string country, CancellationToken token, string tranName)
        {
            // The context is fetched before the try, so a failure while fetching it is neither
            // logged nor disposed here.
            var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using var monitor = new JaegerMonitor();
            try
            {
                // With no ordering, if several rows share a name and country, this code does not
                // decide which one is returned.
                var Result = await dbContext.Decimalentity
                    .FirstOrDefaultAsync(x => x.Name == name && x.Country == country, token).ConfigureAwait(false);
                return await MapFromDatabase.MapAsync(ContextGuid, Result, null, tranName, token).ConfigureAwait(false);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed.")) throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally { if (string.IsNullOrEmpty(tranName)) await dbContext.DisposeAsync().ConfigureAwait(false); }
        }
        /// <summary>
        /// Rows with a null or empty Symbol are excluded, so an empty or null slug never matches
        /// anything and the result is null.
        /// </summary>
        public async Task<DecimalBusiness> GetAsync(string slug, CancellationToken token, string tranName)
        {
            var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using var monitor = new JaegerMonitor();
            try
            {
                var Result = await dbContext.Decimalentity
                    .FirstOrDefaultAsync(x => !string.IsNullOrEmpty(x.Symbol) && x.Symbol == slug, token).ConfigureAwait(false);
                return await MapFromDatabase.MapAsync(ContextGuid, Result, null, tranName, token).ConfigureAwait(false);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed.")) throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally { if (string.IsNullOrEmpty(tranName)) await dbContext.DisposeAsync().ConfigureAwait(false); }
        }
        private class mapper : IItemAsyncMapper<DecimalBusiness, DecimalEntity>, IItemAsyncMapper<DecimalEntity, DecimalBusiness>
        {
            /// <summary>
            /// Copies every field from the business object onto a supplied entity, or onto a new
            /// one, and returns it as a completed task.
            /// </summary>
            public Task<DecimalEntity> MapAsync(string contextGuid, DecimalBusiness source, DecimalEntity destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination is null) destination = new DecimalEntity();
                    destination.Guid = source.Guid;
                    destination.Name = source.Name;
                    destination.Country = source.Country;
                    destination.Description = source.Description;
                    // A null Abstract is stored as an empty string, so an object read back after a
                    // save shows "" where it had null.
                    destination.Abstract = source.Abstract ?? "";
                    destination.LastUpdate = source.LastUpdate;
                    destination.LastPrice = source.LastPrice;
                    destination.IconIndex = source.IconIndex;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.Symbol = source.Symbol;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed.")) throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
            /// <summary>
            /// Unlike the CheckedSave mapper, a supplied destination does not have its ContextGuid
            /// reassigned; only a newly created object gets contextGuid, through its constructor.
            /// </summary>
            public Task<DecimalBusiness> MapAsync(string contextGuid, DecimalEntity source, DecimalBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination is null) destination = new DecimalBusiness(contextGuid);
                    destination.Guid = source.Guid;
                    destination.Name = source.Name;
                    destination.Country = source.Country;
                    destination.Description = source.Description;
                    // Copied as is, so whatever is stored, including an empty string, comes back
                    // unchanged.
                    destination.Abstract = source.Abstract;
                    destination.LastUpdate = source.LastUpdate;
                    destination.LastPrice = source.LastPrice;
                    destination.IconIndex = source.IconIndex;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.Symbol = source.Symbol;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed.")) throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
            public Task<List<DecimalEntity>> MapListAsync(string contextGuid, IEnumerable<DecimalBusiness> source, List<DecimalEntity> destination = null, string tranName = "", CancellationToken token = default)
            {
                // The cast selects the business-to-entity implementation for the shared list
                // extension.
                return source.MapListAsync(contextGuid, (IItemAsyncMapper<DecimalBusiness, DecimalEntity>)this, destination, tranName, 20);
            }
            public Task<List<DecimalBusiness>> MapListAsync(string contextGuid, IEnumerable<DecimalEntity> source, List<DecimalBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                // The cast selects the entity-to-business implementation, so each element goes
                // through the MapAsync above it.
                return source.MapListAsync(contextGuid, (IItemAsyncMapper<DecimalEntity, DecimalBusiness>)this, destination, tranName, 20);
            }
        }
    }
}
