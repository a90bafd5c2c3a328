/*
 * Transfers Send2Friend records between Send2FriendBusiness and WebSend2Friend in three
 * directions. Every direction copies the same set of members as they are, from CustomerGuid and
 * the contact details through SmsId, SmsSt and Type, and converts none of them. Each MapAsync
 * reuses a given destination or creates one, returns it through an already completed task, and
 * gives null for a null source. List mapping goes through MapperUtilities.MapListAsync, which
 * receives this mapper and reaches the matching per-item MapAsync by the element types. Both
 * business-bound directions stamp their result with the caller's contextGuid.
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

public class Send2FriendMapper :
	IItemAsyncMapper<Business.Send2FriendBusiness, WebSend2Friend>,
	IItemAsyncMapper<Business.Send2FriendBusiness, Business.Send2FriendBusiness>,
	IItemAsyncMapper<WebSend2Friend, Business.Send2FriendBusiness>
{
	/// <summary>
	/// Shared instance. Nothing is stored on it, so one object serves all callers.
	/// </summary>
	public static Send2FriendMapper Instance { get; private set; } = new Send2FriendMapper();

	/// <summary>
	/// Business to web. Members not listed below keep whatever a supplied destination already held.
	/// </summary>
	public Task<WebSend2Friend> MapAsync(string contextGuid, Business.Send2FriendBusiness source, WebSend2Friend destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
	{
		try
		{
			// Null in, null out. A destination passed with a null source is neither filled nor
			// returned.
			if (source == null)
			{
				destination = null;
				return Task.FromResult(destination);
			}
			// Creates the web entity only when none was supplied.
			destination ??= new WebSend2Friend();
			destination.Guid = source.Guid;
			destination.Modified = source.Modified;
			destination.CustomerGuid = source.CustomerGuid;
			destination.DateM = source.DateM;
			destination.Email = source.Email;
			destination.Family = source.Family;
			destination.Gender = source.Gender;
			destination.Ip = source.Ip;
			destination.Message = source.Message;
			destination.Mob = source.Mob;
			destination.Name = source.Name;
			destination.SmsId = source.SmsId;
			destination.SmsSt = source.SmsSt;
			destination.Type = source.Type;
		}
		catch (Exception ex)
		{
			// Logged with an empty message template, then rethrown. The method is not async, so
			// callers see a thrown exception rather than a faulted task.
			Log.Error(ex, "");
			throw;
		}
		// Runs only when the copy has finished, because the null case returned earlier.
		return Task.FromResult(destination);
	}

	public Task<List<WebSend2Friend>> MapListAsync(string contextGuid, IEnumerable<Business.Send2FriendBusiness> source, List<WebSend2Friend> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
	{
		// The element and list types select the business-to-web interface of this object.
		return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
	}

	public Task<Business.Send2FriendBusiness> MapAsync(string contextGuid, Business.Send2FriendBusiness source, Business.Send2FriendBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
	{
		try
		{
			if (source == null)
			{
				destination = null;
				return Task.FromResult(destination);
			}
			// A new instance gets contextGuid from its constructor, and the next assignment moves
			// a reused destination into the same context.
			destination ??= new Business.Send2FriendBusiness(contextGuid);
			destination.ContextGuid = contextGuid;
			destination.Guid = source.Guid;
			destination.Modified = source.Modified;
			destination.CustomerGuid = source.CustomerGuid;
			destination.DateM = source.DateM;
			destination.Email = source.Email;
			destination.Family = source.Family;
			destination.Gender = source.Gender;
			destination.Ip = source.Ip;
			destination.Message = source.Message;
			destination.Mob = source.Mob;
			destination.Name = source.Name;
			destination.SmsId = source.SmsId;
			destination.SmsSt = source.SmsSt;
			destination.Type = source.Type;
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
			throw;
		}
		return Task.FromResult(destination);
	}

	public Task<List<Business.Send2FriendBusiness>> MapListAsync(string contextGuid, IEnumerable<Business.Send2FriendBusiness> source, List<Business.Send2FriendBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
	{
		// Business to business, applied to each element.
		return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
	}

	public Task<Business.Send2FriendBusiness> MapAsync(string contextGuid, WebSend2Friend source, Business.Send2FriendBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
	{
		try
		{
			if (source == null)
			{
				destination = null;
				return Task.FromResult(destination);
			}
			// Both business-bound directions set ContextGuid after this line, so either path ends
			// in the caller's context.
			destination ??= new Business.Send2FriendBusiness(contextGuid);
			destination.ContextGuid = contextGuid;
			destination.Guid = source.Guid;
			destination.Modified = source.Modified;
			destination.CustomerGuid = source.CustomerGuid;
			destination.DateM = source.DateM;
			destination.Email = source.Email;
			destination.Family = source.Family;
			destination.Gender = source.Gender;
			destination.Ip = source.Ip;
			destination.Message = source.Message;
			destination.Mob = source.Mob;
			destination.Name = source.Name;
			destination.SmsId = source.SmsId;
			destination.SmsSt = source.SmsSt;
			destination.Type = source.Type;
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
			throw;
		}
		return Task.FromResult(destination);
	}

	public Task<List<Business.Send2FriendBusiness>> MapListAsync(string contextGuid, IEnumerable<WebSend2Friend> source, List<Business.Send2FriendBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
	{
		// Web to business, applied to each element.
		return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
	}
}
