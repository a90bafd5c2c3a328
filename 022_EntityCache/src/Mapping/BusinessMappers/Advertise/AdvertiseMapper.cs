/*
 * Copies an advertisement's title, content, image and category lists, group, price and name onto a
 * new or caller-supplied advertise object in the given context. The copy is synchronous and
 * returned as a completed task. MapListAsync reuses this mapper for each item through the shared
 * helper.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Advertise;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers.Advertise
{
	public class AdvertiseMapper : IItemAsyncMapper<AdvertiseBusiness, AdvertiseBusiness>
	{
		/// <summary>
		/// انتقال داده
		/// </summary>
		public Task<AdvertiseBusiness> MapAsync(string contextGuid, AdvertiseBusiness source, AdvertiseBusiness destination = null, string tranName = "", CancellationToken token = default)
		{
			try
			{
				// A null source short-circuits to a null result before any destination is created.
				if (source == null)
				{
					destination = null;
					return Task.FromResult(destination);
				}

				if (destination == null)
					destination = new AdvertiseBusiness(contextGuid);

				destination.ContextGuid = contextGuid;
				destination.Guid = source.Guid;
				destination.Modified = source.Modified;
				// The list properties are assigned as they are, with no ToList or other copying
				// done here.
				destination.ContentList = source.ContentList;
				destination.DivatCategoryList = source.DivatCategoryList;
				destination.GroupGuid = source.GroupGuid;
				destination.ImageList = source.ImageList;
				destination.IsPishNevis = source.IsPishNevis;
				destination.Price = source.Price;
				destination.SheypoorCategoryList = source.SheypoorCategoryList;
				destination.TitleList = source.TitleList;
				destination.Name = source.Name;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}
			return Task.FromResult(destination);
		}
		public Task<List<AdvertiseBusiness>> MapListAsync(string contextGuid, IEnumerable<AdvertiseBusiness> source, List<AdvertiseBusiness> destination = null, string tranName = "", CancellationToken token = default)
			=> MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);

		#region Singleton
		/// <summary>
		/// Created once when the type is initialized; the private setter keeps outside code from
		/// replacing it.
		/// </summary>
		public static AdvertiseMapper Instance { get; private set; } = new AdvertiseMapper();
		#endregion
	}
}
