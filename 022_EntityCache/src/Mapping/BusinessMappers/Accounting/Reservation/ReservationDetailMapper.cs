/*
 * Copies one reservation detail business object onto an existing one, field by field, and maps
 * sequences of them through the shared list helper. The placement guid is the only field set
 * through an awaited call, which also receives the transaction name and cancellation token.
 */
using EntityCache.Business.Accounting.Reservation;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Reservation
{
	public class ReservationDetailMapper : IItemAsyncMapper<ReservationDetailBusiness, ReservationDetailBusiness>
	{
		public static ReservationDetailMapper Instance { get; private set; } = new ReservationDetailMapper();

		public async Task<ReservationDetailBusiness> MapAsync(
			string contextGuid,
			ReservationDetailBusiness source,
			ReservationDetailBusiness destination = null,
			string tranName = "",
			CancellationToken token = default)
		{
			// A destination is required. The check runs before the try block, so this exception
			// propagates without being logged.
			if (destination == null) throw new NotImplementedException("Please Fill Destination !!");
			try
			{
				// A null source yields null rather than the supplied destination, and nothing is
				// copied.
				if (source == null)
				{
					destination = null;
					return destination;
				}

				destination.ContextGuid = contextGuid;
				destination.Guid = source.Guid;
				destination.MasterGuid = source.MasterGuid;
				destination.Description = source.Description;
				destination.OrderGuid = source.OrderGuid;
				// Placement is set through an async setter tied to the account store, not by plain
				// assignment. If it fails, the fields assigned above have already been overwritten
				// on the destination.
				await destination.SetPlacementGuidAsync(source.PlacementGuid, EnSystem.AccountStore, token, tranName).ConfigureAwait(false);
				destination.StartDate = source.StartDate;
				destination.EndDate = source.EndDate;
				destination.PeopleCount = source.PeopleCount;

				return destination;
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.
					StartLog(ex, "", "MapAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedEntityCache\\Mapping\\BusinessMappers\\Accounting\\Reservation\\ReservationDetailMapper.cs", 38);
				throw;
			}
		}

		public Task<List<ReservationDetailBusiness>> MapListAsync(
			string contextGuid,
			IEnumerable<ReservationDetailBusiness> source,
			List<ReservationDetailBusiness> destination = null,
			string tranName = "",
			CancellationToken token = default)
		{
			return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
		}
	}
}
