/*
 * Converts script records between ScriptBusiness and WebScript in three directions by plain member
 * assignment. Every MapAsync works synchronously: it writes into the destination the caller
 * supplies, or a fresh one, wraps the result with Task.FromResult, and returns null for a null
 * source. The MapListAsync overloads call the MapListAsync extension on the source sequence. They
 * use explicit type arguments and cast this to one IItemAsyncMapper interface, which fixes the
 * per-item overload that runs. Exceptions are written to the static Serilog logger and rethrown.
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
	public class ScriptMapper : IItemAsyncMapper<ScriptBusiness, WebScript>, IItemAsyncMapper<ScriptBusiness, ScriptBusiness>, IItemAsyncMapper<WebScript, ScriptBusiness>
	{
		/// <summary>
		/// Shared instance. The class has no fields, so callers share nothing mutable through it.
		/// </summary>
		public static ScriptMapper Instance { get; private set; } = new ScriptMapper();
		/// <summary>
		/// Business to web. The default new CancellationToken() is the same as
		/// default(CancellationToken).
		/// </summary>
		public Task<WebScript> MapAsync(string contextGuid, ScriptBusiness source, WebScript destination = null, string tranName = "",CancellationToken token=new CancellationToken())
		{
			try
			{
				// A null source returns null even when a destination was given, and the given
				// object is not cleared.
				if (source == null)
				{
					destination = null;
					return Task.FromResult(destination);
				}
				// Reuses the caller's object when present, so the returned task holds that very
				// instance.
				if (destination == null) destination = new WebScript();
				destination.Guid=source.Guid;
				destination.Modified=source.Modified;
				destination.DateM=source.DateM;
				destination.Description=source.Description;
				destination.ExecDesc=source.ExecDesc;
				destination.ExecSt=source.ExecSt;
				destination.ExecTime=source.ExecTime;
				destination.NextTime=source.NextTime;
				destination.Script=source.Script;
				destination.Status=source.Status;
			}
			catch (Exception ex)
			{
				// Uses an empty message template, and the bare throw keeps the original exception
				// and stack.
				Log.Error(ex, "");
				throw ;
			}
			return Task.FromResult(destination);
		}
		public Task<List<WebScript>> MapListAsync(string contextGuid, IEnumerable<ScriptBusiness> source, List<WebScript> destination = null, string tranName = "",CancellationToken token=new CancellationToken())
		{
			// The explicit type arguments and the cast state which of this class's three mapper
			// interfaces handles each element; here it is business to web.
			return source.MapListAsync<ScriptBusiness, WebScript>(contextGuid, (IItemAsyncMapper<ScriptBusiness, WebScript>)this, destination, tranName, 20);
		}


		public Task<ScriptBusiness> MapAsync(string contextGuid, ScriptBusiness source, ScriptBusiness destination = null, string tranName = "",CancellationToken token=new CancellationToken())
		{
			try
			{
				if (source == null)
				{
					destination = null;
					return Task.FromResult(destination);
				}
				if (destination == null) destination = new ScriptBusiness(contextGuid);
				// ContextGuid is set after construction so that a reused destination also moves
				// into the caller's context.
				destination.ContextGuid=contextGuid;
				destination.Guid=source.Guid;
				destination.Modified=source.Modified;
				destination.DateM=source.DateM;
				destination.Description=source.Description;
				destination.ExecDesc=source.ExecDesc;
				destination.ExecSt=source.ExecSt;
				destination.ExecTime=source.ExecTime;
				destination.NextTime=source.NextTime;
				destination.Script=source.Script;
				destination.Status=source.Status;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw ;
			}
			return Task.FromResult(destination);
		}
		public Task<List<ScriptBusiness>> MapListAsync(string contextGuid, IEnumerable<ScriptBusiness> source, List<ScriptBusiness> destination = null, string tranName = "",CancellationToken token=new CancellationToken())
		{
			// Business to business for each element, as the cast selects.
			return source.MapListAsync<ScriptBusiness, ScriptBusiness>(contextGuid, (IItemAsyncMapper<ScriptBusiness, ScriptBusiness>)this, destination, tranName, 20);
		}


		public Task<ScriptBusiness> MapAsync(string contextGuid, WebScript source, ScriptBusiness destination = null, string tranName = "",CancellationToken token=new CancellationToken())
		{
			try
			{
				if (source == null)
				{
					destination = null;
					return Task.FromResult(destination);
				}
				// Only a newly created object gets contextGuid, through its constructor. This
				// direction never assigns ContextGuid, so a supplied destination keeps its own.
				if (destination == null) destination = new ScriptBusiness(contextGuid);
				destination.Guid=source.Guid;
				destination.Modified=source.Modified;
				destination.DateM=source.DateM;
				destination.Description=source.Description;
				destination.ExecDesc=source.ExecDesc;
				destination.ExecSt=source.ExecSt;
				destination.ExecTime=source.ExecTime;
				destination.NextTime=source.NextTime;
				destination.Script=source.Script;
				destination.Status=source.Status;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw ;
			}
			return Task.FromResult(destination);
		}
		public Task<List<ScriptBusiness>> MapListAsync(string contextGuid, IEnumerable<WebScript> source, List<ScriptBusiness> destination = null, string tranName = "",CancellationToken token=new CancellationToken())
		{
			// Web to business, applied to each element.
			return source.MapListAsync<WebScript, ScriptBusiness>(contextGuid, (IItemAsyncMapper<WebScript, ScriptBusiness>)this, destination, tranName, 20);
		}


	}
}
