/*
 * Copies customer-card fields between CusCardBusiness and WebCusCard in three directions: business
 * to web, business to business, and web to business. Each MapAsync does the whole copy
 * synchronously and returns a task that is already complete. Each MapListAsync passes a sequence
 * to MapperUtilities.MapListAsync, with this mapper as the item converter. Only business results
 * are tied to the caller's contextGuid. The class holds no fields, so the shared Instance can
 * serve every caller.
 */
using EntityCache.Business.Customers;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace EntityCache.Mapping.BusinessMappers.Customer
{
    public class CusCardMapper : IItemAsyncMapper<CusCardBusiness, WebCusCard>
    	, IItemAsyncMapper<CusCardBusiness, CusCardBusiness>
    	, IItemAsyncMapper<WebCusCard, CusCardBusiness>
    {
    		/// <summary>
    		/// Built when the type is initialised; the private setter stops callers from swapping
    		/// it out.
    		/// </summary>
    		public static CusCardMapper Instance {get; private set;} = new CusCardMapper();

    		/// <summary>
    		/// Business to web. A supplied destination is overwritten in place and returned, so any
    		/// of its members not copied below keep their old values. The business-to-business
    		/// overload has the same first two parameter types, so a call that omits destination or
    		/// passes a bare null is ambiguous and will not compile.
    		/// </summary>
    		public Task<WebCusCard> MapAsync(string contextGuid, CusCardBusiness source, WebCusCard destination = null, string tranName = "", CancellationToken token = default)
			{
				try
				{
					// A null source gives a completed task holding null, and the caller's own
					// destination object is not touched.
					if (source == null) {
    					destination = null;
    					return Task.FromResult(destination);
    				}
    				if (destination == null) {
				    	destination = new WebCusCard();
				    }
					destination.Guid = source.Guid;
					destination.Modified = source.Modified;
					destination.CusGuid = source.CusGuid;
					destination.CardName = source.CardName;
					destination.CardNo = source.CardNo;
					destination.Status = source.Status;
					destination.Pass = source.Pass;
					destination.DateStart = source.DateStart;
					destination.DateExpire = source.DateExpire;
					destination.Description = source.Description;
				}
				catch (Exception ex)
				{
					// This is not an async method, so a copy failure surfaces as an exception at
					// the call itself, not as a faulted task. After logging, throw; keeps the
					// original stack trace.
					Log.Error(ex, "");
					throw;
				}
				return Task.FromResult(destination);
			}

		    /// <summary>
		    /// Everything beyond the per-item copy, including how a supplied destination list is
		    /// used, is left to MapperUtilities.MapListAsync.
		    /// </summary>
		    public Task<List<WebCusCard>> MapListAsync(string contextGuid, IEnumerable<CusCardBusiness> source, List<WebCusCard> destination = null, string tranName = "", CancellationToken token = default)
		    {
				return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName: tranName);
		    }

        	public Task<CusCardBusiness> MapAsync(string contextGuid, CusCardBusiness source, CusCardBusiness destination = null, string tranName = "", CancellationToken token = default)
			{
				try
				{
					if (source == null) {
    					destination = null;
    					return Task.FromResult(destination);
    				}
    				if (destination == null) {
				    	destination = new CusCardBusiness(contextGuid);
				    }
					destination.Guid = source.Guid;
					destination.Modified = source.Modified;
					destination.CusGuid = source.CusGuid;
					destination.CardName = source.CardName;
					destination.CardNo = source.CardNo;
					destination.Status = source.Status;
					destination.Pass = source.Pass;
					destination.DateStart = source.DateStart;
					destination.DateExpire = source.DateExpire;
					destination.Description = source.Description;
					// New objects already got contextGuid through the constructor; this line is
					// what rebinds a reused destination. For example, copying a card bound to
					// context A with contextGuid B yields a card bound to B.
					destination.ContextGuid = contextGuid;
				}
				catch (Exception ex)
				{
					Log.Error(ex, "");
					throw;
				}
				return Task.FromResult(destination);
			}

		    public Task<List<CusCardBusiness>> MapListAsync(string contextGuid, IEnumerable<CusCardBusiness> source, List<CusCardBusiness> destination = null, string tranName = "", CancellationToken token = default)
		    {
				return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName: tranName);
		    }

			/// <summary>
			/// Web to business. Nothing is read from WebCusCard for the context, so the result's
			/// ContextGuid comes only from the argument.
			/// </summary>
			public Task<CusCardBusiness> MapAsync(string contextGuid, WebCusCard source, CusCardBusiness destination = null, string tranName = "", CancellationToken token = default)
			{
				try
				{
					if (source == null) {
    					destination = null;
    					return Task.FromResult(destination);
    				}
    				if (destination == null) {
				    	destination = new CusCardBusiness(contextGuid);
				    }
					destination.Guid = source.Guid;
					destination.Modified = source.Modified;
					destination.CusGuid = source.CusGuid;
					destination.CardName = source.CardName;
					destination.CardNo = source.CardNo;
					destination.Status = source.Status;
					destination.Pass = source.Pass;
					destination.DateStart = source.DateStart;
					destination.DateExpire = source.DateExpire;
					destination.Description = source.Description;
					destination.ContextGuid = contextGuid;
				}
				catch (Exception ex)
				{
					Log.Error(ex, "");
					throw;
				}
				return Task.FromResult(destination);
			}

		    public Task<List<CusCardBusiness>> MapListAsync(string contextGuid, IEnumerable<WebCusCard> source, List<CusCardBusiness> destination = null, string tranName = "", CancellationToken token = default)
		    {
				return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName: tranName);
		    }
    }
}
