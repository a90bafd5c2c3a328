/*
 * Copies SaveTempBusiness objects field by field into a new or existing SaveTempBusiness and
 * rebinds the copy to the caller's context guid. The item method runs synchronously and returns an
 * already completed task. The list method passes this instance as the item mapper to the shared
 * MapListAsync extension.
 */
using EntityCache.Business.Global;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.Global
{
    public class SaveTempMapper : IItemAsyncMapper<SaveTempBusiness, SaveTempBusiness>
    {
        #region  -- Instances --

        /// <summary>
        /// The class has no fields, so one shared instance is enough.
        /// </summary>
        public static SaveTempMapper Instance { get; private set; } = new SaveTempMapper();

        #endregion

        #region  -- Mapping --

        public Task<SaveTempBusiness> MapAsync(string contextGuid, SaveTempBusiness source, SaveTempBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // Unlike the push-notification mapper, a null source always yields null, even when
                // a destination was supplied. That destination object is left unmodified.
                if (source == null) //source == null
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A supplied destination is overwritten in place, and the same reference is
                // returned.
                if (destination == null)
                {
                    destination = new SaveTempBusiness(contextGuid);
                }

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Description = source.Description;
                destination.Status = source.Status;
                destination.AsGuid = source.AsGuid;
                destination.AsType = source.AsType;
                destination.Id2 = source.Id2;
                destination.Description = source.Description;
                destination.SerialedData = source.SerialedData;
                destination.DateM = source.DateM;
                // The context comes from the argument, not from source.
                destination.ContextGuid = contextGuid;

            }
            catch (Exception ex)
            {
                // Logs and rethrows, so the exception reaches the caller synchronously rather than
                // inside the returned task.
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<List<SaveTempBusiness>> MapListAsync(string contextGuid, IEnumerable<SaveTempBusiness> source, List<SaveTempBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        #endregion

    }
}
