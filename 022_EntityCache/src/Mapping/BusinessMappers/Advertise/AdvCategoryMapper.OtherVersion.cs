/*
 * Copies an advertising category's fields onto a new or caller-supplied category object bound to
 * the given context, entirely synchronously. Lists are mapped by handing this same mapper to the
 * shared list helper.
 */
using EntityCache.Business.Advertise;
using PacketParser.Mapping;
using Serilog;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Advertise
{
	public class AdvCategoryMapper : IItemAsyncMapper<AdvCategoryBusiness, AdvCategoryBusiness>
	{
		/// <summary>
		/// انتقال داده
		/// </summary>
		public Task<AdvCategoryBusiness> MapAsync(string contextGuid, AdvCategoryBusiness source, AdvCategoryBusiness destination = null, string tranName = "", CancellationToken token = default)
		{
			try
			{
				// A null source yields a null result even when a destination was supplied; the
				// supplied object is left untouched.
				if (source == null)
				{
					destination = null;
					return Task.FromResult(destination);
				}

				if (destination == null)
					destination = new AdvCategoryBusiness(contextGuid);

				// ContextGuid is written after construction as well, so a reused destination is
				// also moved into the caller's context.
				destination.ContextGuid = contextGuid;
				destination.Guid = source.Guid;
				destination.Modified = source.Modified;
				destination.Name = source.Name;
				destination.ParentGuid = source.ParentGuid;
				destination.Type = source.Type;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}
			// The work is synchronous, so the result is wrapped in a completed task rather than
			// awaited.
			return Task.FromResult(destination);
		}
		public Task<List<AdvCategoryBusiness>> MapListAsync(string contextGuid, IEnumerable<AdvCategoryBusiness> source, List<AdvCategoryBusiness> destination = null, string tranName = "", CancellationToken token = default)
			=> MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);

		#region Singleton
		public static AdvCategoryMapper Instance { get; private set; } = new AdvCategoryMapper();
		#endregion
	}
}
