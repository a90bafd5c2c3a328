/*
 * Copies a placement-facilities link into another object of the same type. Only the two linked
 * guids are copied, and the copy is bound to the caller's context. MapAsync finishes synchronously
 * and returns a completed task. MapListAsync passes this mapper to MapperUtilities.MapListAsync
 * for collections.
 */
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Hotel
{
    public class PlacementFacilitiesRelationMapper : IItemAsyncMapper<Business.Accounting.Hotel.PlacementFacilitiesRelationBusiness, Business.Accounting.Hotel.PlacementFacilitiesRelationBusiness>
    {



        public static PlacementFacilitiesRelationMapper Instance { get; private set; } = new PlacementFacilitiesRelationMapper();

        #region Methods
        /// <summary>
        /// This method is not async, so an exception thrown here reaches the caller directly rather
        /// than as a faulted task.
        /// </summary>
        public Task<Business.Accounting.Hotel.PlacementFacilitiesRelationBusiness> MapAsync(string contextGuid, Business.Accounting.Hotel.PlacementFacilitiesRelationBusiness source, Business.Accounting.Hotel.PlacementFacilitiesRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source yields a completed task holding null, and the destination passed
                // in is left as it was.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A new link is created with contextGuid when the caller gives no destination
                // object.
                if (destination == null)
                {
                    destination = new Business.Accounting.Hotel.PlacementFacilitiesRelationBusiness(contextGuid);
                }

                // The context is taken from the caller's contextGuid, while the two guids are
                // copied from source unchanged.
                destination.ContextGuid = contextGuid;
                destination.FacilitiesGuid = source.FacilitiesGuid;
                destination.PlacementGuid = source.PlacementGuid;


                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // Logs the exception with an empty message and rethrows it unchanged.
                Serilog.Log.Error(ex, "");
                throw;
            }
        }





        public Task<List<Business.Accounting.Hotel.PlacementFacilitiesRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<Business.Accounting.Hotel.PlacementFacilitiesRelationBusiness> source, List<Business.Accounting.Hotel.PlacementFacilitiesRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }





        #endregion








    }





}
