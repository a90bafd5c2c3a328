/*
 * Moves Send2Friend data between Send2FriendBusiness and WebSend2Friend in three directions,
 * copying each member unchanged. Each MapAsync fills the caller's destination or a new object and
 * returns it through Task.FromResult, so the work is finished before the task is handed back; a
 * null source returns null. For collections, each MapListAsync calls the MapListAsync extension on
 * the source with explicit type arguments and this cast to one IItemAsyncMapper interface, which
 * fixes the per-item overload used. Both directions that produce a business object assign the
 * caller's contextGuid. Failures are logged through Serilog and rethrown.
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
	public class Send2FriendMapper : IItemAsyncMapper<Send2FriendBusiness, WebSend2Friend>, IItemAsyncMapper<Send2FriendBusiness, Send2FriendBusiness>, IItemAsyncMapper<WebSend2Friend, Send2FriendBusiness>
	{
		/// <summary>
		/// One shared instance with no fields.
		/// </summary>
		public static Send2FriendMapper Instance { get; private set; } = new Send2FriendMapper();
		/// <summary>
		/// Business to web. The default new CancellationToken() equals default(CancellationToken).
		/// </summary>
		public Task<WebSend2Friend> MapAsync(string contextGuid, Send2FriendBusiness source, WebSend2Friend destination = null, string tranName = "",CancellationToken token=new CancellationToken())
		{
			try
			{
				// Returns null before anything is created or written, whatever destination was
				// passed.
				if (source == null)
				{
					destination = null;
					return Task.FromResult(destination);
				}
				// Fills the caller's object in place when one is given, so the returned task wraps
				// that same instance.
				if (destination == null) destination = new WebSend2Friend();
				destination.Guid=source.Guid;
				destination.Modified=source.Modified;
				destination.CustomerGuid=source.CustomerGuid;
				destination.DateM=source.DateM;
				destination.Email=source.Email;
				destination.Family=source.Family;
				destination.Gender=source.Gender;
				destination.Ip=source.Ip;
				destination.Message=source.Message;
				destination.Mob=source.Mob;
				destination.Name=source.Name;
				destination.SmsId=source.SmsId;
				destination.SmsSt=source.SmsSt;
				destination.Type=source.Type;
			}
			catch (Exception ex)
			{
				// Logs an empty message and rethrows the original exception. The method is not
				// async, so the throw reaches the caller synchronously.
				Log.Error(ex, "");
				throw ;
			}
			// Reached only when all members have been copied.
			return Task.FromResult(destination);
		}
		public Task<List<WebSend2Friend>> MapListAsync(string contextGuid, IEnumerable<Send2FriendBusiness> source, List<WebSend2Friend> destination = null, string tranName = "",CancellationToken token=new CancellationToken())
		{
			// The cast and type arguments route each element through the business-to-web MapAsync.
			return source.MapListAsync<Send2FriendBusiness, WebSend2Friend>(contextGuid, (IItemAsyncMapper<Send2FriendBusiness, WebSend2Friend>)this, destination, tranName, 20);
		}


		public Task<Send2FriendBusiness> MapAsync(string contextGuid, Send2FriendBusiness source, Send2FriendBusiness destination = null, string tranName = "",CancellationToken token=new CancellationToken())
		{
			try
			{
				if (source == null)
				{
					destination = null;
					return Task.FromResult(destination);
				}
				// A new object already gets contextGuid from its constructor, and the next line
				// covers a supplied destination.
				if (destination == null) destination = new Send2FriendBusiness(contextGuid);
				destination.ContextGuid=contextGuid;
				destination.Guid=source.Guid;
				destination.Modified=source.Modified;
				destination.CustomerGuid=source.CustomerGuid;
				destination.DateM=source.DateM;
				destination.Email=source.Email;
				destination.Family=source.Family;
				destination.Gender=source.Gender;
				destination.Ip=source.Ip;
				destination.Message=source.Message;
				destination.Mob=source.Mob;
				destination.Name=source.Name;
				destination.SmsId=source.SmsId;
				destination.SmsSt=source.SmsSt;
				destination.Type=source.Type;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw ;
			}
			return Task.FromResult(destination);
		}
		public Task<List<Send2FriendBusiness>> MapListAsync(string contextGuid, IEnumerable<Send2FriendBusiness> source, List<Send2FriendBusiness> destination = null, string tranName = "",CancellationToken token=new CancellationToken())
		{
			// Business to business, applied to each element.
			return source.MapListAsync<Send2FriendBusiness, Send2FriendBusiness>(contextGuid, (IItemAsyncMapper<Send2FriendBusiness, Send2FriendBusiness>)this, destination, tranName, 20);
		}


		public Task<Send2FriendBusiness> MapAsync(string contextGuid, WebSend2Friend source, Send2FriendBusiness destination = null, string tranName = "",CancellationToken token=new CancellationToken())
		{
			try
			{
				if (source == null)
				{
					destination = null;
					return Task.FromResult(destination);
				}
				// Handles context the same way as the business copy: the constructor sets it for a
				// new object, and an explicit assignment sets it for a reused one.
				if (destination == null) destination = new Send2FriendBusiness(contextGuid);
				destination.ContextGuid=contextGuid;
				destination.Guid=source.Guid;
				destination.Modified=source.Modified;
				destination.CustomerGuid=source.CustomerGuid;
				destination.DateM=source.DateM;
				destination.Email=source.Email;
				destination.Family=source.Family;
				destination.Gender=source.Gender;
				destination.Ip=source.Ip;
				destination.Message=source.Message;
				destination.Mob=source.Mob;
				destination.Name=source.Name;
				destination.SmsId=source.SmsId;
				destination.SmsSt=source.SmsSt;
				destination.Type=source.Type;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw ;
			}
			return Task.FromResult(destination);
		}
		public Task<List<Send2FriendBusiness>> MapListAsync(string contextGuid, IEnumerable<WebSend2Friend> source, List<Send2FriendBusiness> destination = null, string tranName = "",CancellationToken token=new CancellationToken())
		{
			// Web to business, applied to each element.
			return source.MapListAsync<WebSend2Friend, Send2FriendBusiness>(contextGuid, (IItemAsyncMapper<WebSend2Friend, Send2FriendBusiness>)this, destination, tranName, 20);
		}


	}
}
