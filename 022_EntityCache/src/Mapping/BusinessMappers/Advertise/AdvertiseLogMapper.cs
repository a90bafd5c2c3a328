/*
 * Copies an advertisement log record onto a new or caller-supplied log object in the given
 * context: its text, location, price, category path, visitor references and status fields. Each
 * item is copied synchronously and returned as a completed task. Lists are mapped by passing this
 * mapper to the shared list helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Advertise;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers.Advertise
{
	public class AdvertiseLogMapper : IItemAsyncMapper<AdvertiseLogBusiness, AdvertiseLogBusiness>
	{
		/// <summary>
		/// انتقال داده
		/// </summary>
		public Task<AdvertiseLogBusiness> MapAsync(string contextGuid, AdvertiseLogBusiness source, AdvertiseLogBusiness destination = null, string tranName = "", CancellationToken token = default)
		{
			try
			{
				// Null in, null out: no destination object is created for a null source.
				if (source == null)
				{
					destination = null;
					return Task.FromResult(destination);
				}
				if (destination == null)
					destination = new AdvertiseLogBusiness(contextGuid);

				// Overwrites ContextGuid even on a supplied destination, so the result belongs to
				// the caller's context.
				destination.ContextGuid = contextGuid;
				destination.Guid = source.Guid;
				destination.Modified = source.Modified;
				destination.Title = source.Title;
				destination.Content = source.Content;
				destination.SimCardNumber = source.SimCardNumber;
				destination.State = source.State;
				destination.City = source.City;
				destination.Region = source.Region;
				destination.Price = source.Price;
				destination.Category = source.Category;
				destination.SubCategory1 = source.SubCategory1;
				destination.SubCategory2 = source.SubCategory2;
				destination.URL = source.URL;
				destination.IP = source.IP;
				destination.UpdateDesc = source.UpdateDesc;
				destination.VisitCount = source.VisitCount;
				// ToList builds a new list, so later changes to the source's list of image paths
				// do not reach the destination; a null list stays null because of the ?. operator.
				destination.ImagesPathList = source.ImagesPathList?.ToList();
				destination.DateSh = source.DateSh;
				destination.DateM = source.DateM;
				destination.Adv = source.Adv;
				destination.MasterVisitorGuid = source.MasterVisitorGuid;
				destination.SlaveVisitorGuid = source.SlaveVisitorGuid;
				destination.StatusCode = source.StatusCode;
				destination.AdvType = source.AdvType;
				destination.LastUpdate = source.LastUpdate;

			}
			catch (Exception ex)
			{
				// Logs the exception with an empty message and rethrows with throw;, which keeps
				// the original stack trace.
				Log.Error(ex, "");
				throw;
			}
			return Task.FromResult(destination);
		}
		public Task<List<AdvertiseLogBusiness>> MapListAsync(string contextGuid, IEnumerable<AdvertiseLogBusiness> source, List<AdvertiseLogBusiness> destination = null, string tranName = "", CancellationToken token = default)
			=> MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);

		#region Singleton
		public static AdvertiseLogMapper Instance { get; private set; } = new AdvertiseLogMapper();
		#endregion
	}
}
