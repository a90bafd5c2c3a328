/*
 * Maps FullTextWordBusiness to FullTextWordBusiness by copying Id and Word onto a supplied or new
 * object for the given context. Lists are mapped by handing each item back to MapAsync through
 * MapperUtilities.
 */
using PacketParser.Mapping;
using Serilog;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Indexes;

namespace EntityCache.Mapping.BusinessMappers.Indexes
{
	internal class FullTextWordMapper : IItemAsyncMapper<FullTextWordBusiness, FullTextWordBusiness>
	{
		/// <summary>
		/// انتقال داده
		/// </summary>
		public Task<FullTextWordBusiness> MapAsync(string contextGuid, FullTextWordBusiness source, FullTextWordBusiness destination = null, string tranName = "", CancellationToken token= default)
		{
			try
			{
				// Null in, null out; a destination passed alongside a null source is neither
				// changed nor returned.
				if (source == null)
				{
					destination = null;
					return Task.FromResult(destination);
				}

				// Only a missing destination is created here; a supplied one is updated in place
				// and returned.
				if (destination == null)
					destination = new FullTextWordBusiness(contextGuid);

				destination.ContextGuid = contextGuid;
				destination.Id = source.Id;
				destination.Word = source.Word;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}
			return Task.FromResult(destination);
		}
		/// <summary>
		/// Passes 20 as an extra argument to MapperUtilities.MapListAsync, which decides what that
		/// value controls.
		/// </summary>
		public Task<List<FullTextWordBusiness>> MapListAsync(string contextGuid, IEnumerable<FullTextWordBusiness> source, List<FullTextWordBusiness> destination = null, string tranName = "", CancellationToken token = default)
	=> MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);

		#region Singleton
		public static FullTextWordMapper Instance { get; private set; } = new FullTextWordMapper();
		#endregion
	}
}
