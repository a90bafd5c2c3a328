/*
 * Copies CashierGuid, TaskGuid and Type between TaskCashierRelationBusiness objects and sets
 * ContextGuid from the caller's argument. The single-item MapAsync runs synchronously behind
 * Task.FromResult. MapListAsync delegates whole sequences to MapperUtilities.MapListAsync, with
 * this instance as the item mapper.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Global.Tasks;
using EntityCache.Entities;
using Newtonsoft.Json;
using PacketParser.Entities;
using PacketParser.Mapping;

namespace EntityCache.Mapping.Global.Tasks
{
  public class TaskCashierRelationMapper : IItemAsyncMapper<TaskCashierRelationBusiness, TaskCashierRelationBusiness>
  {
    /// <summary>
    /// A shared instance that only this class can reassign.
    /// </summary>
    public static TaskCashierRelationMapper Instance { get; private set; } = new TaskCashierRelationMapper();

    public Task<TaskCashierRelationBusiness> MapAsync(string contextGuid,
      TaskCashierRelationBusiness source,
      TaskCashierRelationBusiness destination = null,
      string tranName = "", CancellationToken token = default)
    {
      try
      {
        // With no source, the task completes with null and the destination is left as it was.
        if (source == null)
        {
          destination = null;
          return Task.FromResult(destination);
        }

        // A destination that is passed in is filled and returned as the same object, so the caller
        // sees the change in place.
        if (destination == null)
          destination = new TaskCashierRelationBusiness(contextGuid);
        destination.ContextGuid = contextGuid;
        destination.CashierGuid = source.CashierGuid;
        destination.TaskGuid = source.TaskGuid;
        destination.Type = source.Type;

        return Task.FromResult(destination);
      }
      catch (Exception ex)
      {
        // After logging, throw; keeps the original stack trace for the caller.
        WebErrorLog.Instance.StartLog(ex);
        throw;
      }
    }
    public Task<List<TaskCashierRelationBusiness>> MapListAsync(string contextGuid,
      IEnumerable<TaskCashierRelationBusiness> source,
      List<TaskCashierRelationBusiness> destination = null,
      string tranName = "", CancellationToken token = default)
    {
      return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName,
        20);
    }
  }
}
