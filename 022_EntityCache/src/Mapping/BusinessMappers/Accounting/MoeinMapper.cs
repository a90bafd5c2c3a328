/*
 * Converts Moein records between MoeinBusiness and WebMoein in three directions, copying the same
 * nineteen scalar fields in each. Only the business-to-web direction does real asynchronous work.
 * It loads the record's tafsil group relations through MoeinTafsilGroupRelationsBusiness and
 * converts them with MoeinTafsilGroupRelationMapper, so building a web entity reads from the
 * business layer. The other two directions only copy fields and return completed tasks. The list
 * overloads pass whole sequences and this mapper to MapperUtilities.MapListAsync.
 */
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
	public class MoeinMapper : IItemAsyncMapper<MoeinBusiness, WebMoein>, IItemAsyncMapper<MoeinBusiness, MoeinBusiness>, IItemAsyncMapper<WebMoein, MoeinBusiness>
	{
		/// <summary>
		/// Shared mapper with no instance state; the private setter keeps replacement inside the
		/// class.
		/// </summary>
		public static MoeinMapper Instance { get; private set; } = new MoeinMapper();

		/// <summary>
		/// Business to web. This is the only async overload here, so any exception, including one
		/// from the relation lookup, is stored in the returned task and surfaces when the task is
		/// awaited. A null source still completes with null and leaves destination unchanged.
		/// </summary>
		public async Task<WebMoein> MapAsync(string contextGuid, MoeinBusiness source, WebMoein destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
		{
			try
			{
				if (source == null)
				{
					destination = null;
					return destination;
				}
				if (destination == null)
				{
					destination = new WebMoein();
				}
				destination.Guid = source.Guid;
				destination.Name = source.Name;
				destination.KolGuid = source.KolGuid;
				destination.Code = source.Code;
				destination.Status = source.Status;
				destination.Description = source.Description;
				destination.Mahiat = source.Mahiat;
				destination.System = source.System;
				destination.Peygiri = source.Peygiri;
				destination.Tedadi = source.Tedadi;
				destination.Account = source.Account;
				destination.DateM = source.DateM;
				destination.ServerStatus = source.ServerStatus;
				destination.DeliveryId = source.DeliveryId;
				destination.DeliveryMessage = source.DeliveryMessage;
				destination.DeliveryShortMessage = source.DeliveryShortMessage;
				destination.HostRefrenced = source.HostRefrenced;
				destination.DeliveryDate = source.DeliveryDate;
				destination.GardeshHesab = source.GardeshHesab;
				// The lookup uses the source's Guid within contextGuid, under the caller's
				// transaction name. The cancellation token is passed on, so only this step can
				// observe cancellation.
				IEnumerable<MoeinTafsilGroupRelationsBusiness> allAsync = await MoeinTafsilGroupRelationsBusiness.GetAllAsync(contextGuid, source.Guid, null, token, tranName);
				// A null or empty result leaves TafsilGroupRelationList as it was. A new entity
				// keeps its initial value, and a reused one keeps whatever list it already held.
				if (allAsync != null && allAsync.Any())
				{
					// A new empty list is supplied as the destination, and the returned list
					// replaces the entity's property as a whole instead of being merged into it.
					List<WebMoeinTafsilGroupRelation> tafsilGroupRelationList = await MoeinTafsilGroupRelationMapper.Instance.MapListAsync(contextGuid, allAsync, new List<WebMoeinTafsilGroupRelation>(), tranName, token);
					destination.TafsilGroupRelationList = tafsilGroupRelationList;
				}
				return destination;
			}
			catch (Exception ex)
			{
				// Logged and rethrown with its stack trace. Because the method is async, the
				// rethrow faults the returned task.
				Serilog.Log.Error(ex, "");
				throw;
			}
		}

		/// <summary>
		/// Business to business copy of the nineteen fields, with no relation lookup. The
		/// destination, new or reused, is bound to contextGuid. Example: source from context A and
		/// contextGuid B gives a copy reporting B.
		/// </summary>
		public Task<MoeinBusiness> MapAsync(string contextGuid, MoeinBusiness source, MoeinBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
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
					// Passing contextGuid to the constructor and assigning ContextGuid again below
					// covers both the new-object and reused-object cases.
					destination = new MoeinBusiness(contextGuid);
				}
				destination.ContextGuid = contextGuid;
				destination.Guid = source.Guid;
				destination.Name = source.Name;
				destination.KolGuid = source.KolGuid;
				destination.Code = source.Code;
				destination.Status = source.Status;
				destination.Description = source.Description;
				destination.Mahiat = source.Mahiat;
				destination.System = source.System;
				destination.Peygiri = source.Peygiri;
				destination.Tedadi = source.Tedadi;
				destination.Account = source.Account;
				destination.DateM = source.DateM;
				destination.ServerStatus = source.ServerStatus;
				destination.DeliveryId = source.DeliveryId;
				destination.DeliveryMessage = source.DeliveryMessage;
				destination.DeliveryShortMessage = source.DeliveryShortMessage;
				destination.HostRefrenced = source.HostRefrenced;
				destination.DeliveryDate = source.DeliveryDate;
				destination.GardeshHesab = source.GardeshHesab;
				return Task.FromResult(destination);
			}
			catch (Exception ex)
			{
				Serilog.Log.Error(ex, "");
				throw;
			}
		}

		/// <summary>
		/// Web to business. ContextGuid is assigned after the copied fields, and the return sits
		/// after the catch. The result still matches the business-to-business overload: same
		/// fields, bound to contextGuid.
		/// </summary>
		public Task<MoeinBusiness> MapAsync(string contextGuid, WebMoein source, MoeinBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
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
					destination = new MoeinBusiness(contextGuid);
				}
				destination.Guid = source.Guid;
				destination.Name = source.Name;
				destination.KolGuid = source.KolGuid;
				destination.Code = source.Code;
				destination.Status = source.Status;
				destination.Description = source.Description;
				destination.Mahiat = source.Mahiat;
				destination.System = source.System;
				destination.Peygiri = source.Peygiri;
				destination.Tedadi = source.Tedadi;
				destination.Account = source.Account;
				destination.DateM = source.DateM;
				destination.ServerStatus = source.ServerStatus;
				destination.DeliveryId = source.DeliveryId;
				destination.DeliveryMessage = source.DeliveryMessage;
				destination.DeliveryShortMessage = source.DeliveryShortMessage;
				destination.HostRefrenced = source.HostRefrenced;
				destination.DeliveryDate = source.DeliveryDate;
				destination.GardeshHesab = source.GardeshHesab;
				destination.ContextGuid = contextGuid;
			}
			catch (Exception ex)
			{
				// Logged and rethrown synchronously, since this overload is not async.
				Serilog.Log.Error(ex, "");
				throw;
			}
			return Task.FromResult(destination);
		}

		/// <summary>
		/// List overloads: each forwards the sequence, destination, context and transaction name
		/// with the fixed value 20 to MapperUtilities for its element types.
		/// </summary>
		public Task<List<WebMoein>> MapListAsync(string contextGuid, IEnumerable<MoeinBusiness> source, List<WebMoein> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
		{
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
		}

		public Task<List<MoeinBusiness>> MapListAsync(string contextGuid, IEnumerable<MoeinBusiness> source, List<MoeinBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
		{
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
		}

		public Task<List<MoeinBusiness>> MapListAsync(string contextGuid, IEnumerable<WebMoein> source, List<MoeinBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
		{
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
		}
	}
}
