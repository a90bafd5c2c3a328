/*
 * Copies suggested bank accounts between SuggestedBankBusiness and WebSuggestedBank in three
 * directions, moving only Guid, Modified, ShobeCode, AccountNo and BankName. Each MapAsync writes
 * into a supplied destination or a new one and returns it as a completed task, giving null for a
 * null source. The list overloads pass the sequence and this mapper to
 * MapperUtilities.MapListAsync, which reaches the matching per-item MapAsync through the element
 * types. The results of the two business-bound directions carry the caller's contextGuid.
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

public class SuggestedBankMapper :
	IItemAsyncMapper<Business.SuggestedBankBusiness, WebSuggestedBank>,
	IItemAsyncMapper<Business.SuggestedBankBusiness, Business.SuggestedBankBusiness>,
	IItemAsyncMapper<WebSuggestedBank, Business.SuggestedBankBusiness>
{
	/// <summary>
	/// Shared instance. The mapper holds no state.
	/// </summary>
	public static SuggestedBankMapper Instance { get; private set; } = new SuggestedBankMapper();

	/// <summary>
	/// Business to web. Only five members are written, and any others on a supplied destination
	/// stay as they were.
	/// </summary>
	public Task<WebSuggestedBank> MapAsync(string contextGuid, Business.SuggestedBankBusiness source, WebSuggestedBank destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
	{
		try
		{
			// A null source yields null, and a supplied destination is left unchanged.
			if (source == null)
			{
				destination = null;
				return Task.FromResult(destination);
			}
			destination ??= new WebSuggestedBank();
			destination.Guid = source.Guid;
			destination.Modified = source.Modified;
			destination.ShobeCode = source.ShobeCode;
			destination.AccountNo = source.AccountNo;
			destination.BankName = source.BankName;
		}
		catch (Exception ex)
		{
			// Logged with an empty message and rethrown as it is.
			Log.Error(ex, "");
			throw;
		}
		// Reached only after the copy has succeeded.
		return Task.FromResult(destination);
	}

	public Task<List<WebSuggestedBank>> MapListAsync(string contextGuid, IEnumerable<Business.SuggestedBankBusiness> source, List<WebSuggestedBank> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
	{
		// The element and list types pick the business-to-web interface of this object.
		return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
	}

	public Task<Business.SuggestedBankBusiness> MapAsync(string contextGuid, Business.SuggestedBankBusiness source, Business.SuggestedBankBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
	{
		try
		{
			if (source == null)
			{
				destination = null;
				return Task.FromResult(destination);
			}
			// A new object receives contextGuid through its constructor, and the assignment after
			// it covers a reused destination.
			destination ??= new Business.SuggestedBankBusiness(contextGuid);
			destination.ContextGuid = contextGuid;
			destination.Guid = source.Guid;
			destination.Modified = source.Modified;
			destination.ShobeCode = source.ShobeCode;
			destination.AccountNo = source.AccountNo;
			destination.BankName = source.BankName;
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
			throw;
		}
		return Task.FromResult(destination);
	}

	public Task<List<Business.SuggestedBankBusiness>> MapListAsync(string contextGuid, IEnumerable<Business.SuggestedBankBusiness> source, List<Business.SuggestedBankBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
	{
		// Business to business, applied to each element.
		return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
	}

	public Task<Business.SuggestedBankBusiness> MapAsync(string contextGuid, WebSuggestedBank source, Business.SuggestedBankBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
	{
		try
		{
			if (source == null)
			{
				destination = null;
				return Task.FromResult(destination);
			}
			destination ??= new Business.SuggestedBankBusiness(contextGuid);
			// Also set on a supplied destination, so a copy from the web lands in the caller's
			// context.
			destination.ContextGuid = contextGuid;
			destination.Guid = source.Guid;
			destination.Modified = source.Modified;
			destination.ShobeCode = source.ShobeCode;
			destination.AccountNo = source.AccountNo;
			destination.BankName = source.BankName;
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
			throw;
		}
		return Task.FromResult(destination);
	}

	public Task<List<Business.SuggestedBankBusiness>> MapListAsync(string contextGuid, IEnumerable<WebSuggestedBank> source, List<Business.SuggestedBankBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
	{
		// Web to business, applied to each element.
		return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
	}
}
