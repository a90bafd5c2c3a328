/*
 * Converts between the TolidFormulaHazine database entity and the TolidFormulaHazineBusiness
 * object in both directions. A single nested mapper instance is exposed through both the
 * MapFromDatabase and MapToDatabase overrides. Each direction copies the same eight fields.
 * Dispose clears that instance, so both properties return null afterwards.
 */
using JallaLio.Entities.Accounting.Tolid;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Tolid;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace JallaLio.Persistence.Repositories.Accounting.Tolid;

internal class TolidFormulaHazinePersistenceRepository : PersistenceMasterRepository<TolidFormulaHazineBusiness, TolidFormulaHazine>, ITolidFormulaHazineRepository, IPersistenceMasterRepository<TolidFormulaHazineBusiness>, IDisposable
{
    /// <summary>
    /// Makes Dispose idempotent: a second call returns early and does not touch Mapper or the base
    /// again.
    /// </summary>
    private bool _isDisposed;

    /// <summary>
    /// One instance serves both directions because the mapper class implements both mapper
    /// interfaces. Dispose sets this property to null.
    /// </summary>
    private mapper Mapper { get; set; } = new mapper();

    /// <summary>
    /// Both mapping properties read the same Mapper property, so after Dispose each of them yields
    /// null.
    /// </summary>
    public override IItemAsyncMapper<TolidFormulaHazine, TolidFormulaHazineBusiness>? MapFromDatabase => Mapper;

    public override IItemAsyncMapper<TolidFormulaHazineBusiness, TolidFormulaHazine>? MapToDatabase => Mapper;

    public TolidFormulaHazinePersistenceRepository(ContextHolder dbContext) : base(dbContext)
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

            // The flag is set before the base is disposed. If base.Dispose throws, a later call
            // still returns early instead of trying again.
            _isDisposed = true;
            Mapper = null;
            base.Dispose();
        }
        catch (Exception ex)
        {
            // Any exception thrown during disposal is logged and swallowed here, so Dispose never
            // fails for the caller.
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// A stateless copier with one overload per direction. Each overload writes into a
    /// caller-supplied destination when one is given.
    /// </summary>
    private class mapper : IItemAsyncMapper<TolidFormulaHazine, TolidFormulaHazineBusiness>, IItemAsyncMapper<TolidFormulaHazineBusiness, TolidFormulaHazine>
    {
        public Task<TolidFormulaHazineBusiness?> MapAsync(string contextGuid, TolidFormulaHazine? source, TolidFormulaHazineBusiness? destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // A null source gives a null result even when a destination was passed in.
                    // That destination object is left unchanged.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // If a destination is supplied, it is updated in place. Otherwise a new
                    // business object is built for this contextGuid.
                    if (destination == null)
                    {
                        destination = new TolidFormulaHazineBusiness(contextGuid);
                    }
                    // Description is copied as it is. The reverse overload turns a null
                    // Description into an empty string.
                    destination.Description = source.Description;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.MasterGuid = source.MasterGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.Price = source.Price;
                    destination.Type = source.Type;
                }
                catch (Exception ex)
                {
                    // The exception is logged and rethrown. This method is not async, so the
                    // exception reaches the caller synchronously instead of as a faulted Task.
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }
        }

        public Task<TolidFormulaHazine?> MapAsync(string contextGuid, TolidFormulaHazineBusiness? source, TolidFormulaHazine? destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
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
                        destination = new TolidFormulaHazine();
                    }
                    // A null business Description is stored as "". The other seven fields are
                    // copied unchanged.
                    destination.Description = source.Description ?? "";
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.MasterGuid = source.MasterGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.Price = source.Price;
                    destination.Type = source.Type;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }
        }

        public Task<List<TolidFormulaHazineBusiness>> MapListAsync(string contextGuid, IEnumerable<TolidFormulaHazine> source, List<TolidFormulaHazineBusiness>? destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            // List mapping is handed to MapperUtilities.MapListAsync along with this mapper,
            // contextGuid and tranName.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<TolidFormulaHazine>> MapListAsync(string contextGuid, IEnumerable<TolidFormulaHazineBusiness> source, List<TolidFormulaHazine>? destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
