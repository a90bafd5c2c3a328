/*
 * Copies an AdvCategoryBusiness onto another object of the same type. The target is either a
 * caller-supplied object, updated in place, or a new one built for the given context. MapListAsync
 * hands the items of a sequence to MapperUtilities along with this mapper's shared Instance, so
 * MapAsync does the per-item copy.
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
    public class AdvCategoryMapper : IItemAsyncMapper<AdvCategoryBusiness, AdvCategoryBusiness>
    {
        /// <summary>
        /// Created once when the type is first used; the class keeps no per-call state, so every
        /// call works only on its arguments.
        /// </summary>
        public static AdvCategoryMapper Instance { private set; get; } = new AdvCategoryMapper();
        /// <summary>
        /// Not async, so an exception here is logged and thrown straight to the caller rather than
        /// carried inside the returned task.
        /// </summary>
        public Task<AdvCategoryBusiness> MapAsync(string contextGuid, AdvCategoryBusiness source,
            AdvCategoryBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source yields a null result even when a destination was passed, and that
                // destination is left as it was.
                if (source == null)
                {
                    destination = null;

                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    destination = new AdvCategoryBusiness(contextGuid);
                }
                // A supplied destination is moved to the caller's context; any field not assigned
                // below keeps its previous value.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.ParentGuid = source.ParentGuid;
                destination.Type = source.Type;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<AdvCategoryBusiness>> MapListAsync(string contextGuid, IEnumerable<AdvCategoryBusiness> source,
            List<AdvCategoryBusiness> destination = null,
            string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
