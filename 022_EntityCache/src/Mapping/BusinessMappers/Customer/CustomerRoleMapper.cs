/*
 * Copies customer-role data between CustomerRoleBusiness and the WordPress-namespace
 * WebCustomerRole in three directions: web to business, business to business, and business to web.
 * Each MapAsync copies the same fourteen members, including WordPressName, PriceTypeGuid, MetaData
 * and the delivery and server status fields. The copy runs synchronously into a supplied or new
 * object and returns a completed task. Each MapListAsync hands a sequence to
 * MapperUtilities.MapListAsync with this mapper as the item converter. contextGuid reaches
 * business results only through the constructor.
 */
using EntityCache.Business.Customers;
using PacketParser.Entities.WordPress;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace EntityCache.Mapping.BusinessMappers.Customer
{
    public class CustomerRoleMapper : IItemAsyncMapper<WebCustomerRole, CustomerRoleBusiness>
    	, IItemAsyncMapper<CustomerRoleBusiness, CustomerRoleBusiness>
    	, IItemAsyncMapper<CustomerRoleBusiness, WebCustomerRole>
    {
    		/// <summary>
    		/// Shared instance set at type initialisation; the class keeps no fields, so calls
    		/// through it share no state.
    		/// </summary>
    		public static CustomerRoleMapper Instance {get; private set;} = new CustomerRoleMapper();

    		/// <summary>
    		/// Web to business. A new CustomerRoleBusiness gets contextGuid through its
    		/// constructor, but a supplied destination keeps whatever ContextGuid it already had,
    		/// since none is assigned below.
    		/// </summary>
    		public Task<CustomerRoleBusiness> MapAsync(string contextGuid, WebCustomerRole source, CustomerRoleBusiness destination = null, string tranName = "", CancellationToken token = default)
			{
				try
				{
					// A null source yields a completed null result, and any supplied destination
					// is left as it was.
					if (source == null) {
    					destination = null;
    					return Task.FromResult(destination);
    				}
    				if (destination == null) {
				    	destination = new CustomerRoleBusiness(contextGuid);
				    }
					destination.Guid = source.Guid;
					destination.Modified = source.Modified;
					destination.Name = source.Name;
					destination.WordPressName = source.WordPressName;
					destination.PriceTypeGuid = source.PriceTypeGuid;
					destination.Status = source.Status;
					destination.Description = source.Description;
					destination.MetaData = source.MetaData;
					destination.ServerStatus = source.ServerStatus;
					destination.DeliveryDate = source.DeliveryDate;
					destination.DeliveryId = source.DeliveryId;
					destination.DeliveryMessage = source.DeliveryMessage;
					destination.DeliveryShortMessage = source.DeliveryShortMessage;
					destination.HostRefrenced = source.HostRefrenced;
				}
				catch (Exception ex)
				{
					// The method is synchronous, so a failure while copying reaches the caller as
					// a thrown exception, logged and rethrown with its stack trace.
					Log.Error(ex, "");
					throw;
				}
				return Task.FromResult(destination);
			}

			/// <summary>
			/// Business to business. As with the web source, only a newly built destination picks
			/// up contextGuid, so a reused one stays in its original context. Without a typed
			/// destination this overload ties with the business-to-web one below.
			/// </summary>
			public Task<CustomerRoleBusiness> MapAsync(string contextGuid, CustomerRoleBusiness source, CustomerRoleBusiness destination = null, string tranName = "", CancellationToken token = default)
			{
				try
				{
					if (source == null) {
    					destination = null;
    					return Task.FromResult(destination);
    				}
    				if (destination == null) {
				    	destination = new CustomerRoleBusiness(contextGuid);
				    }
					destination.Guid = source.Guid;
					destination.Modified = source.Modified;
					destination.Name = source.Name;
					destination.WordPressName = source.WordPressName;
					destination.PriceTypeGuid = source.PriceTypeGuid;
					destination.Status = source.Status;
					destination.Description = source.Description;
					destination.MetaData = source.MetaData;
					destination.ServerStatus = source.ServerStatus;
					destination.DeliveryDate = source.DeliveryDate;
					destination.DeliveryId = source.DeliveryId;
					destination.DeliveryMessage = source.DeliveryMessage;
					destination.DeliveryShortMessage = source.DeliveryShortMessage;
					destination.HostRefrenced = source.HostRefrenced;
				}
				catch (Exception ex)
				{
					Log.Error(ex, "");
					throw;
				}
				return Task.FromResult(destination);
			}

			/// <summary>
			/// Business to web; contextGuid and tranName are not read. A supplied WebCustomerRole
			/// is updated in place and returned, and members not listed keep their values.
			/// </summary>
			public Task<WebCustomerRole> MapAsync(string contextGuid, CustomerRoleBusiness source, WebCustomerRole destination = null, string tranName = "", CancellationToken token = default)
			{
				try
				{
					if (source == null) {
    					destination = null;
    					return Task.FromResult(destination);
    				}
    				if (destination == null) {
				    	destination = new WebCustomerRole();
				    }
					destination.Guid = source.Guid;
					destination.Modified = source.Modified;
					destination.Name = source.Name;
					destination.WordPressName = source.WordPressName;
					destination.PriceTypeGuid = source.PriceTypeGuid;
					destination.Status = source.Status;
					destination.Description = source.Description;
					destination.MetaData = source.MetaData;
					destination.ServerStatus = source.ServerStatus;
					destination.DeliveryDate = source.DeliveryDate;
					destination.DeliveryId = source.DeliveryId;
					destination.DeliveryMessage = source.DeliveryMessage;
					destination.DeliveryShortMessage = source.DeliveryShortMessage;
					destination.HostRefrenced = source.HostRefrenced;
				}
				catch (Exception ex)
				{
					Log.Error(ex, "");
					throw;
				}
				return Task.FromResult(destination);
			}


		    /// <summary>
		    /// List form of web to business, through MapperUtilities with this mapper as the item
		    /// converter.
		    /// </summary>
		    public Task<List<CustomerRoleBusiness>> MapListAsync(string contextGuid, IEnumerable<WebCustomerRole> source, List<CustomerRoleBusiness> destination = null, string tranName = "", CancellationToken token = default)
		    {
				return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName: tranName);
		    }

		    /// <summary>
		    /// This overload and the one below both take IEnumerable&lt;CustomerRoleBusiness&gt;,
		    /// so a call without a typed destination list cannot be resolved.
		    /// </summary>
		    public Task<List<CustomerRoleBusiness>> MapListAsync(string contextGuid, IEnumerable<CustomerRoleBusiness> source, List<CustomerRoleBusiness> destination = null, string tranName = "", CancellationToken token = default)
		    {
				return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName: tranName);
		    }

		    /// <summary>
		    /// Business-to-web list form; like the others, it leaves list handling to
		    /// MapperUtilities.
		    /// </summary>
		    public Task<List<WebCustomerRole>> MapListAsync(string contextGuid, IEnumerable<CustomerRoleBusiness> source, List<WebCustomerRole> destination = null, string tranName = "", CancellationToken token = default)
		    {
				return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName: tranName);
		    }
    }
}
