/*
 * Copies a task-to-cashier link, made of cashier, task and type, from one
 * TaskCashierRelationBusiness onto another. The destination is reused if given, otherwise built
 * with the caller's context. Everything runs synchronously inside a try that logs and rethrows,
 * and the result is wrapped in an already completed task. The list form delegates to
 * MapperUtilities with this mapper as the item mapper.
 */
using EntityCache.Business.Global.Tasks;
using Newtonsoft.Json;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.Global.Tasks
{
    public class TaskCashierRelationMapper : IItemAsyncMapper<TaskCashierRelationBusiness, TaskCashierRelationBusiness>
    {
        #region Singletone
        /// <summary>
        /// Shared instance; only this class may reassign it.
        /// </summary>
        public static TaskCashierRelationMapper Instance { get; private set; } = new TaskCashierRelationMapper();
        public TaskCashierRelationMapper()
        {
        }
        #endregion
        public Task<TaskCashierRelationBusiness> MapAsync(string contextGuid, TaskCashierRelationBusiness source, TaskCashierRelationBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {

            try
            {
                // A null source yields a null result, and a supplied destination is not returned.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    destination = new TaskCashierRelationBusiness(contextGuid);
                }

                // The context is set before the three link fields, so even a reused destination
                // ends up in the caller's context.
                destination.ContextGuid = contextGuid;
                destination.CashierGuid = source.CashierGuid;
                destination.TaskGuid = source.TaskGuid;
                destination.Type = source.Type;
            }
            catch (Exception ex)
            {
                // Logged with an empty message, then rethrown so the caller sees the failure.
                Log.Error(ex, string.Empty);
                throw;
            }

            return Task.FromResult(destination);
        }



        public Task<List<TaskCashierRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<TaskCashierRelationBusiness> source, List<TaskCashierRelationBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            // This mapper is passed to MapperUtilities along with the destination list and
            // transaction name.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

        }

    }
}
