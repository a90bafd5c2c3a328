/*
 * Copies MasterGuid, TargetGuid and TargetType between TicketPartDetailBusiness objects and sets
 * ContextGuid from the argument. MapAsync does the copy synchronously and returns a completed
 * task. MapListAsync passes sequences to MapperUtilities.MapListAsync, with this mapper as the
 * per-item step.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Global.Tickets;
using EntityCache.Entities;
using PacketParser.Entities;
using PacketParser.Mapping;

namespace EntityCache.Mapping.Global.Ticket
{
  public class TicketPartDetailMapper : IItemAsyncMapper<TicketPartDetailBusiness, TicketPartDetailBusiness>
  {
    /// <summary>
    /// This is a public static field, not a property, so any code can assign a different mapper to
    /// it.
    /// </summary>
    public static TicketPartDetailMapper Instance = new TicketPartDetailMapper();
    public Task<TicketPartDetailBusiness> MapAsync(string contextGuid,
      TicketPartDetailBusiness source,
      TicketPartDetailBusiness destination = null,
      string tranName = "", CancellationToken token = default)
    {
      try
      {
        // A null source produces a null result and does not touch the caller's destination.
        if (source == null)
        {
          destination = null;
          return Task.FromResult(destination);
        }

        // A destination that is passed in is updated and returned as the same object. ContextGuid
        // is replaced with the argument after the other fields are copied.
        if (destination == null)
          destination = new TicketPartDetailBusiness(contextGuid);
        destination.MasterGuid = source.MasterGuid;
        destination.TargetGuid = source.TargetGuid;
        destination.TargetType = source.TargetType;
        destination.ContextGuid = contextGuid;
        return Task.FromResult(destination);
      }
      catch (Exception ex)
      {
        // Logs the failure, then rethrows it unchanged so the caller still sees the exception.
        WebErrorLog.Instance.StartLog(ex);
        throw;
      }
    }
    public Task<List<TicketPartDetailBusiness>> MapListAsync(string contextGuid,
      IEnumerable<TicketPartDetailBusiness> source,
      List<TicketPartDetailBusiness> destination = null,
      string tranName = "", CancellationToken token = default)
    {
      return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName,
        20);
    }
  }
}
