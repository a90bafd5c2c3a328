/*
 * Copies every listed field of a VisitorBusiness, from counts and flags to name, phone and
 * department link, into a new or caller-supplied VisitorBusiness under the given contextGuid.
 * MapAsync does the field copy and returns an already completed task. MapListAsync forwards the
 * sequence, context, destination list and tranName to MapperUtilities.MapListAsync together with
 * this mapper.
 */
using EntityCache.Business.Advertise;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Advertise
{
    public class VisitorMapper : PacketParser.Mapping.IItemAsyncMapper<VisitorBusiness, VisitorBusiness>
    {
        
        public static VisitorMapper Instance { get; private set; } = new VisitorMapper();
        public System.Threading.Tasks.Task<VisitorBusiness> MapAsync(string contextGuid, VisitorBusiness source, VisitorBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {

                // A null source returns null at once, so no destination is created and any
                // supplied destination keeps its values.
                if (source == null) { destination = null; return Task.FromResult(destination); }
                if (destination == null) { destination = new VisitorBusiness(contextGuid); }
                #region BaseEntity Map
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                #endregion BaseEntity Map
                // These are plain property copies with no conversion or validation. A null or
                // out-of-range value in the source lands in the destination as it is.
                destination.MasterCount = source.MasterCount;
                destination.SlaveCount = source.SlaveCount;
                destination.IsAgent = source.IsAgent;
                destination.AdvReplacement = source.AdvReplacement;
                destination.FullName = source.FullName;
                destination.Status = source.Status;
                destination.IsChecked = source.IsChecked;
                destination.Enable_Status = source.Enable_Status;
                destination.Phone = source.Phone;
                destination.DepartmentGuid = source.DepartmentGuid;

            }
            catch (Exception ex)
            { Log.Error(ex, ""); throw; }
            // Task.FromResult wraps the filled object in a completed task, so awaiting it finishes
            // without yielding the thread.
            return Task.FromResult(destination);
        }
        public Task<List<VisitorBusiness>> MapListAsync(string contextGuid, IEnumerable<VisitorBusiness> source, List<VisitorBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
