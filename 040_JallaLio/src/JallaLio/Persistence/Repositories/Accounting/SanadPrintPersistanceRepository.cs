/*
 * Loads and converts the print details of an accounting document: the Name, Tel, Mob, Address and
 * DateM recorded against a document identified by its AsGuid and AsType pair. GetAsync asks the
 * context holder for a context keyed by the transaction name and reads the first matching
 * SanadPrint row. It then hands that row to the nested mapper, which turns it into a
 * SanadPrintBusiness bound to this repository's ContextGuid. One mapper instance serves both
 * directions through the MapFromDatabase and MapToDatabase overrides until Dispose clears it.
 */
namespace JallaLio.Persistence.Repositories.Accounting
{
    using JallaLio.Entities.Accounting;
    using JallaLio.Model;
    using EntityCache.Business.Accounting;
    using EntityCache.Core;
    using EntityCache.Core.Repository.Accounting;
    using Microsoft.EntityFrameworkCore;
    using PacketParser.Entities;
    using PacketParser.Mapping;
    using Serilog;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;


    /// <summary>
    /// <para>repository implementation for document print info</para>
    /// </summary>
    internal class SanadPrintPersistanceRepository : PersistenceRepository<SanadPrintBusiness, SanadPrint>, ISanadPrint, IDisposable
    {
        /// <summary>
        /// A single mapper instance backs both mapping properties; Dispose sets it to null, after
        /// which those properties return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();


        /// <summary>  
        /// SanadPrintPersistanceRepository  
        /// </summary>  
        /// <param name="db">Database</param>  
        public SanadPrintPersistanceRepository(ContextHolder db)
             : base(db)
        {
        }
        /// <summary>  
        /// IsHaveStatus  
        /// </summary>  
        public override bool HasStatus
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// HasModified
        /// </summary>
        public override bool HasModified
        {
            get => true;
        }

        /// <summary>
        /// Set once by Dispose and never reset.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// dispose object
        /// </summary>
        public override void Dispose()
        {
            try
            {
                // Makes Dispose idempotent: a second call returns at once, so base.Dispose is
                // reached at most once.
                if (this.IsDisposed == true)
                    return;
                // The flag is set before base.Dispose, so if that call throws, the exception is
                // only logged below and a later Dispose will not retry the disposal.
                this.IsDisposed = true;
                this.Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Errors raised during disposal are logged and not rethrown to the caller.
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// دریافت اطلاعات چاپ سند
        /// </summary>
        /// <param name="asGuid">شماره پیگیری سند</param>
        /// <param name="asType">نوع سند</param>
        /// <param name="token">Token</param>
        /// <param name="tranName">نام تراکنش</param>
        /// <returns>اطلاعات چاپ سند</returns>
        public async Task<SanadPrintBusiness> GetAsync(Guid asGuid, Document asType, CancellationToken token, string tranName)
        {
            using JaegerMonitor monitor = new();
            // Declared outside the try so the finally block can see it; it stays null if obtaining
            // the context fails, which the null check in finally allows for.
            Acc_ModelContext dbContext = null;

            try
            {
                // The context comes from the holder keyed by tranName; the cast requires the
                // holder to produce an accounting model context.
                dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName);

                // Both AsGuid and AsType must match; when no row does, data is null and the mapper
                // turns that into a null result.
                SanadPrint data = await dbContext.SanadPrint?.FirstOrDefaultAsync(x => x.AsGuid == asGuid && x.AsType == asType, token);

                return await MapFromDatabase.MapAsync(ContextGuid, data, tranName: tranName, token: token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Rethrown after logging, so callers still see the failure.
                throw;
            }
            finally
            {
                // Only a context fetched without a transaction name is disposed here; one tied to
                // a named transaction is left undisposed by this method.
                if (string.IsNullOrEmpty(tranName) && dbContext != null)
                    await dbContext.DisposeAsync();
            }
        }

        public override IItemAsyncMapper<SanadPrint, SanadPrintBusiness> MapFromDatabase => this.Mapper;

        public override IItemAsyncMapper<SanadPrintBusiness, SanadPrint> MapToDatabase => this.Mapper;

        /// <summary>
        /// Only asynchronous mapping is offered; asking for the synchronous mapper throws
        /// NotSupportedException.
        /// </summary>
        public override IItemMapper<SanadPrint, SanadPrintBusiness> MapFromDatabaseNoneAsync => throw new NotSupportedException();

        private class mapper : IItemAsyncMapper<SanadPrintBusiness, SanadPrint>,
                                    IItemAsyncMapper<SanadPrint, SanadPrintBusiness>
        {
            /// <summary>
            /// Business-to-entity direction: a null source yields null even when a destination was
            /// passed. Otherwise the given destination is overwritten in place, or a new SanadPrint
            /// is created, and the nine fields are copied one by one.
            /// </summary>
            Task<SanadPrint> IItemAsyncMapper<SanadPrintBusiness, SanadPrint>.MapAsync(string contextGuid, SanadPrintBusiness source, SanadPrint destination, string tranName, CancellationToken token)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new SanadPrint();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.Tel = source.Tel;
                    destination.Address = source.Address;
                    destination.Mob = source.Mob;
                    destination.DateM = source.DateM;
                    destination.AsGuid = source.AsGuid;
                    destination.AsType = source.AsType;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult(destination);
            }
            /// <summary>
            /// Entity-to-business direction with the same null rule; the result is bound to
            /// contextGuid in the constructor and again explicitly, so a reused destination is also
            /// rebound to the current context.
            /// </summary>
            Task<SanadPrintBusiness> IItemAsyncMapper<SanadPrint, SanadPrintBusiness>.MapAsync(string contextGuid, SanadPrint source, SanadPrintBusiness destination, string tranName, CancellationToken token)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new SanadPrintBusiness(contextGuid: contextGuid);

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.Tel = source.Tel;
                    destination.Address = source.Address;
                    destination.Mob = source.Mob;
                    destination.DateM = source.DateM;
                    destination.AsGuid = source.AsGuid;
                    destination.AsType = source.AsType;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult(destination);
            }
            Task<List<SanadPrint>> IItemAsyncMapper<SanadPrintBusiness, SanadPrint>.MapListAsync(string contextGuid, IEnumerable<SanadPrintBusiness> source, List<SanadPrint> destination, string tranName, CancellationToken token)
            {
                // List conversion is delegated to MapperUtilities, passing this mapper as the
                // per-item converter.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            Task<List<SanadPrintBusiness>> IItemAsyncMapper<SanadPrint, SanadPrintBusiness>.MapListAsync(string contextGuid, IEnumerable<SanadPrint> source, List<SanadPrintBusiness> destination, string tranName, CancellationToken token)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName: tranName);
            }
        }
    }
}
