/*
 * Copies a Scale_PrdVahedBusiness's Guid, Name, Status and Description onto a caller-given or new
 * object and assigns the caller's context GUID. One shared Instance exposes MapAsync for single
 * objects and MapListAsync, which passes sequences and this mapper to
 * MapperUtilities.MapListAsync.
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
    public class Scale_PrdVahedMapper : IItemAsyncMapper<Scale_PrdVahedBusiness, Scale_PrdVahedBusiness>
    {
        #region Singleton Property

        public static Scale_PrdVahedMapper Instance { get; private set; } = new Scale_PrdVahedMapper();

        #endregion Singleton Property
        /// <summary>
        /// Awaits nothing: the task it returns is already complete, and errors are thrown by the
        /// call itself.
        /// </summary>
        public Task<Scale_PrdVahedBusiness> MapAsync(string contextGuid, Scale_PrdVahedBusiness source, Scale_PrdVahedBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                {
                    destination = new Scale_PrdVahedBusiness(contextGuid);
                }
                destination.Guid = source.Guid;
                destination.Name = source.Name;
                // Properties other than these four and ContextGuid keep whatever values the
                // destination or its constructor gave them.
                destination.Status = source.Status;
                destination.Description = source.Description;
                destination.ContextGuid = contextGuid;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<List<Scale_PrdVahedBusiness>> MapListAsync(string contextGuid, IEnumerable<Scale_PrdVahedBusiness> source, List<Scale_PrdVahedBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
        {
            // The helper receives source before contextGuid, the reverse of this method's order.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
