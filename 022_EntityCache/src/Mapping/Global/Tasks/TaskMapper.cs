/*
 * Builds a TaskBusiness copy from a source TaskBusiness, reusing a supplied destination or
 * creating one for contextGuid. Scalar fields are copied directly; cashier relations are mapped in
 * one batch by TaskCashierRelationMapper and appended one by one, each awaited before the next.
 * Failures are reported to WebErrorLog and rethrown. MapListAsync forwards sequences to
 * MapperUtilities with this mapper and an extra argument of 20.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Global.Tasks;
using EntityCache.Entities;
using Newtonsoft.Json;
using PacketParser.Entities;
using PacketParser.Mapping;

namespace EntityCache.Mapping.Global.Tasks
{
  public class TaskMapper : IItemAsyncMapper<TaskBusiness, TaskBusiness>
  {
    public static TaskMapper Instance { get; private set; } = new TaskMapper();

    public async Task<TaskBusiness> MapAsync(string contextGuid,
      TaskBusiness source,
      TaskBusiness destination = null,
      string tranName = "", CancellationToken token = default)
    {
      try
      {
        if (source == null)
        {
          destination = null;
          return destination;
        }

        if (destination == null)
          destination = new TaskBusiness(contextGuid);
        destination.ContextGuid = contextGuid;
        destination.Guid = source.Guid;
        destination.Title = source.Title;
        destination.DateM = source.DateM;
        destination.CashierGuid = source.CashierGuid;
        destination.StartDate = source.StartDate;
        destination.EndDate = source.EndDate;
        destination.StatusId = source.StatusId;
        destination.Status = source.Status;
        destination.Description = source.Description;
        destination.MasterGuid = source.MasterGuid;
        destination.Modified = source.Modified;
        destination.MetaData = source.MetaData;
        destination.Id2 = source.Id2;
        // Comparing with true treats a null CashierList the same as an empty one, so relation
        // mapping is skipped.
        if (source.CashierList?.Any() == true)
        {
          // ConfigureAwait(false) lets the continuations resume without the caller's
          // synchronization context, so the method does not return to that context between awaits.
          List<TaskCashierRelationBusiness> cashierRelList =
            await TaskCashierRelationMapper.Instance.MapListAsync(contextGuid, source.CashierList,
              new List<TaskCashierRelationBusiness>(), tranName, token).ConfigureAwait(false);
          foreach (TaskCashierRelationBusiness item in cashierRelList)
          {
            await destination.AddDetailCashierRelationListAsync(item).ConfigureAwait(false);
          }
        }
        return destination;
      }
      catch (Exception ex)
      {
        // The exception is logged, then rethrown with throw so that the original stack trace
        // reaches the caller.
        WebErrorLog.Instance.StartLog(ex);
        throw;
      }
    }
    public Task<List<TaskBusiness>> MapListAsync(string contextGuid,
      IEnumerable<TaskBusiness> source,
      List<TaskBusiness> destination = null,
      string tranName = "", CancellationToken token = default)
    {
      return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName,
        20);
    }
  }
}
