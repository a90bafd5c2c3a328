/*
 * Copies every data and sync field from one BioDataBusiness onto another, creating the destination
 * with BioDataBusiness.GenerateDefaultAsync when none is given. Lists are mapped by handing this
 * mapper to MapperUtilities.MapListAsync. The shared Instance has no fields of its own.
 */
using System;
using System.Collections.Generic;
using EntityCache.Business.Attendance;
using PacketParser.Mapping;
using System.Threading.Tasks;
using System.Threading;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace EntityCache.Mapping.BusinessMappers.Attendance
{
    public class BioDataMapper : IItemAsyncMapper<BioDataBusiness, BioDataBusiness>
    {
        public static BioDataMapper Instance { get; private set; } = new BioDataMapper();
        /// <summary>
        /// A null source yields null, whatever destination was passed. ContextGuid comes from the
        /// argument rather than the source, and ChangeStatus is not copied, so a freshly generated
        /// destination stays New. The generated Guid is replaced by source.Guid.
        /// </summary>
        public async Task<BioDataBusiness> MapAsync(string contextGuid, BioDataBusiness source, BioDataBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                if (destination == null)
                {
                    destination = await BioDataBusiness.GenerateDefaultAsync(contextGuid).ConfigureAwait(false);
                }

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.PersonGuid = source.PersonGuid;
                destination.EnrolType = source.EnrolType;

                destination.Ordinal = source.Ordinal;
                destination.Data = source.Data;
                destination.Status = source.Status;
                destination.Modified = source.Modified;

                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;

                return destination;
            }
            catch (Exception ex)
            {
                // Unlike the save paths of the business classes, mapping errors are logged and
                // then rethrown to the caller.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        public Task<List<BioDataBusiness>> MapListAsync(string contextGuid, IEnumerable<BioDataBusiness> source, List<BioDataBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Delegates each item to this mapper's MapAsync through MapperUtilities, passing the
            // optional destination list along.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

    }
}
