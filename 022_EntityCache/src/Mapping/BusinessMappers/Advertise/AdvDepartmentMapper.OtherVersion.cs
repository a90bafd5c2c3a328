/*
 * Copies an advertising department, including its chat settings and visitor list, onto a new or
 * supplied department object in the given context. The visitor list is the only asynchronous step:
 * it is fetched from the source under the transaction name and then set on the destination. That
 * fetch is why this mapper, unlike the plain field copies, is an async method.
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
	public class AdvDepartmentMapper : IItemAsyncMapper<AdvDepartmentBusiness, AdvDepartmentBusiness>
	{
		/// <summary>
		/// انتقال داده
		/// </summary>
		public async Task<AdvDepartmentBusiness> MapAsync(string contextGuid, AdvDepartmentBusiness source, AdvDepartmentBusiness destination = null, string tranName = "", CancellationToken token = default)
		{
			try
			{
				// Returns null for a null source before any destination is created or changed.
				if (source == null)
				{
					destination = null;
					return destination;
				}

				if (destination == null)
					destination = new AdvDepartmentBusiness(contextGuid);

				destination.ContextGuid = contextGuid;
				destination.Guid = source.Guid;
				destination.Modified = source.Modified;
				destination.Title = source.Title;

				destination.ChatList = source.ChatList;
				destination.ChatData = source.ChatData;
				destination.IsSendChat = source.IsSendChat;
				destination.Status = source.Status;
				destination.Description = source.Description;
				destination.ChatCount = source.ChatCount;
				destination.ChatCity = source?.ChatCity;
				destination.ChatCityData = source.ChatCityData;
				// Runs last, so if the fetch throws, the destination has already received every
				// other field; the catch below then logs and rethrows.
				destination.SetVisitList(await source.GetVisitorListAsync(tranName));
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}
			return destination;
		}
		public Task<List<AdvDepartmentBusiness>> MapListAsync(string contextGuid, IEnumerable<AdvDepartmentBusiness> source, List<AdvDepartmentBusiness> destination = null, string tranName = "", CancellationToken token = default)
			=> MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);

		#region Singleton
		public static AdvDepartmentMapper Instance { get; private set; } = new AdvDepartmentMapper();
		#endregion
	}
}
