/*
 * Maps suggested bank account records between SuggestedBankBusiness and WebSuggestedBank in three
 * directions, copying Guid, Modified, ShobeCode, AccountNo and BankName unchanged. Each MapAsync
 * does its work synchronously and returns Task.FromResult over the caller's destination or a new
 * object, or over null when the source is null. The MapListAsync overloads call the MapListAsync
 * extension on the source. They use explicit type arguments and cast this to one IItemAsyncMapper
 * interface to fix which per-item MapAsync runs. Both business-bound directions assign the
 * caller's contextGuid, and exceptions are logged through Serilog and rethrown.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Collections;
using System.Collections.Generic;
using PacketParser.Mapping;
using PacketParser.Entities;
using EntityCache.Business;
using System.Runtime.CompilerServices;
using System;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers
{
	public class SuggestedBankMapper : IItemAsyncMapper<SuggestedBankBusiness, WebSuggestedBank>, IItemAsyncMapper<SuggestedBankBusiness, SuggestedBankBusiness>, IItemAsyncMapper<WebSuggestedBank, SuggestedBankBusiness>
	{
		/// <summary>
		/// Shared instance with no fields.
		/// </summary>
		public static SuggestedBankMapper Instance { get; private set; } = new SuggestedBankMapper();
		/// <summary>
		/// Business to web. The default new CancellationToken() is the same as
		/// default(CancellationToken).
		/// </summary>
		public Task<WebSuggestedBank> MapAsync(string contextGuid, SuggestedBankBusiness source, WebSuggestedBank destination = null, string tranName = "",CancellationToken token=new CancellationToken())
		{
			try
			{
				if (source == null)
				{
					destination = null;
					return Task.FromResult(destination);
				}
				// Reuses a supplied destination, so the caller gets back the object it passed in.
				if (destination == null) destination = new WebSuggestedBank();
				destination.Guid=source.Guid;
				destination.Modified=source.Modified;
				destination.ShobeCode=source.ShobeCode;
				destination.AccountNo=source.AccountNo;
				destination.BankName=source.BankName;
			}
			catch (Exception ex)
			{
				// Uses an empty message template and rethrows the original exception
				// synchronously, not as a faulted task.
				Log.Error(ex, "");
				throw ;
			}
			return Task.FromResult(destination);
		}
		public Task<List<WebSuggestedBank>> MapListAsync(string contextGuid, IEnumerable<SuggestedBankBusiness> source, List<WebSuggestedBank> destination = null, string tranName = "",CancellationToken token=new CancellationToken())
		{
			// Routes each element through the business-to-web MapAsync.
			return source.MapListAsync<SuggestedBankBusiness, WebSuggestedBank>(contextGuid, (IItemAsyncMapper<SuggestedBankBusiness, WebSuggestedBank>)this, destination, tranName, 20);
		}


		public Task<SuggestedBankBusiness> MapAsync(string contextGuid, SuggestedBankBusiness source, SuggestedBankBusiness destination = null, string tranName = "",CancellationToken token=new CancellationToken())
		{
			try
			{
				if (source == null)
				{
					destination = null;
					return Task.FromResult(destination);
				}
				// The constructor sets contextGuid on a new object, and the next line sets it on a
				// reused one.
				if (destination == null) destination = new SuggestedBankBusiness(contextGuid);
				destination.ContextGuid=contextGuid;
				destination.Guid=source.Guid;
				destination.Modified=source.Modified;
				destination.ShobeCode=source.ShobeCode;
				destination.AccountNo=source.AccountNo;
				destination.BankName=source.BankName;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw ;
			}
			return Task.FromResult(destination);
		}
		public Task<List<SuggestedBankBusiness>> MapListAsync(string contextGuid, IEnumerable<SuggestedBankBusiness> source, List<SuggestedBankBusiness> destination = null, string tranName = "",CancellationToken token=new CancellationToken())
		{
			// Business to business, applied to each element.
			return source.MapListAsync<SuggestedBankBusiness, SuggestedBankBusiness>(contextGuid, (IItemAsyncMapper<SuggestedBankBusiness, SuggestedBankBusiness>)this, destination, tranName, 20);
		}


		public Task<SuggestedBankBusiness> MapAsync(string contextGuid, WebSuggestedBank source, SuggestedBankBusiness destination = null, string tranName = "",CancellationToken token=new CancellationToken())
		{
			try
			{
				if (source == null)
				{
					destination = null;
					return Task.FromResult(destination);
				}
				if (destination == null) destination = new SuggestedBankBusiness(contextGuid);
				// Also applied to a supplied destination, so the result takes the caller's
				// context.
				destination.ContextGuid=contextGuid;
				destination.Guid=source.Guid;
				destination.Modified=source.Modified;
				destination.ShobeCode=source.ShobeCode;
				destination.AccountNo=source.AccountNo;
				destination.BankName=source.BankName;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw ;
			}
			return Task.FromResult(destination);
		}
		public Task<List<SuggestedBankBusiness>> MapListAsync(string contextGuid, IEnumerable<WebSuggestedBank> source, List<SuggestedBankBusiness> destination = null, string tranName = "",CancellationToken token=new CancellationToken())
		{
			// Web to business, applied to each element.
			return source.MapListAsync<WebSuggestedBank, SuggestedBankBusiness>(contextGuid, (IItemAsyncMapper<WebSuggestedBank, SuggestedBankBusiness>)this, destination, tranName, 20);
		}


	}
}
