/*
 * Converts between TolidFormulaHazine records and TolidFormulaHazineBusiness objects for a master
 * repository. One nested mapper instance handles both directions, and the base class reaches it
 * through MapFromDatabase and MapToDatabase. When reading, the Moein and Tafsil guids go through
 * async setters. When writing, all fields are copied directly. Both directions turn two known
 * error messages into OperationCanceledException and log and rethrow other failures. Dispose sets
 * the mapper to null, so mapping must be finished first.
 */
using JallaLio.Entities.Accounting.Tolid;
using JallaLio;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Tolid;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using EntityCache.Business;

namespace JallaLio.Persistence.Repositories.Accounting.Tolid;

// Keep the visibility to internal
internal class TolidFormulaHazinePersistenceRepository : PersistenceMasterRepository<TolidFormulaHazineBusiness, TolidFormulaHazine>, ITolidFormulaHazineRepository
{
    // To detect redundant calls
    bool _isDisposed;

    /// <summary>
    /// Both properties return the same Mapper object; after Dispose they return null.
    /// </summary>
    public override IItemAsyncMapper<TolidFormulaHazine, TolidFormulaHazineBusiness> MapFromDatabase => Mapper;

    public override IItemAsyncMapper<TolidFormulaHazineBusiness, TolidFormulaHazine> MapToDatabase => Mapper;
    private mapper Mapper { get; set; } = new mapper();

    public TolidFormulaHazinePersistenceRepository(ContextHolder dbContext) : base(dbContext)
    {
    }

    /// <summary>
    /// The flag is set before base.Dispose, so a repeated call returns at once even if the first
    /// call failed. Cleanup exceptions are logged and not passed on.
    /// </summary>
    public override void Dispose()
    {
        try
        {
            // Check to see if Dispose has already been called.
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;
            Mapper = null;
            base.Dispose();
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    class mapper : IItemAsyncMapper<TolidFormulaHazine, TolidFormulaHazineBusiness>,
                        IItemAsyncMapper<TolidFormulaHazineBusiness, TolidFormulaHazine>
    {
        /// <summary>
        /// A null source yields null whatever destination was passed. A given destination is
        /// updated in place; otherwise a new one is created for contextGuid.
        /// </summary>
        public async Task<TolidFormulaHazineBusiness> MapAsync(string contextGuid, TolidFormulaHazine source, TolidFormulaHazineBusiness destination = default, string tranName = "", CancellationToken token = default)
        {
            using var monitor = new JaegerMonitor(60000);
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }

                if (destination == null)
                {
                    destination = new TolidFormulaHazineBusiness(contextGuid);
                }
                destination.Description = source.Description;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.MasterGuid = source.MasterGuid;
                // The Moein guid is always set through the awaited setter. Its argument order is
                // system, guid, tranName, token, which differs from the product setter in the
                // export mapper.
                await destination.SetMoeinGuidAsync(EnSystem.Acc, source.MoeinGuid, tranName, token).ConfigureAwait(false);
                // Null and Guid.Empty are treated alike. For example, a TafsilGuid of Guid.Empty
                // gives (Empty ?? Empty) != Empty, which is false, so the business TafsilGuid is
                // set to null and the setter is skipped. Only a real guid goes through
                // SetTafsilGuidAsync.
                if ((source.TafsilGuid ?? Guid.Empty) != Guid.Empty)
                {
                    await destination.SetTafsilGuidAsync(EnSystem.Acc, source.TafsilGuid.Value, tranName, token).ConfigureAwait(false);
                }
                else
                {
                    destination.TafsilGuid = null;
                }
                destination.Price = source.Price;
                destination.Type = source.Type;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // These two message texts become a bare OperationCanceledException, which is not
                // logged and has no inner exception. Every other exception is logged and rethrown
                // with its original stack.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return destination;
        }
        /// <summary>
        /// Runs synchronously and returns through Task.FromResult. Since the method is not async,
        /// exceptions are thrown by the call itself, not stored in the task.
        /// </summary>
        public Task<TolidFormulaHazine> MapAsync(string contextGuid, TolidFormulaHazineBusiness source, TolidFormulaHazine destination = default, string tranName = "", CancellationToken token = default)
        {
            using var monitor = new JaegerMonitor(60000);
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
                // A null description is written as an empty string, so null does not survive a
                // write and read round trip.
                destination.Description = source.Description ?? "";
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.MasterGuid = source.MasterGuid;
                destination.MoeinGuid = source.MoeinGuid;
                // TafsilGuid is copied unchanged. The Empty-to-null rule used when reading is not
                // applied here.
                destination.TafsilGuid = source.TafsilGuid;
                destination.Price = source.Price;
                destination.Type = source.Type;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// List mapping passes this mapper, contextGuid, destination and tranName on to the
        /// MapListAsync extension.
        /// </summary>
        public Task<List<TolidFormulaHazineBusiness>> MapListAsync(string contextGuid, IEnumerable<TolidFormulaHazine> source, List<TolidFormulaHazineBusiness> destination = default, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        public Task<List<TolidFormulaHazine>> MapListAsync(string contextGuid, IEnumerable<TolidFormulaHazineBusiness> source, List<TolidFormulaHazine> destination = default, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }
    }
}
