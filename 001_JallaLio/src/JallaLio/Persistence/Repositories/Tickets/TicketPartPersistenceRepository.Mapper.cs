/*
 * Converts ticket parts both ways between the business object and the stored entity, copying name,
 * parent link, description, status, index and the server delivery fields (status, date, id,
 * messages, host reference). Each direction reuses the caller's destination when given, otherwise
 * creates one, and returns it as an already completed task. Both run inside a JaegerMonitor scope
 * that is disposed on exit, and any exception is logged and rethrown.
 */
using JallaLio.Entities.Tickets;
using EntityCache.Business.Tickets;
using EntityCache.Core;
using EntityCache.Core.Repository.Tickets;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using Serilog;

namespace JallaLio.Persistence.Repositories.Tickets;

internal class TicketPartPersistenceRepository : PersistenceSyncRepository<TicketPartBusiness, TicketPart>, ITicketPartRepository, IEditableDelivery
{
	#region classes

	private class mapper : IItemAsyncMapper<TicketPartBusiness, TicketPart>, IItemAsyncMapper<TicketPart, TicketPartBusiness>
	{
		public Task<TicketPart> MapAsync(string contextGuid, TicketPartBusiness? source, TicketPart? destination = null, string tranName = "", CancellationToken token = default)
		{
			using var j = new JaegerMonitor();

			try
			{
				// A null source produces a task holding null; a destination passed alongside it is
				// neither modified nor returned.
				if (source is null)
				{
					destination = null;
					return Task.FromResult(destination);
				}

				// A supplied entity is updated in place and the same instance is returned, so the
				// caller sees the changes on its own object.
				destination ??= new TicketPart();

				destination.Guid = source.Guid;
				destination.Modified = source.Modified;
				destination.Name = source.Name;
				destination.ParentGuid = source.ParentGuid;
				destination.Desc = source.Desc;
				destination.Status = source.Status;
				destination.Index = source.Index;
				destination.ServerStatus = source.ServerStatus;
				destination.DeliveryDate = source.DeliveryDate;
				destination.DeliveryId = source.DeliveryId;
				destination.DeliveryMessage = source.DeliveryMessage;
				destination.DeliveryShortMessage = source.DeliveryShortMessage;
				destination.HostRefrenced = source.HostRefrenced;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}

			return Task.FromResult(destination);
		}

		public Task<TicketPartBusiness> MapAsync(string contextGuid, TicketPart? source, TicketPartBusiness? destination = null, string tranName = "", CancellationToken token = default)
		{
			using var j = new JaegerMonitor();

			try
			{
				if (source is null)
				{
					destination = null;
					return Task.FromResult(destination);
				}

				destination ??= new TicketPartBusiness(contextGuid);

				// ContextGuid is assigned even when a destination was passed in, so a reused
				// business object ends up with the context identifier of this call.
				destination.ContextGuid = contextGuid;
				destination.Guid = source.Guid;
				destination.Modified = source.Modified;
				destination.Name = source.Name;
				destination.ParentGuid = source.ParentGuid;
				destination.Desc = source.Desc;
				destination.Status = source.Status;
				destination.Index = source.Index;
				destination.ServerStatus = source.ServerStatus;
				destination.DeliveryDate = source.DeliveryDate;
				destination.DeliveryId = source.DeliveryId;
				destination.DeliveryMessage = source.DeliveryMessage;
				destination.DeliveryShortMessage = source.DeliveryShortMessage;
				destination.HostRefrenced = source.HostRefrenced;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}

			return Task.FromResult(destination);
		}
	}

	#endregion
}
