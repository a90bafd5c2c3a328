/*
 * Copies ReceptionNaghd fields between the web entity and the business entity in three directions:
 * business to web, business to business, and web to business. One shared static instance serves
 * all three mappings. Each item mapper runs synchronously and wraps its result in a completed
 * task. Each list method passes its collection to a MapListAsync extension along with this
 * instance cast to the matching interface, and that extension is given this object as the per-item
 * mapper.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Collections;
using System.Collections.Generic;
using PacketParser.Mapping;
using PacketParser.Entities;
using EntityCache.Business;
using System.Runtime.CompilerServices;
using UtilityLibrary.Tools;
using System;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers
{
	public class ReceptionNaghdMapper : IItemAsyncMapper<ReceptionNaghdBusiness, WebReceptionNaghd>, IItemAsyncMapper<ReceptionNaghdBusiness, ReceptionNaghdBusiness>, IItemAsyncMapper<WebReceptionNaghd, ReceptionNaghdBusiness>
	{
		/// <summary>
		/// One instance is created when the type is first used, and the private setter stops
		/// outside code from replacing it.
		/// </summary>
		public static ReceptionNaghdMapper Instance { get; private set; } = new ReceptionNaghdMapper();
		public Task<WebReceptionNaghd> MapAsync(string contextGuid, ReceptionNaghdBusiness source, WebReceptionNaghd destination = null, string tranName = "",CancellationToken token=new CancellationToken())
		{
			try
			{
				// A null source gives back a completed task holding null rather than throwing, so
				// list mapping can pass nulls through.
				if (source == null)
				{
					destination = null;
					return Task.FromResult(destination);
				}
				// When a destination is supplied, it is overwritten in place and returned, so
				// callers that hold that reference see the new values.
				if (destination == null) destination = new WebReceptionNaghd();
				destination.Guid=source.Guid;
				destination.Modified=source.Modified;
				destination.DateM=source.DateM;
				destination.DateUtc=source.DateUtc;
				destination.MasterGuid=source.MasterGuid;
				destination.Description=source.Description;
				destination.Price=source.Price;
				destination.TafsilGuid=source.TafsilGuid;
				destination.MoeinGuid=source.MoeinGuid;
				destination.DecimalGuid=source.DecimalGuid;
				destination.Ordinal=source.Ordinal;
			}
			catch (Exception ex)
			{
				// The exception is logged with an empty message, and the bare throw rethrows it
				// with its original stack trace.
				Log.Error(ex, "");
				throw ;
			}
			return Task.FromResult(destination);
		}
		public Task<List<WebReceptionNaghd>> MapListAsync(string contextGuid, IEnumerable<ReceptionNaghdBusiness> source, List<WebReceptionNaghd> destination = null, string tranName = "",CancellationToken token=new CancellationToken())
		{
			// The cast picks one of the three implemented interfaces, so the extension calls the
			// business-to-web item mapper for each element; 20 is passed through unchanged.
			return source.MapListAsync<ReceptionNaghdBusiness, WebReceptionNaghd>(contextGuid, (IItemAsyncMapper<ReceptionNaghdBusiness, WebReceptionNaghd>)this, destination, tranName, 20);
		}


		public Task<ReceptionNaghdBusiness> MapAsync(string contextGuid, ReceptionNaghdBusiness source, ReceptionNaghdBusiness destination = null, string tranName = "",CancellationToken token=new CancellationToken())
		{
			try
			{
				if (source == null)
				{
					destination = null;
					return Task.FromResult(destination);
				}
				if (destination == null) destination = new ReceptionNaghdBusiness(contextGuid);
				// ContextGuid is set again even after the constructor call, so a reused
				// destination also takes on the caller's context.
				destination.ContextGuid=contextGuid;
				destination.Guid=source.Guid;
				destination.Modified=source.Modified;
				destination.DateM=source.DateM;
				destination.MasterGuid=source.MasterGuid;
				destination.Description=source.Description;
				// Price and Ordinal go through setter methods that take EnSystem._200 instead of
				// plain property assignment, unlike the web destination.
				destination.SetPrice(PacketParser.Entities.EnSystem._200,source.Price);
				destination.TafsilGuid=source.TafsilGuid;
				destination.MoeinGuid=source.MoeinGuid;
				destination.DecimalGuid=source.DecimalGuid;
				destination.SetOrdinal(PacketParser.Entities.EnSystem._200,source.Ordinal);
				// Here DateUtc is copied as-is from the source business object.
				destination.DateUtc=source.DateUtc;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw ;
			}
			return Task.FromResult(destination);
		}
		public Task<List<ReceptionNaghdBusiness>> MapListAsync(string contextGuid, IEnumerable<ReceptionNaghdBusiness> source, List<ReceptionNaghdBusiness> destination = null, string tranName = "",CancellationToken token=new CancellationToken())
		{
			// Same pattern as the other list methods, with the business-to-business interface
			// chosen by the cast.
			return source.MapListAsync<ReceptionNaghdBusiness, ReceptionNaghdBusiness>(contextGuid, (IItemAsyncMapper<ReceptionNaghdBusiness, ReceptionNaghdBusiness>)this, destination, tranName, 20);
		}


		public Task<ReceptionNaghdBusiness> MapAsync(string contextGuid, WebReceptionNaghd source, ReceptionNaghdBusiness destination = null, string tranName = "",CancellationToken token=new CancellationToken())
		{
			try
			{
				if (source == null)
				{
					destination = null;
					return Task.FromResult(destination);
				}
				if (destination == null) destination = new ReceptionNaghdBusiness(contextGuid);
				destination.ContextGuid=contextGuid;
				destination.Guid=source.Guid;
				destination.Modified=source.Modified;
				destination.DateM=source.DateM;
				// DateUtc is derived from the source's DateM through ToUniversalTime, so any
				// DateUtc value on the web object is never read.
				destination.DateUtc=source.DateM.ToUniversalTime();
				destination.MasterGuid=source.MasterGuid;
				destination.Description=source.Description;
				destination.SetPrice(PacketParser.Entities.EnSystem._200,source.Price);
				destination.TafsilGuid=source.TafsilGuid;
				destination.MoeinGuid=source.MoeinGuid;
				destination.DecimalGuid=source.DecimalGuid;
				destination.SetOrdinal(PacketParser.Entities.EnSystem._200,source.Ordinal);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw ;
			}
			return Task.FromResult(destination);
		}
		public Task<List<ReceptionNaghdBusiness>> MapListAsync(string contextGuid, IEnumerable<WebReceptionNaghd> source, List<ReceptionNaghdBusiness> destination = null, string tranName = "",CancellationToken token=new CancellationToken())
		{
			// The web-to-business interface is chosen here, so each element goes through the item
			// mapper above.
			return source.MapListAsync<WebReceptionNaghd, ReceptionNaghdBusiness>(contextGuid, (IItemAsyncMapper<WebReceptionNaghd, ReceptionNaghdBusiness>)this, destination, tranName, 20);
		}


	}
}
