/*
 * Maps depot records between DepotBusiness and WebDepot in both directions, and between two
 * DepotBusiness objects. Each MapAsync returns null for a null source. Otherwise it fills the
 * passed destination or a new one and hands it back in an already completed task. The web object
 * gets one derived field, Manfi, computed from NegativeAmount, and no mapping from the web side
 * reads Manfi back. Exceptions raised while copying are logged through Serilog and rethrown
 * unchanged. The list methods route sequences through MapperUtilities, with this instance as the
 * item mapper.
 */
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Mapping;

namespace EntityCache.Mapping.BusinessMappers.OrderDepot
{
    public class DepotMapper : IItemAsyncMapper<DepotBusiness, WebDepot>, IItemAsyncMapper<DepotBusiness, DepotBusiness>,
      IItemAsyncMapper<WebDepot, DepotBusiness>
    {
        /// <summary>
        /// The class keeps no per-call state on the object, so one shared instance serves all
        /// mappings.
        /// </summary>
        public static DepotMapper Instance { get; private set; } = new DepotMapper();
        /// <summary>
        /// The return sits inside the try, so the catch sees errors from the WebDepot constructor
        /// and from the copy steps.
        /// </summary>
        public Task<WebDepot> MapAsync(string contextGuid, DepotBusiness source, WebDepot destination = default, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                destination ??= new WebDepot();

                destination.Name = source.Name;
                destination.Status = source.Status;
                destination.NegativeAmount = source.NegativeAmount;
                // Manfi is false when NegativeAmount equals ReturnedState.readonlyState and true
                // for any other value. NegativeAmount itself is still copied on the line above, so
                // the web object carries both.
                destination.Manfi = source.NegativeAmount != ReturnedState.readonlyState;
                destination.Description = source.Description;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                return Task.FromResult(destination);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }
        }
        /// <summary>
        /// The type arguments fix the DepotBusiness to WebDepot pairing for each element, since
        /// this class implements three pairings.
        /// </summary>
        public Task<List<WebDepot>> MapListAsync(string contextGuid, IEnumerable<DepotBusiness> source, List<WebDepot> destination = default, string tranName = "", CancellationToken token = default)
        {
	        return MapperUtilities.MapListAsync<DepotBusiness, WebDepot>(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Copies one business record onto another. ContextGuid comes from the argument, not the
        /// source, so the copy belongs to the caller's context whatever context the source had.
        /// </summary>
        public Task<DepotBusiness> MapAsync(string contextGuid, DepotBusiness source, DepotBusiness destination = default, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                destination ??= new DepotBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Name = source.Name;
                destination.Status = source.Status;
                destination.NegativeAmount = source.NegativeAmount;
                destination.Description = source.Description;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                return Task.FromResult(destination);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }
        }
        public Task<List<DepotBusiness>> MapListAsync(string contextGuid, IEnumerable<DepotBusiness> source, List<DepotBusiness> destination = default, string tranName = "", CancellationToken token = default)
        {
	        return MapperUtilities.MapListAsync<DepotBusiness, DepotBusiness>(source, contextGuid, this, destination, tranName);
        }        
        
        /// <summary>
        /// Builds or refreshes a business record from a web object. Only NegativeAmount is taken
        /// over; a Manfi value set on the WebDepot has no effect on the result.
        /// </summary>
        public Task<DepotBusiness> MapAsync(string contextGuid, WebDepot source, DepotBusiness destination = default, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // The new record is built with contextGuid, and ContextGuid is also assigned on
                // the next line, so reused and new destinations end with the same context.
                destination ??= new DepotBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Name = source.Name;
                destination.Status = source.Status;
                destination.NegativeAmount = source.NegativeAmount;
                destination.Description = source.Description;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                return Task.FromResult(destination);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// The type arguments fix the WebDepot to DepotBusiness pairing.
        /// </summary>
        public Task<List<DepotBusiness>> MapListAsync(string contextGuid, IEnumerable<WebDepot> source, List<DepotBusiness> destination = default, string tranName = "", CancellationToken token = default)
        {
	        return MapperUtilities.MapListAsync<WebDepot, DepotBusiness>(source, contextGuid, this, destination, tranName);
        }
    }
}
