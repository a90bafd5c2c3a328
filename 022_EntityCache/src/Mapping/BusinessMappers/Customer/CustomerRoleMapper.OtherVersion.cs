/*
 * Copies customer-role data field by field between the web entity `WebCustomerRole` and the
 * business object `CustomerRoleBusiness`, in both directions and also from one business object to
 * another. Each item overload follows the same steps: a null source yields null, a missing
 * destination is created, the same fourteen properties are assigned, and any exception is logged
 * through Serilog and rethrown. The list overloads hand the whole collection to
 * `MapperUtilities.MapListAsync` with this mapper as the item mapper. The mapper has no instance
 * fields, so the shared `Instance` can serve any caller.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities.WordPress;
using PacketParser.Mapping;
using Serilog;

using EntityCache.Business.Customers;

namespace EntityCache.Mapping.BusinessMappers.Customer
{
	/// <summary>
	/// One class implements three item-mapper interfaces. The C# compiler selects the `MapAsync`
	/// overload from the static types of the source and destination arguments.
	/// </summary>
	public class CustomerRoleMapper :
		IItemAsyncMapper<WebCustomerRole, CustomerRoleBusiness>
		, IItemAsyncMapper<CustomerRoleBusiness, CustomerRoleBusiness>
		, IItemAsyncMapper<CustomerRoleBusiness, WebCustomerRole>
	{
		// Use Instance.MapAsync etc.
		public static CustomerRoleMapper Instance { get; private set; } = new CustomerRoleMapper();

		/// <summary>
		/// Fills a business object from a web role and returns it in an already-completed task. No
		/// work is awaited, so an exception escapes the call itself instead of appearing as a
		/// faulted task.
		/// </summary>
		public Task<CustomerRoleBusiness> MapAsync(string contextGuid, WebCustomerRole source
			, CustomerRoleBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
		{
			try
			{
				// A null source yields a null result even when the caller passed a destination;
				// that destination is left untouched.
				if (source == null)
				{
					destination = null;
					return Task.FromResult(destination);
				}
				// `contextGuid` is used only here, to build a new business object. An existing
				// destination keeps the context it already had.
				if (destination == null)
				{
					destination = new CustomerRoleBusiness(contextGuid);
				}
				// The target keeps the source's `Guid`, so both objects carry the same identity
				// after mapping.
				destination.Guid = source.Guid;
				destination.Modified = source.Modified;
				destination.Name = source.Name;
				destination.WordPressName = source.WordPressName;
				destination.PriceType = source.PriceType;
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
				// The exception is logged with an empty message template, and the bare `throw`
				// rethrows it with its original stack trace.
				Log.Error(ex, "");
				throw;
			}

			return Task.FromResult(destination);
		}

		/// <summary>
		/// Copies one business object onto another, or onto a new one built with `contextGuid`. The
		/// result shares the source's `Guid` and all other listed properties, and properties
		/// outside the list keep their current values.
		/// </summary>
		public Task<CustomerRoleBusiness> MapAsync(string contextGuid, CustomerRoleBusiness source,
			CustomerRoleBusiness destination = null, string tranName = "",
			CancellationToken token = default(CancellationToken))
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
					destination = new CustomerRoleBusiness(contextGuid);
				}
				destination.Guid = source.Guid;
				destination.Modified = source.Modified;
				destination.Name = source.Name;
				destination.WordPressName = source.WordPressName;
				destination.PriceType = source.PriceType;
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
		/// Business to web direction. A new `WebCustomerRole` is created without any context
		/// argument, so `contextGuid` has no effect in this overload.
		/// </summary>
		public Task<WebCustomerRole> MapAsync(string contextGuid, CustomerRoleBusiness source,
			WebCustomerRole destination = null, string tranName = "",
			CancellationToken token = default(CancellationToken))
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
					destination = new WebCustomerRole();
				}
				destination.Guid = source.Guid;
				destination.Modified = source.Modified;
				destination.Name = source.Name;
				destination.WordPressName = source.WordPressName;
				destination.PriceType = source.PriceType;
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
		/// Maps a sequence of web roles by passing it to `MapperUtilities.MapListAsync` along with
		/// this mapper, the optional destination list, `tranName` and the literal 20. That helper
		/// decides how the elements are processed.
		/// </summary>
		public Task<List<CustomerRoleBusiness>> MapListAsync(string contextGuid,
			IEnumerable<WebCustomerRole> source,
			List<CustomerRoleBusiness> destination = null,
			string tranName = "", CancellationToken token = default(CancellationToken))
		{
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
		}

		public Task<List<CustomerRoleBusiness>> MapListAsync(string contextGuid,
			IEnumerable<CustomerRoleBusiness> source,
			List<CustomerRoleBusiness> destination = null,
			string tranName = "", CancellationToken token = default(CancellationToken))
		{
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
		}

		/// <summary>
		/// Business to web list mapping, using the same shared helper and the same arguments as the
		/// two list overloads above.
		/// </summary>
		public Task<List<WebCustomerRole>> MapListAsync(string contextGuid,
			IEnumerable<CustomerRoleBusiness> source,
			List<WebCustomerRole> destination = null,
			string tranName = "", CancellationToken token = default(CancellationToken))
		{
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
		}
	}
}
