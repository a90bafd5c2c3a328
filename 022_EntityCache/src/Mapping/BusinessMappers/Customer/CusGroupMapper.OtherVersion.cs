/*
 * Copies customer-group data between CusGroupBusiness and WebCusGroup, covering business to web,
 * business to business, and web to business. Every MapAsync copies the same fourteen members,
 * including the server and delivery status fields, so those values survive a round trip through
 * the web entity. Each MapListAsync sends a sequence through MapperUtilities.MapListAsync, with
 * this mapper as the item converter. Business results are set to the caller's contextGuid before
 * any other member is copied.
 */
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace EntityCache.Mapping.BusinessMappers.Customer
{
    public class CusGroupMapper : IItemAsyncMapper<CusGroupBusiness, WebCusGroup>
    	, IItemAsyncMapper<CusGroupBusiness, CusGroupBusiness>
    	, IItemAsyncMapper<WebCusGroup, CusGroupBusiness>
    {
    		/// <summary>
    		/// Shared instance created at type initialisation; the private setter keeps it fixed,
    		/// and the class has no fields to carry state between calls.
    		/// </summary>
    		public static CusGroupMapper Instance {get; private set;} = new CusGroupMapper();

    		/// <summary>
    		/// Business to web. A caller's destination is updated in place and returned, and any of
    		/// its other members stay as they were. contextGuid and tranName are not read.
    		/// </summary>
    		public Task<WebCusGroup> MapAsync(string contextGuid, CusGroupBusiness source, WebCusGroup destination = null, string tranName = "", CancellationToken token = default)
			{
				try
				{
					// A null source returns a completed null result without touching a supplied
					// destination.
					if (source == null) {
    					destination = null;
    					return Task.FromResult(destination);
    				}
    				if (destination == null) {
				    	destination = new WebCusGroup();
				    }
					destination.Guid = source.Guid;
					destination.Modified = source.Modified;
					destination.Description = source.Description;
					destination.Name = source.Name;
					destination.Special = source.Special;
					destination.Status = source.Status;
					destination.MoeinDefaultGuid = source.MoeinDefaultGuid;
					destination.TafsilGroupGuid = source.TafsilGroupGuid;
					destination.ServerStatus = source.ServerStatus;
					destination.DeliveryId = source.DeliveryId;
					destination.DeliveryMessage = source.DeliveryMessage;
					destination.DeliveryShortMessage = source.DeliveryShortMessage;
					destination.HostRefrenced = source.HostRefrenced;
					destination.DeliveryDate = source.DeliveryDate;
				}
				catch (Exception ex)
				{
					// The method runs synchronously, so the logged and rethrown exception reaches
					// the caller at the call, with its stack trace intact.
					Log.Error(ex, "");
					throw;
				}
				return Task.FromResult(destination);
			}

		    /// <summary>
		    /// This overload and the business-to-business list overload both take
		    /// IEnumerable&lt;CusGroupBusiness&gt;, so calling either without a typed destination
		    /// list is ambiguous. The same holds for the two MapAsync overloads that take a
		    /// CusGroupBusiness source.
		    /// </summary>
		    public Task<List<WebCusGroup>> MapListAsync(string contextGuid, IEnumerable<CusGroupBusiness> source, List<WebCusGroup> destination = null, string tranName = "", CancellationToken token = default)
		    {
				return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName: tranName);
		    }

        	/// <summary>
        	/// Business to business. It copies into a new CusGroupBusiness made with contextGuid,
        	/// or into the supplied one, and returns that object.
        	/// </summary>
        	public Task<CusGroupBusiness> MapAsync(string contextGuid, CusGroupBusiness source, CusGroupBusiness destination = null, string tranName = "", CancellationToken token = default)
			{
				try
				{
					if (source == null) {
    					destination = null;
    					return Task.FromResult(destination);
    				}
    				if (destination == null) {
				    	destination = new CusGroupBusiness(contextGuid);
				    }
					// This is assigned even for a reused destination, so a group copied from
					// context A with contextGuid B ends up in B. New objects also get it through
					// the constructor.
					destination.ContextGuid = contextGuid;
					destination.Guid = source.Guid;
					destination.Modified = source.Modified;
					destination.Description = source.Description;
					destination.Name = source.Name;
					destination.Special = source.Special;
					destination.Status = source.Status;
					destination.MoeinDefaultGuid = source.MoeinDefaultGuid;
					destination.TafsilGroupGuid = source.TafsilGroupGuid;
					destination.ServerStatus = source.ServerStatus;
					destination.DeliveryId = source.DeliveryId;
					destination.DeliveryMessage = source.DeliveryMessage;
					destination.DeliveryShortMessage = source.DeliveryShortMessage;
					destination.HostRefrenced = source.HostRefrenced;
					destination.DeliveryDate = source.DeliveryDate;
				}
				catch (Exception ex)
				{
					Log.Error(ex, "");
					throw;
				}
				return Task.FromResult(destination);
			}

		    public Task<List<CusGroupBusiness>> MapListAsync(string contextGuid, IEnumerable<CusGroupBusiness> source, List<CusGroupBusiness> destination = null, string tranName = "", CancellationToken token = default)
		    {
				return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName: tranName);
		    }

			/// <summary>
			/// Web to business. The context can only come from the argument, since nothing is taken
			/// from the web entity for it.
			/// </summary>
			public Task<CusGroupBusiness> MapAsync(string contextGuid, WebCusGroup source, CusGroupBusiness destination = null, string tranName = "", CancellationToken token = default)
			{
				try
				{
					if (source == null) {
    					destination = null;
    					return Task.FromResult(destination);
    				}
    				if (destination == null) {
				    	destination = new CusGroupBusiness(contextGuid);
				    }
					destination.ContextGuid = contextGuid;
					destination.Guid = source.Guid;
					destination.Modified = source.Modified;
					destination.Description = source.Description;
					destination.Name = source.Name;
					destination.Special = source.Special;
					destination.Status = source.Status;
					destination.MoeinDefaultGuid = source.MoeinDefaultGuid;
					destination.TafsilGroupGuid = source.TafsilGroupGuid;
					destination.ServerStatus = source.ServerStatus;
					destination.DeliveryId = source.DeliveryId;
					destination.DeliveryMessage = source.DeliveryMessage;
					destination.DeliveryShortMessage = source.DeliveryShortMessage;
					destination.HostRefrenced = source.HostRefrenced;
					destination.DeliveryDate = source.DeliveryDate;
				}
				catch (Exception ex)
				{
					Log.Error(ex, "");
					throw;
				}
				return Task.FromResult(destination);
			}

		    /// <summary>
		    /// The per-item mapping is the MapAsync above; list handling is left to
		    /// MapperUtilities.
		    /// </summary>
		    public Task<List<CusGroupBusiness>> MapListAsync(string contextGuid, IEnumerable<WebCusGroup> source, List<CusGroupBusiness> destination = null, string tranName = "", CancellationToken token = default)
		    {
				return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName: tranName);
		    }
    }
}
