/*
 * Converts between TolidFormulaMavad database entities and TolidFormulaMavadBusiness objects for a
 * persistence repository, handing one private mapper instance to the base class for both
 * directions. The mapper copies fields one at a time. Going from entity to business object, the
 * product and depot guids are set through awaited setters; the reverse direction runs
 * synchronously and returns completed tasks. List mapping is passed to MapperUtilities together
 * with the same mapper. Dispose clears the mapper once, then disposes the base, and logs any error
 * instead of rethrowing it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Accounting.Tolid;
using EntityCache.Business.Accounting.Tolid;
using PacketParser.Entities;
using PacketParser.Mapping;
using EntityCache.Core.Repository.Accounting.Tolid;

namespace JallaLio.Persistence.Repositories.Accounting.Tolid;

internal class TolidFormulaMavadPersistenceRepository
    : PersistenceMasterRepository<TolidFormulaMavadBusiness, TolidFormulaMavad>, ITolidFormulaMavadRepository
{
    public TolidFormulaMavadPersistenceRepository(ContextHolder dbContext) : base(dbContext)
    {
    }

    /// <summary>
    /// Set on the first Dispose call so that later calls return before touching the mapper or the
    /// base again.
    /// </summary>
    private bool _isDisposed;
    /// <summary>
    /// One instance serves as both MapFromDatabase and MapToDatabase; after Dispose it is null, so
    /// both properties then return null.
    /// </summary>
    private mapper Mapper { get; set; } = new mapper();

    public override IItemAsyncMapper<TolidFormulaMavad, TolidFormulaMavadBusiness> MapFromDatabase => Mapper;

    public override IItemAsyncMapper<TolidFormulaMavadBusiness, TolidFormulaMavad> MapToDatabase => Mapper;

    public override void Dispose()
    {
        try
        {
            if (_isDisposed)
                return;
            // The flag is set before base.Dispose, so if base disposal throws, a later call does
            // not retry it.
            _isDisposed = true;
            Mapper = null;
            base.Dispose();
        }
        catch (Exception e)
        {
            // Exceptions from disposal are logged and swallowed, so callers of Dispose never see
            // them.
            WebErrorLog.Instance.StartLog(e);
        }
    }

    private class mapper : IItemAsyncMapper<TolidFormulaMavad, TolidFormulaMavadBusiness>,
        IItemAsyncMapper<TolidFormulaMavadBusiness, TolidFormulaMavad>
    {
        /// <summary>
        /// A passed destination is filled in place; otherwise a new business object is created with
        /// contextGuid. A null source returns null even when a destination was supplied.
        /// </summary>
        public async Task<TolidFormulaMavadBusiness> MapAsync(
            string contextGuid,
            TolidFormulaMavad source,
            TolidFormulaMavadBusiness destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            using var monitor = new JaegerMonitor(nameof(MapAsync));

            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                destination ??= new TolidFormulaMavadBusiness(contextGuid);
                destination.Description    = source.Description;
                destination.Guid           = source.Guid;
                destination.Modified       = source.Modified;
                destination.MasterGuid     = source.MasterGuid;
                // The plain fields are copied first, then product and depot are set through
                // awaited calls that pass EnSystem.Accounting, tranName and the token.
                await destination.SetProductGuidAsync(source.ProductGuid, EnSystem.Accounting, tranName, token).ConfigureAwait(false);
                await destination.SetDepotGuid(source.DepotGuid, EnSystem.Accounting, tranName, token).ConfigureAwait(false);
                destination.Quantity       = source.Quantity;
                destination.Serial         = source.Serial;
                destination.V2Guid         = source.V2Guid;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception e)
            {
                // Failures whose message contains either of these texts become a bare
                // OperationCanceledException that is not logged and does not keep the original
                // exception; every other failure is logged and rethrown.
                if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(e);
                throw;
            }

            return destination;
        }

        /// <summary>
        /// Runs synchronously and wraps its result in a completed task; like the other direction, a
        /// null source gives null.
        /// </summary>
        public Task<TolidFormulaMavad> MapAsync(
            string contextGuid,
            TolidFormulaMavadBusiness source,
            TolidFormulaMavad destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            using var monitor = new JaegerMonitor(nameof(MapAsync));

            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                destination ??= new TolidFormulaMavad();
                // A null Description is stored as an empty string. The guids are copied directly
                // rather than through setters.
                destination.Description    = source.Description ?? "";
                destination.Guid           = source.Guid;
                destination.Modified       = source.Modified;
                destination.MasterGuid     = source.MasterGuid;
                destination.ProductGuid    = source.ProductGuid;
                destination.DepotGuid      = source.DepotGuid;
                destination.Quantity       = source.Quantity;
                destination.Serial         = source.Serial;
                destination.V2Guid         = source.V2Guid;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception e)
            {
                if (e.Message.Contains("Operation cancelled by user.") || e.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(e);
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<TolidFormulaMavadBusiness>> MapListAsync(string contextGuid,
            IEnumerable<TolidFormulaMavad> source, List<TolidFormulaMavadBusiness> destination = null,
            string tranName = "", CancellationToken token = default)
        {
            // Passes source, contextGuid, this mapper, destination, tranName and 20 to the shared
            // helper; the token is not among them.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }

        public Task<List<TolidFormulaMavad>> MapListAsync(string contextGuid,
            IEnumerable<TolidFormulaMavadBusiness> source, List<TolidFormulaMavad> destination = null,
            string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
