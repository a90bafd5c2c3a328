/*
 * Converts Moein to tafsil group relation records between MoeinTafsilGroupRelationsBusiness and
 * WebMoeinTafsilGroupRelation in three directions. It copies only MoeinGuid, TafsilGroupGuid and
 * Level. MoeinMapper uses the business-to-web list overload to fill a WebMoein's relation list.
 * Every single-item overload returns a completed task. The two business-producing ones bind their
 * result to the caller's contextGuid, whether it is new or reused.
 */
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
	/// <summary>
	/// A single stateless object implements all three directions, so the shared Instance can serve
	/// every caller.
	/// </summary>
	public class MoeinTafsilGroupRelationMapper : IItemAsyncMapper<MoeinTafsilGroupRelationsBusiness, WebMoeinTafsilGroupRelation>, IItemAsyncMapper<MoeinTafsilGroupRelationsBusiness, MoeinTafsilGroupRelationsBusiness>, IItemAsyncMapper<WebMoeinTafsilGroupRelation, MoeinTafsilGroupRelationsBusiness>
	{
		public static MoeinTafsilGroupRelationMapper Instance { get; private set; } = new MoeinTafsilGroupRelationMapper();

		/// <summary>
		/// Web to business. Only the three relation fields and ContextGuid are written, so any
		/// other property on a reused destination keeps its old value.
		/// </summary>
		public Task<MoeinTafsilGroupRelationsBusiness> MapAsync(string contextGuid, WebMoeinTafsilGroupRelation source, MoeinTafsilGroupRelationsBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
		{
			try
			{
				// A null source returns from inside the try. Every other path falls through to the
				// return after the catch, so both end in a completed task.
				if (source == null)
				{
					destination = null;
					return Task.FromResult(destination);
				}
				if (destination == null)
				{
					destination = new MoeinTafsilGroupRelationsBusiness(contextGuid);
				}
				destination.ContextGuid = contextGuid;
				destination.MoeinGuid = source.MoeinGuid;
				destination.TafsilGroupGuid = source.TafsilGroupGuid;
				destination.Level = source.Level;
			}
			catch (Exception ex)
			{
				// Logged with an empty message and rethrown with its stack trace, directly to the
				// caller because the method is not async.
				Serilog.Log.Error(ex, "");
				throw;
			}
			return Task.FromResult(destination);
		}

		/// <summary>
		/// Here destination has no default value, unlike the other two overloads, so a direct call
		/// must pass it, even as null. A null destination still produces a new object bound to
		/// contextGuid.
		/// </summary>
		public Task<MoeinTafsilGroupRelationsBusiness> MapAsync(string contextGuid, MoeinTafsilGroupRelationsBusiness source, MoeinTafsilGroupRelationsBusiness destination, string tranName = "", CancellationToken token = default(CancellationToken))
		{
			try
			{
				if (source == null)
				{
					destination = null;
					return Task.FromResult(destination);
				}
				if (destination == null)
				{
					destination = new MoeinTafsilGroupRelationsBusiness(contextGuid);
				}
				destination.ContextGuid = contextGuid;
				destination.MoeinGuid = source.MoeinGuid;
				destination.TafsilGroupGuid = source.TafsilGroupGuid;
				destination.Level = source.Level;
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
				throw;
			}
			return Task.FromResult(destination);
		}

		/// <summary>
		/// Business to web. The three relation fields are copied and no context is written. This is
		/// the per-item step behind the list overload that MoeinMapper calls.
		/// </summary>
		public Task<WebMoeinTafsilGroupRelation> MapAsync(string contextGuid, MoeinTafsilGroupRelationsBusiness source, WebMoeinTafsilGroupRelation destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
		{
			try
			{
				if (source == null)
				{
					destination = null;
					return Task.FromResult(destination);
				}
				if (destination == null)
				{
					destination = new WebMoeinTafsilGroupRelation();
				}
				destination.MoeinGuid = source.MoeinGuid;
				destination.TafsilGroupGuid = source.TafsilGroupGuid;
				destination.Level = source.Level;
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
				throw;
			}
			return Task.FromResult(destination);
		}

		/// <summary>
		/// The list overloads forward the sequence, destination, context and transaction name to
		/// MapperUtilities with the fixed value 20.
		/// </summary>
		public Task<List<MoeinTafsilGroupRelationsBusiness>> MapListAsync(string contextGuid, IEnumerable<WebMoeinTafsilGroupRelation> source, List<MoeinTafsilGroupRelationsBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
		{
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
		}

		public Task<List<MoeinTafsilGroupRelationsBusiness>> MapListAsync(string contextGuid, IEnumerable<MoeinTafsilGroupRelationsBusiness> source, List<MoeinTafsilGroupRelationsBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
		{
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
		}

		/// <summary>
		/// MoeinMapper calls this overload with a new empty list as the destination when building a
		/// WebMoein.
		/// </summary>
		public Task<List<WebMoeinTafsilGroupRelation>> MapListAsync(string contextGuid, IEnumerable<MoeinTafsilGroupRelationsBusiness> source, List<WebMoeinTafsilGroupRelation> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
		{
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
		}
	}
}
