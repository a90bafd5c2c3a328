/*
 * Copies a Scale_PrdGroupBusiness's Name, Status, Description and Guid onto a supplied or newly
 * created object and gives it the caller's context GUID. MapAsync maps one group, and MapListAsync
 * hands lists to MapperUtilities.MapListAsync with this mapper. Callers share the static Instance.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Scale;
using PacketParser.Mapping;
using Serilog;
namespace EntityCache.Mapping.BusinessMappers.Scale
{
    public class Scale_PrdGroupMapper : IItemAsyncMapper<Scale_PrdGroupBusiness, Scale_PrdGroupBusiness>
    {
        #region Singleton Property

        public static Scale_PrdGroupMapper Instance { get; private set; } = new Scale_PrdGroupMapper();

        #endregion Singleton Property
        public Task<Scale_PrdGroupBusiness> MapAsync(string contextGuid, Scale_PrdGroupBusiness source, Scale_PrdGroupBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            try
            {
                if (source == null)
                {
                    // Null in, null out: the result is a completed task holding null, whatever
                    // destination was passed.
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    destination = new Scale_PrdGroupBusiness(contextGuid);
                }
                destination.Name = source.Name;
                destination.Status = source.Status;
                destination.Description = source.Description;
                destination.Guid = source.Guid;
                // Overrides any ContextGuid the source carried, so the copy belongs to the context
                // named by the argument.
                destination.ContextGuid = contextGuid;
            }
            catch (Exception e)
            {
                // Logged, then rethrown with throw; so the stack trace survives.
                Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<List<Scale_PrdGroupBusiness>> MapListAsync(string contextGuid, IEnumerable<Scale_PrdGroupBusiness> source, List<Scale_PrdGroupBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
