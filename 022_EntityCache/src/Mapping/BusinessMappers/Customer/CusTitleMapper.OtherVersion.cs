/*
 * Copies customer-title data between CusTitleBusiness and WebCusTitle: business to web, business
 * to business, and web to business. The MapAsync methods copy the same ten members, including
 * delivery and server status, synchronously into a supplied or new object and return a completed
 * task. The MapListAsync methods pass sequences to MapperUtilities.MapListAsync, with this mapper
 * as the item converter. Only business results carry the caller's contextGuid.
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
    public class CusTitleMapper : IItemAsyncMapper<CusTitleBusiness, WebCusTitle>
    	, IItemAsyncMapper<CusTitleBusiness, CusTitleBusiness>
    	, IItemAsyncMapper<WebCusTitle, CusTitleBusiness>
    {
    		/// <summary>
    		/// Shared instance built at type initialisation. The class has no fields, so sharing it
    		/// carries no state between calls.
    		/// </summary>
    		public static CusTitleMapper Instance {get; private set;} = new CusTitleMapper();

    		/// <summary>
    		/// Business to web; contextGuid and tranName are not read. A supplied destination is
    		/// filled in place and returned, keeping any members not listed below.
    		/// </summary>
    		public Task<WebCusTitle> MapAsync(string contextGuid, CusTitleBusiness source, WebCusTitle destination = null, string tranName = "", CancellationToken token = default)
			{
				try
				{
					// A null source yields a completed null result, and a supplied destination is
					// left unchanged.
					if (source == null) {
    					destination = null;
    					return Task.FromResult(destination);
    				}
    				if (destination == null) {
				    	destination = new WebCusTitle();
				    }
					destination.Guid = source.Guid;
					destination.Modified = source.Modified;
					destination.Name = source.Name;
					destination.Status = source.Status;
					destination.ServerStatus = source.ServerStatus;
					destination.DeliveryId = source.DeliveryId;
					destination.DeliveryMessage = source.DeliveryMessage;
					destination.DeliveryShortMessage = source.DeliveryShortMessage;
					destination.HostRefrenced = source.HostRefrenced;
					destination.DeliveryDate = source.DeliveryDate;
				}
				catch (Exception ex)
				{
					// The method is synchronous, so the rethrown exception hits the caller at the
					// call rather than at an await.
					Log.Error(ex, "");
					throw;
				}
				return Task.FromResult(destination);
			}

		    /// <summary>
		    /// List handling, including what is done with a supplied destination list, is left to
		    /// MapperUtilities.MapListAsync.
		    /// </summary>
		    public Task<List<WebCusTitle>> MapListAsync(string contextGuid, IEnumerable<CusTitleBusiness> source, List<WebCusTitle> destination = null, string tranName = "", CancellationToken token = default)
		    {
				return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName: tranName);
		    }

        	/// <summary>
        	/// Business to business. Its first two parameter types match the business-to-web
        	/// overload, so leaving destination out is ambiguous at compile time.
        	/// </summary>
        	public Task<CusTitleBusiness> MapAsync(string contextGuid, CusTitleBusiness source, CusTitleBusiness destination = null, string tranName = "", CancellationToken token = default)
			{
				try
				{
					if (source == null) {
    					destination = null;
    					return Task.FromResult(destination);
    				}
    				if (destination == null) {
				    	destination = new CusTitleBusiness(contextGuid);
				    }
					// This also applies to reused destinations: a title from context A copied with
					// contextGuid B ends up bound to B.
					destination.ContextGuid = contextGuid;
					destination.Guid = source.Guid;
					destination.Modified = source.Modified;
					destination.Name = source.Name;
					destination.Status = source.Status;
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
			/// Web to business; the argument is the only source of ContextGuid.
			/// </summary>
			public Task<CusTitleBusiness> MapAsync(string contextGuid, WebCusTitle source, CusTitleBusiness destination = null, string tranName = "", CancellationToken token = default)
			{
				try
				{
					if (source == null) {
    					destination = null;
    					return Task.FromResult(destination);
    				}
    				if (destination == null) {
				    	destination = new CusTitleBusiness(contextGuid);
				    }
					destination.ContextGuid = contextGuid;
					destination.Guid = source.Guid;
					destination.Modified = source.Modified;
					destination.Name = source.Name;
					destination.Status = source.Status;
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

		    public Task<List<CusTitleBusiness>> MapListAsync(string contextGuid, IEnumerable<WebCusTitle> source, List<CusTitleBusiness> destination = null, string tranName = "", CancellationToken token = default)
		    {
				return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName: tranName);
		    }

		    /// <summary>
		    /// The element type of source picks this overload over the web-source one. With a
		    /// CusTitleBusiness sequence it still ties with the business-to-web list overload
		    /// unless a typed destination list is given.
		    /// </summary>
		    public Task<List<CusTitleBusiness>> MapListAsync(string contextGuid, IEnumerable<CusTitleBusiness> source, List<CusTitleBusiness> destination = null, string tranName = "", CancellationToken token = default)
		    {
				return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName: tranName);
		    }
    }
}
