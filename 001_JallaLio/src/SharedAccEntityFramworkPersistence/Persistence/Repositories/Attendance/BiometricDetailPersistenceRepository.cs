/*
 * Loads and stores biometric detail rows that belong to a biometric master record, converting
 * between the database entity and the business object. The base repository handles context access,
 * and a nested mapper provides both conversion directions. The master-based GetAllAsync reads
 * every row whose MasterGuid matches the master, maps each one and appends it to the master
 * through AddDetailAsync. Biometric bytes are stored as a JSON string in the entity and held as a
 * byte array in the business object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Attendance;
using EntityCache.Core.Repository.Attendance;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Attendance.Biometric;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Attendance;

internal class BiometricDetailPersistenceRepository : PersistenceMasterRepository<BiometricDetailBusiness, BiometricDetail>,
    IBiometricDetailRepository
{
    public bool IsDisposed { get; private set; }
    /// <summary>
    /// One instance serves as both MapFromDatabase and MapToDatabase; after Dispose sets it to
    /// null, both properties return null.
    /// </summary>
    private mapper Mapper { get; set; } = new mapper();

    public BiometricDetailPersistenceRepository(ContextHolder db) : base(db)
    {
    }

    public override void Dispose()
    {
        try
        {
            // Repeated calls return here, so base.Dispose runs at most once per instance.
            if (IsDisposed) return;
            IsDisposed = true;

            Mapper = null;

            base.Dispose();
        }
        catch (Exception e)
        {
            // Failures during disposal are logged and swallowed rather than rethrown.
            WebErrorLog.Instance.StartLog(e);
        }
    }

    public override Task<List<BiometricDetailBusiness>> GetAllAsync(Guid MasterGuid, CancellationToken token, string tranName)
    {
        // Loading by a bare master Guid is not supported; callers must pass the master object so
        // that details can be attached to it.
        throw new NotImplementedException("please use another overLoad");
    }

    public override IItemAsyncMapper<BiometricDetail, BiometricDetailBusiness> MapFromDatabase => Mapper;

    public override IItemAsyncMapper<BiometricDetailBusiness, BiometricDetail> MapToDatabase => Mapper;

    public async Task GetAllAsync(BiometricBusiness master, CancellationToken token, string tranName)
    {
        // Only this overload checks for disposal; after Dispose it throws before it opens any
        // context.
        if (IsDisposed) throw new ObjectDisposedException(GetType().Name);

        using var __ = new JaegerMonitor();
        var dbContext_ = await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
        var dbContext = (Att_ModelContext)dbContext_;
        try
        {
            var query = dbContext.BioDatas.Where(x => x.MasterGuid == master.Guid);
            // An empty result leaves the master unchanged.
            if (query != null && query.Any())
            {
                foreach (var item in query)
                {
                    // Each row is mapped into a fresh business object bound to this repository's
                    // ContextGuid and is then added to the master in query order.
                    var newItem = await MapFromDatabase.MapAsync(ContextGuid, item, new BiometricDetailBusiness(ContextGuid), tranName, token)
                        .ConfigureAwait(false);

                    await master.AddDetailAsync(newItem).ConfigureAwait(false);
                }
            }
        }
        catch (ThreadAbortException)
        {
            // Cancellation-type exceptions pass through unlogged.
            throw;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            // These two messages are treated as cancellations and are rethrown as
            // OperationCanceledException without logging; any other exception is logged and then
            // rethrown.
            if (ex.Message.Contains("Operation cancelled by user.") ||
                ex.Message.Contains("Invalid operation. The connection is closed."))
            {
                throw new OperationCanceledException();
            }

            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
        finally
        {
            // A context opened without a transaction name is disposed here. A context opened for a
            // named transaction is left open.
            if (string.IsNullOrEmpty(tranName))
            {
                await dbContext.DisposeAsync().ConfigureAwait(false);
            }
        }
    }

    private class mapper : IItemAsyncMapper<BiometricDetail, BiometricDetailBusiness>,
        IItemAsyncMapper<BiometricDetailBusiness, BiometricDetail>
    {
        public Task<BiometricDetailBusiness> MapAsync(string contextGuid, BiometricDetail source, BiometricDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {

                // A null source gives a completed task whose result is null, in either direction.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new BiometricDetailBusiness(contextGuid);
                }


                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.MasterGuid = source.MasterGuid;
                destination.Modified = source.Modified;

                destination.EnrolType = source.EnrolType;
                destination.Ordinal = source.Ordinal;

                // A null or empty Data string leaves destination.Data untouched, so a supplied
                // destination keeps its previous bytes.
                if (!string.IsNullOrEmpty(source?.Data))
                {
                    // Inverse of the Json.ToStringJson call in the other MapAsync, so bytes
                    // survive a round trip through the entity.
                    destination.Data = Json.FromJson<byte[]>(source.Data);
                }

                return Task.FromResult(destination);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }

        public Task<BiometricDetail> MapAsync(string contextGuid, BiometricDetailBusiness source, BiometricDetail destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A supplied destination is updated in place; otherwise a new entity is created.
                destination ??= new BiometricDetail();

                destination.Guid = source.Guid;
                destination.MasterGuid = source.MasterGuid;
                destination.Modified = source.Modified;

                destination.EnrolType = source.EnrolType;
                destination.Ordinal = source.Ordinal;

                // Null Data leaves the entity's Data as it was.
                if (source?.Data != null)
                {
                    destination.Data = Json.ToStringJson(source.Data);
                }

                return Task.FromResult(destination);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
        }

        public Task<List<BiometricDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<BiometricDetail> source, List<BiometricDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Delegates to MapperUtilities, passing this mapper for the item conversions; the
            // cancellation token is not forwarded.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, (short)20);
        }

        public Task<List<BiometricDetail>> MapListAsync(string contextGuid, IEnumerable<BiometricDetailBusiness> source, List<BiometricDetail> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, (short)20);
        }
    }
}
