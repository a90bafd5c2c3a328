/*
 * Converts between the TolidFormulaMavad database entity and the TolidFormulaMavadBusiness object
 * in both directions, using one nested mapper exposed through both mapping overrides. ProductGuid
 * and DepotGuid are not plain assignments. They go through awaited SetProductGuid/SetDepotGuid
 * calls, which take tranName, and come back through GetProductGuid/GetDepotGuid. This makes the
 * entity-to-business direction truly asynchronous. Dispose clears the mapper, so both mapping
 * properties return null afterwards.
 */
using JallaLio.Entities.Accounting.Tolid;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Tolid;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace JallaLio.Persistence.Repositories.Accounting.Tolid;

internal class TolidFormulaMavadPersistenceRepository : PersistenceMasterRepository<TolidFormulaMavadBusiness, TolidFormulaMavad>, ITolidFormulaMavadRepository, IPersistenceMasterRepository<TolidFormulaMavadBusiness>, IDisposable
{
    /// <summary>
    /// Guards Dispose so that repeated calls return before clearing Mapper or disposing the base a
    /// second time.
    /// </summary>
    private bool _isDisposed;

    /// <summary>
    /// Shared by MapFromDatabase and MapToDatabase. It becomes null once Dispose runs.
    /// </summary>
    private mapper Mapper { get; set; } = new mapper();

    public override IItemAsyncMapper<TolidFormulaMavad, TolidFormulaMavadBusiness>? MapFromDatabase => Mapper;

    public override IItemAsyncMapper<TolidFormulaMavadBusiness, TolidFormulaMavad>? MapToDatabase => Mapper;

    public TolidFormulaMavadPersistenceRepository(ContextHolder dbContext) : base(dbContext)
    {
    }

    public override void Dispose()
    {
        try
        {
            if (_isDisposed)
            {
                return;
            }

            // The flag is set first, so a failure in base.Dispose does not cause a retry on the
            // next call.
            _isDisposed = true;
            Mapper = null;
            base.Dispose();
        }
        catch (Exception ex)
        {
            // Disposal errors are logged and swallowed, so Dispose does not throw to its caller.
            Log.Error(ex, "");
        }
    }

    private class mapper : IItemAsyncMapper<TolidFormulaMavad, TolidFormulaMavadBusiness>, IItemAsyncMapper<TolidFormulaMavadBusiness, TolidFormulaMavad>
    {
        /// <summary>
        /// This overload is async, unlike the reverse one. Exceptions, including those rethrown
        /// below, reach the caller through the returned Task.
        /// </summary>
        public async Task<TolidFormulaMavadBusiness?> MapAsync(string contextGuid, TolidFormulaMavad? source, TolidFormulaMavadBusiness? destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            // Because of the using block, the monitor stays open across both awaits and is
            // disposed only after mapping finishes or fails.
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    // A null source returns null. Any destination that was passed in is not
                    // modified.
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    if (destination == null)
                    {
                        // A new business object is created only when no destination is supplied,
                        // and it is bound to contextGuid.
                        destination = new TolidFormulaMavadBusiness(contextGuid);
                    }
                    destination.Description = source.Description;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.MasterGuid = source.MasterGuid;
                    // Product and depot are set through awaited setters that receive tranName. If
                    // either throws, the fields written above stay changed on a passed-in
                    // destination, while Quantity, Serial and V2Guid are not written.
                    await destination.SetProductGuid(source.ProductGuid, tranName);
                    await destination.SetDepotGuid(source.DepotGuid, tranName);
                    destination.Quantity = source.Quantity;
                    destination.Serial = source.Serial;
                    destination.V2Guid = source.V2Guid;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    // Logged, then rethrown. The async method reports it as a faulted Task.
                    throw;
                }
                return destination;
            }
        }

        /// <summary>
        /// The business-to-entity direction has no awaits, so it returns a completed Task. An
        /// exception here is thrown synchronously.
        /// </summary>
        public Task<TolidFormulaMavad?> MapAsync(string contextGuid, TolidFormulaMavadBusiness? source, TolidFormulaMavad? destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            using (new JaegerMonitor())
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new TolidFormulaMavad();
                    }
                    // A null Description is stored as an empty string on the entity.
                    destination.Description = source.Description ?? "";
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.MasterGuid = source.MasterGuid;
                    // The GUIDs are read back through the getters that pair with the setters used
                    // in the other direction.
                    destination.ProductGuid = source.GetProductGuid();
                    destination.DepotGuid = source.GetDepotGuid();
                    destination.Quantity = source.Quantity;
                    destination.Serial = source.Serial;
                    destination.V2Guid = source.V2Guid;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }
        }

        public Task<List<TolidFormulaMavadBusiness>> MapListAsync(string contextGuid, IEnumerable<TolidFormulaMavad> source, List<TolidFormulaMavadBusiness>? destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            // Delegates list mapping to MapperUtilities.MapListAsync, passing this mapper,
            // contextGuid and tranName.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<TolidFormulaMavad>> MapListAsync(string contextGuid, IEnumerable<TolidFormulaMavadBusiness> source, List<TolidFormulaMavad>? destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            // Reverse list mapping uses the same helper with this mapper as the per-item
            // converter.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
