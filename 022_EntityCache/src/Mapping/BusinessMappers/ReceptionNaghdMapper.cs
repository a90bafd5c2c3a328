/*
 * Copies ReceptionNaghd records between ReceptionNaghdBusiness and WebReceptionNaghd in three
 * directions: business to web, business to business, and web to business. Each single-item
 * MapAsync fills the destination the caller supplies, or creates one, and returns it as an already
 * completed task, so nothing runs asynchronously. The list overloads pass each collection and this
 * mapper to MapperUtilities.MapListAsync, which reaches the per-item method for the matching pair.
 * The two business-bound directions stamp the caller's contextGuid and set Price and Ordinal
 * through setter methods instead of plain assignment.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers;

public class ReceptionNaghdMapper :
	IItemAsyncMapper<Business.ReceptionNaghdBusiness, WebReceptionNaghd>,
	IItemAsyncMapper<Business.ReceptionNaghdBusiness, Business.ReceptionNaghdBusiness>,
	IItemAsyncMapper<WebReceptionNaghd, Business.ReceptionNaghdBusiness>
{
	/// <summary>
	/// Shared instance. The class has no fields, so one object serves every caller, and only the
	/// class itself can replace it.
	/// </summary>
	public static ReceptionNaghdMapper Instance { get; private set; } = new ReceptionNaghdMapper();

	/// <summary>
	/// Business to web. A supplied destination is reused, so members not listed here keep their
	/// values, and the same instance is returned.
	/// </summary>
	public Task<WebReceptionNaghd> MapAsync(string contextGuid, Business.ReceptionNaghdBusiness source, WebReceptionNaghd destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
	{
		try
		{
			// A null source yields a null result even when a destination was passed, and the
			// passed object is left untouched.
			if (source == null)
			{
				destination = null;
				return Task.FromResult(destination);
			}
			destination ??= new WebReceptionNaghd();
			destination.Guid = source.Guid;
			destination.Modified = source.Modified;
			destination.DateM = source.DateM;
			// DateUtc is copied as stored here, while the web-to-business direction recomputes it
			// from DateM.
			destination.DateUtc = source.DateUtc;
			destination.MasterGuid = source.MasterGuid;
			destination.Description = source.Description;
			destination.Price = source.Price;
			destination.TafsilGuid = source.TafsilGuid;
			destination.MoeinGuid = source.MoeinGuid;
			destination.DecimalGuid = source.DecimalGuid;
			destination.Ordinal = source.Ordinal;
			return Task.FromResult(destination);
		}
		catch (Exception ex)
		{
			// Failures are logged with an empty message and rethrown. The method is not async, so
			// the exception reaches the caller directly rather than inside a faulted task.
			Log.Error(ex, "");
			throw;
		}
	}

	public Task<List<WebReceptionNaghd>> MapListAsync(string contextGuid, IEnumerable<Business.ReceptionNaghdBusiness> source, List<WebReceptionNaghd> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
	{
		// Type inference from the source and destination types picks the business-to-web interface
		// of this object, so each item goes through the MapAsync above.
		return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
	}

	public Task<Business.ReceptionNaghdBusiness> MapAsync(string contextGuid, Business.ReceptionNaghdBusiness source, Business.ReceptionNaghdBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
	{
		try
		{
			if (source == null)
			{
				destination = null;
				return Task.FromResult(destination);
			}
			// A new instance gets contextGuid through its constructor. The next line sets it
			// again, which covers a destination passed in from another context.
			destination ??= new Business.ReceptionNaghdBusiness(contextGuid);
			destination.ContextGuid = contextGuid;
			destination.Guid = source.Guid;
			destination.Modified = source.Modified;
			destination.DateM = source.DateM;
			destination.MasterGuid = source.MasterGuid;
			destination.Description = source.Description;
			// Price and Ordinal go through SetPrice and SetOrdinal with EnSystem.wex rather than
			// through direct property sets.
			destination.SetPrice(EnSystem.wex, source.Price);
			destination.TafsilGuid = source.TafsilGuid;
			destination.MoeinGuid = source.MoeinGuid;
			destination.DecimalGuid = source.DecimalGuid;
			destination.SetOrdinal(EnSystem.wex, source.Ordinal);
			// DateUtc is copied here, unlike the web-to-business path, which derives it.
			destination.DateUtc = source.DateUtc;
			return Task.FromResult(destination);
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
			throw;
		}
	}

	public Task<List<Business.ReceptionNaghdBusiness>> MapListAsync(string contextGuid, IEnumerable<Business.ReceptionNaghdBusiness> source, List<Business.ReceptionNaghdBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
	{
		return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
	}

	public Task<Business.ReceptionNaghdBusiness> MapAsync(string contextGuid, WebReceptionNaghd source, Business.ReceptionNaghdBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
	{
		try
		{
			if (source == null)
			{
				destination = null;
				return Task.FromResult(destination);
			}
			destination ??= new Business.ReceptionNaghdBusiness(contextGuid);
			destination.ContextGuid = contextGuid;
			destination.Guid = source.Guid;
			destination.Modified = source.Modified;
			destination.DateM = source.DateM;
			// DateUtc is derived from DateM, not copied. For example, a DateM of 12:00 at a +03:30
			// offset becomes 08:30 UTC.
			destination.DateUtc = source.DateM.ToUniversalTime();
			destination.MasterGuid = source.MasterGuid;
			destination.Description = source.Description;
			destination.SetPrice(EnSystem.wex, source.Price);
			destination.TafsilGuid = source.TafsilGuid;
			destination.MoeinGuid = source.MoeinGuid;
			destination.DecimalGuid = source.DecimalGuid;
			destination.SetOrdinal(EnSystem.wex, source.Ordinal);
			return Task.FromResult(destination);
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
			throw;
		}
	}

	public Task<List<Business.ReceptionNaghdBusiness>> MapListAsync(string contextGuid, IEnumerable<WebReceptionNaghd> source, List<Business.ReceptionNaghdBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
	{
		// The destination list type selects the web-to-business overload for each element.
		return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
	}
}
