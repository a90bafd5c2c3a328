/*
 * Copies Script entries between ScriptBusiness and WebScript in three directions, field by field,
 * without converting any value. Each MapAsync fills the destination the caller supplies, or builds
 * a new one, and returns it wrapped in an already completed task; a null source gives a null
 * result. The MapListAsync overloads pass whole collections and this mapper to
 * MapperUtilities.MapListAsync, so each element goes through the MapAsync whose types match.
 * Errors from a single mapping are logged through Serilog and rethrown unchanged.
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

public class ScriptMapper :
	IItemAsyncMapper<Business.ScriptBusiness, WebScript>,
	IItemAsyncMapper<Business.ScriptBusiness, Business.ScriptBusiness>,
	IItemAsyncMapper<WebScript, Business.ScriptBusiness>
{
	/// <summary>
	/// Single shared instance. The mapper keeps no state between calls.
	/// </summary>
	public static ScriptMapper Instance { get; private set; } = new ScriptMapper();

	/// <summary>
	/// Business to web. Only the listed members are written, so any other members of a supplied
	/// destination keep their values.
	/// </summary>
	public Task<WebScript> MapAsync(string contextGuid, Business.ScriptBusiness source, WebScript destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
	{
		try
		{
			if (source == null)
			{
				destination = null;
				return Task.FromResult(destination);
			}
			// Created only when the caller passed none; otherwise the caller's object is filled
			// and returned.
			destination ??= new WebScript();
			destination.Guid = source.Guid;
			destination.Modified = source.Modified;
			destination.DateM = source.DateM;
			destination.Description = source.Description;
			destination.ExecDesc = source.ExecDesc;
			destination.ExecSt = source.ExecSt;
			destination.ExecTime = source.ExecTime;
			destination.NextTime = source.NextTime;
			destination.Script = source.Script;
			destination.Status = source.Status;
		}
		catch (Exception ex)
		{
			// Logged with an empty message, then rethrown with the original stack; nothing is
			// returned on failure.
			Log.Error(ex, "");
			throw;
		}
		// Reached only after every field has been copied, because the null-source case already
		// returned inside the try.
		return Task.FromResult(destination);
	}

	public Task<List<WebScript>> MapListAsync(string contextGuid, IEnumerable<Business.ScriptBusiness> source, List<WebScript> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
	{
		// The element and list types choose the business-to-web interface of this object.
		return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
	}

	public Task<Business.ScriptBusiness> MapAsync(string contextGuid, Business.ScriptBusiness source, Business.ScriptBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
	{
		try
		{
			if (source == null)
			{
				destination = null;
				return Task.FromResult(destination);
			}
			// A new business object gets contextGuid through its constructor, and the next line
			// also sets it on a supplied one, so the copy belongs to the caller's context rather
			// than the source's.
			destination ??= new Business.ScriptBusiness(contextGuid);
			destination.ContextGuid = contextGuid;
			destination.Guid = source.Guid;
			destination.Modified = source.Modified;
			destination.DateM = source.DateM;
			destination.Description = source.Description;
			destination.ExecDesc = source.ExecDesc;
			destination.ExecSt = source.ExecSt;
			destination.ExecTime = source.ExecTime;
			destination.NextTime = source.NextTime;
			destination.Script = source.Script;
			destination.Status = source.Status;
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
			throw;
		}
		return Task.FromResult(destination);
	}

	public Task<List<Business.ScriptBusiness>> MapListAsync(string contextGuid, IEnumerable<Business.ScriptBusiness> source, List<Business.ScriptBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
	{
		return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
	}

	public Task<Business.ScriptBusiness> MapAsync(string contextGuid, WebScript source, Business.ScriptBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
	{
		try
		{
			if (source == null)
			{
				destination = null;
				return Task.FromResult(destination);
			}
			// Unlike the business-to-business direction, this one never assigns ContextGuid. A
			// supplied destination keeps its own, and only a new one gets contextGuid from the
			// constructor.
			destination ??= new Business.ScriptBusiness(contextGuid);
			destination.Guid = source.Guid;
			destination.Modified = source.Modified;
			destination.DateM = source.DateM;
			destination.Description = source.Description;
			destination.ExecDesc = source.ExecDesc;
			destination.ExecSt = source.ExecSt;
			destination.ExecTime = source.ExecTime;
			destination.NextTime = source.NextTime;
			destination.Script = source.Script;
			destination.Status = source.Status;
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
			throw;
		}
		return Task.FromResult(destination);
	}

	public Task<List<Business.ScriptBusiness>> MapListAsync(string contextGuid, IEnumerable<WebScript> source, List<Business.ScriptBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
	{
		// Web to business, applied to each element.
		return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
	}
}
