/*
 * Persists attendance leave requests through a context holder. The repository queries the
 * attendance context for leave records that still await delivery to a server. A private mapper
 * copies the same set of fields between the business object and the database entity, in either
 * direction, and the base repository receives it for both directions through MapFromDatabase and
 * MapToDatabase. A query disposes its context only when it was opened without a transaction name.
 * Dispose drops the mapper, so both mapping properties yield null afterwards.
 */
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Attendance;
using EntityCache.Core.Repository.Attendance;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using Serilog;
using SharedAccEntityFramworkPersistence.Entities.Attendance;
using System.Linq;
using static EntityCache.Core.Extensions.ExtensionInclusionList;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Attendance;
internal class AttPersonLeavePersistanceRepository : PersistenceSyncRepository<AttPersonLeaveBusiness, AttPersonLeave>, IAttPersonLeaveRepository
{
    private bool _isDisposed;

    public override IItemAsyncMapper<AttPersonLeave, AttPersonLeaveBusiness> MapFromDatabase => Mapper;

    public override IItemAsyncMapper<AttPersonLeaveBusiness, AttPersonLeave> MapToDatabase => Mapper;

    public override bool HasStatus => true;

    public override bool HasModified => true;

    /// <summary>
    /// A single mapper instance serves both directions; Dispose sets it to null, after which
    /// MapFromDatabase and MapToDatabase return null.
    /// </summary>
    private mapper Mapper { get; set; } = new mapper();

    public AttPersonLeavePersistanceRepository(ContextHolder dbContext) : base(dbContext)
    {
    }
    /// <summary>
    /// The flag turns a second call into a no-op, and an exception from the base disposal is logged
    /// rather than rethrown.
    /// </summary>
    public override void Dispose()
    {
        try
        {
            if (_isDisposed)
                return;
            _isDisposed = true;
            Mapper = null;
            base.Dispose();
        }
        catch (Exception er)
        {
            Log.Error(er, "");
        }
    }
    public override async Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName)
    {
        using var monitor = new JaegerMonitor("GetAllNotSentAsync");
        // The cast to Att_ModelContext happens before the try, so if it fails, neither the log nor
        // the disposal below runs.
        var db = (Att_ModelContext)await dbContext.GetContextAsync(tranName, 60000, "GetAllNotSentAsync");
        try
        {
            // Matches rows in any of three states: NeedToSent, NotValid or ErrorOnSave. For
            // example, one NeedToSent row and one ErrorOnSave row yield both of their Guids.
            var list = db.AttPersonLeaves.Where(x => x.ServerStatus == DeliveryServerStatus.NeedToSent ||
                                                  x.ServerStatus == DeliveryServerStatus.NotValid ||
                                                  x.ServerStatus == DeliveryServerStatus.ErrorOnSave)?.ToList();
            // When nothing matches, the method returns null rather than an empty list, so callers
            // must check for null.
            if (list?.Count <= 0)
                return null;
            return list?.Select(q => q.Guid)?.ToList();
        }
        catch (Exception er)
        {
            Log.Error(er, "");
            // The error is logged here and rethrown unchanged, so callers still see the original
            // exception.
            throw;
        }
        finally
        {
            // Only a context opened without a transaction name is disposed here; under a named
            // transaction the context stays open for further work in that transaction.
            if (string.IsNullOrEmpty(tranName))
                await db.DisposeAsync("GetAllNotSentAsync");
        }
    }
    /// <summary>
    /// Implements both mapping directions in one class, and the two MapAsync overloads are told
    /// apart by their source and destination types.
    /// </summary>
    private class mapper : IItemAsyncMapper<AttPersonLeaveBusiness, AttPersonLeave>,
                                                  IItemAsyncMapper<AttPersonLeave, AttPersonLeaveBusiness>
    {
        /// <summary>
        /// Fills a supplied entity in place or creates a new one, and a null source yields null. An
        /// exception is logged and swallowed, so the caller may receive a partly filled
        /// destination.
        /// </summary>
        public Task<AttPersonLeave> MapAsync(string contextGuid, AttPersonLeaveBusiness source, AttPersonLeave destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new AttPersonLeave();
                destination.Guid = source.Guid;
                destination.PersonGuid = source.PersonGuid;
                destination.LeaveStatus = source.LeaveStatus;
                destination.DateFrom = source.DateFrom;
                destination.DateTo = source.DateTo;
                destination.Reason = source.Reason;
                destination.Type = source.Type;
                destination.ManagerDate = source.ManagerDate;
                destination.ManagerMessage = source.ManagerMessage;
                destination.Modified = source.Modified;
                destination.Kind = source.Kind;
                destination.RequestDate = source.RequestDate;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.ServerStatus = source.ServerStatus;
                destination.HostRefrenced = source.HostRefrenced;
            }
            catch (Exception er)
            {
                Log.Error(er, "");
            }

            return Task.FromResult(destination);
        }
        /// <summary>
        /// This is the reverse of the overload above: entity fields are copied onto a new or
        /// supplied business object, with the same null handling and the same swallowing of
        /// exceptions.
        /// </summary>
        public Task<AttPersonLeaveBusiness> MapAsync(string contextGuid, AttPersonLeave source, AttPersonLeaveBusiness destination = null, string tranName = "", CancellationToken token = default)
        {

            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new AttPersonLeaveBusiness(contextGuid);
                // ContextGuid is assigned even when a destination is supplied, so a reused
                // business object takes the context it is being mapped into.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.PersonGuid = source.PersonGuid;
                destination.LeaveStatus = source.LeaveStatus;
                destination.DateFrom = source.DateFrom;
                destination.DateTo = source.DateTo;
                destination.Reason = source.Reason;
                destination.Type = source.Type;
                destination.ManagerDate = source.ManagerDate;
                destination.ManagerMessage = source.ManagerMessage;
                destination.Modified = source.Modified;
                destination.Kind = source.Kind;
                destination.RequestDate = source.RequestDate;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.ServerStatus = source.ServerStatus;
                destination.HostRefrenced = source.HostRefrenced;
            }
            catch (Exception er)
            {
                Log.Error(er, "");
            }
            return Task.FromResult(destination);
        }
        public Task<List<AttPersonLeave>> MapListAsync(string contextGuid, IEnumerable<AttPersonLeaveBusiness> source, List<AttPersonLeave> destination = null, string tranName = "", CancellationToken token = default)
        {
            // The cast picks which of the two implemented interfaces the list extension maps with,
            // because the class satisfies both.
            return source.MapListAsync(contextGuid, this as IItemAsyncMapper<AttPersonLeaveBusiness, AttPersonLeave>, destination, tranName);
        }

        public Task<List<AttPersonLeaveBusiness>> MapListAsync(string contextGuid, IEnumerable<AttPersonLeave> source, List<AttPersonLeaveBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // The same cast selects the entity-to-business direction for list mapping.
            return source.MapListAsync(contextGuid, this as IItemAsyncMapper<AttPersonLeave, AttPersonLeaveBusiness>, destination, tranName);
        }
    }
}
