/*
 * Converts serial-detail records between business objects and database entities, in both
 * directions, for this repository. One nested mapper instance is returned by both MapFromDatabase
 * and MapToDatabase. Its single-item methods copy the same seven fields, and its list methods hand
 * each list to a MapListAsync extension, passing the mapper itself. Dispose clears the mapper
 * before disposing the base, so both mapping properties return null afterwards.
 */
#region using ...
using JallaLio.Entities.Accounting;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using EntityCache.Core.Repository.Accounting;
using Serilog;
#endregion

namespace JallaLio.Persistence.Repositories.Accounting;

internal class PrdSerialDetailPersistenceRepository : PersistenceMasterRepository<PrdSerialDetailBusiness, PrdSerialDetails>, IPrdSerialDetailRepository
{
    #region IDisposable
    private bool _disposed;
    /// <summary>
    /// Hides the base member with new and reports disposed if either this class or the base has
    /// been disposed.
    /// </summary>
    public new bool IsDisposed => _disposed || base.IsDisposed;
    #endregion IDisposable

    #region Properties
    /// <summary>
    /// One instance serves both mapping directions; it is set to null on Dispose.
    /// </summary>
    private mapper Mapper { get; set; } = new();
    #endregion Properties

    #region Constructor
    public PrdSerialDetailPersistenceRepository(ContextHolder db) : base(db)
    {
    }
    #endregion

    #region Methods

    #region DisposeManagedResources
    public override void Dispose()
    {
        // Exceptions from cleanup are logged and swallowed, so Dispose never throws to the caller.
        try
        { if (_disposed)
                return;

            // Set before cleanup, so a second call returns early even if base.Dispose failed the
            // first time and is not retried.
            _disposed = true;

            Mapper = null;
            base.Dispose();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    #endregion DisposeManagedResources

    #endregion Methods

    #region PersistenceRepository
    public override IItemAsyncMapper<PrdSerialDetails, PrdSerialDetailBusiness> MapFromDatabase => Mapper;
    public override IItemAsyncMapper<PrdSerialDetailBusiness, PrdSerialDetails> MapToDatabase => Mapper;

    #endregion

    #region mapper
    /// <summary>
    /// Implements both interface directions; the two MapAsync overloads, and likewise the two
    /// MapListAsync overloads, are told apart by their parameter types.
    /// </summary>
    class mapper : IItemAsyncMapper<PrdSerialDetailBusiness, PrdSerialDetails>, IItemAsyncMapper<PrdSerialDetails, PrdSerialDetailBusiness>
    {
        #region MapToDatabase
        /// <summary>
        /// Runs synchronously and returns a completed task; contextGuid, tranName and token are not
        /// used in this direction.
        /// </summary>
        public Task<PrdSerialDetails> MapAsync(string contextGuid, PrdSerialDetailBusiness source, PrdSerialDetails destination = null, string tranName = "", CancellationToken token = default)
        {
            using var jm = new JaegerMonitor(); //60000
            try
            {

                // A null source yields null even when a destination was supplied; that destination
                // is discarded, not cleared.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // A supplied destination is updated in place and returned, so the caller's object
                // is changed.
                if (destination == null)
                    destination = new();
                
                destination.Guid = source.Guid;
                destination.MasterGuid = source.MasterGuid;
                destination.Modified = source.Modified;
                destination.DetailGuid = source.DetailGuid;
                destination.AsType = source.AsType;
                destination.IsVorod = source.IsVorod;
                destination.Ordinal = source.Ordinal;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Rethrowing after logging keeps the original stack trace for the caller.
                throw;
            }
            return Task.FromResult(destination);
        }
        #endregion

        #region MapFromDatabase
        public Task<PrdSerialDetailBusiness> MapAsync(string contextGuid, PrdSerialDetails source, PrdSerialDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            using var jm = new JaegerMonitor(); //60000

            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // Unlike the entity direction, a new business object is constructed with
                // contextGuid.
                if (destination == null)
                    destination = new(contextGuid);
                destination.Guid = source.Guid;
                destination.MasterGuid = source.MasterGuid;
                destination.Modified = source.Modified;
                destination.DetailGuid = source.DetailGuid;
                destination.AsType = source.AsType;
                destination.IsVorod = source.IsVorod;
                destination.Ordinal = source.Ordinal;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }
        #endregion

        #region MapListToDatabase
        public Task<List<PrdSerialDetails>> MapListAsync(string contextGuid, IEnumerable<PrdSerialDetailBusiness> source, List<PrdSerialDetails> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Passes this mapper to map each item and forwards the destination list; the
            // cancellation token is not forwarded.
            return source.MapListAsync<PrdSerialDetailBusiness, PrdSerialDetails>(contextGuid, this, destination, tranName);
        }
        #endregion

        #region MapListFromDatabase
        public Task<List<PrdSerialDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<PrdSerialDetails> source, List<PrdSerialDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Same delegation as the list mapping toward the database, with source and target
            // types swapped.
            return source.MapListAsync<PrdSerialDetails, PrdSerialDetailBusiness>(contextGuid, this, destination, tranName);
        }
        #endregion
    }
    #endregion
}
