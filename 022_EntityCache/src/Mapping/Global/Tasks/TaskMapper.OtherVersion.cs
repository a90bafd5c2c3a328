/*
 * Copies one TaskBusiness into another, header fields first and then the cashier relations.
 * TaskCashierRelationMapper maps the relations as a batch into a new list, and each result is
 * attached to the destination in turn with AddDetailCashierRelationListAsync. MapListAsync runs
 * the same per-item mapping over a sequence via MapperUtilities, and any exception is logged
 * through Serilog and rethrown.
 */
using EntityCache.Business.Global.Tasks;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.Global.Tasks
{
    public class TaskMapper : IItemAsyncMapper<TaskBusiness, TaskBusiness>
    {
        public async Task<TaskBusiness> MapAsync(string contextGuid, TaskBusiness source, TaskBusiness destination = null, string tranName = "", CancellationToken token = default)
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

                // Context comes from the argument, while Guid and the other scalar fields,
                // including MasterGuid and Id2, are copied from source, so the copy keeps the
                // source identity.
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

                // A null or empty CashierList skips relation mapping entirely. Relations already
                // on a supplied destination are not cleared by this method before new ones are
                // added.
                if (source.CashierList?.Any() ?? false)
                    foreach (var taskBusiness in await TaskCashierRelationMapper.Instance.MapListAsync(contextGuid, source.CashierList, new List<TaskCashierRelationBusiness>(), tranName, token))
                    {
                        await destination.AddDetailCashierRelationListAsync(taskBusiness);
                    }

                return destination;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
        public Task<List<TaskBusiness>> MapListAsync(string contextGuid, IEnumerable<TaskBusiness> source,
            List<TaskBusiness> destination = null, string tranName = "",
            CancellationToken token = default)
        {

            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        static public TaskMapper Instance { get; private set; } = new TaskMapper();
    }
}
