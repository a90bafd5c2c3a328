/*
 * Copies a gift business object field by field into another object of the same type, binding the
 * copy to the caller's context. MapAsync does its work synchronously and wraps the result in a
 * completed task. MapListAsync passes this mapper to MapperUtilities.MapListAsync for collections,
 * and Instance exposes one shared mapper.
 */
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Gift
{
    public class GiftMapper : IItemAsyncMapper<Business.Accounting.Gift.GiftBusiness, Business.Accounting.Gift.GiftBusiness>
    {
        #region Methods
        public static GiftMapper Instance { get; private set; } = new GiftMapper();
        /// <summary>
        /// This method is not async, so an exception raised inside it is rethrown straight to the
        /// caller instead of being stored in the returned task.
        /// </summary>
        public Task<Business.Accounting.Gift.GiftBusiness> MapAsync(string contextGuid, Business.Accounting.Gift.GiftBusiness source, Business.Accounting.Gift.GiftBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {

                // A null source gives a completed task holding null, and any destination passed in
                // is left unchanged.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new Business.Accounting.Gift.GiftBusiness(contextGuid);

                }

                // ContextGuid comes from the caller, not from source; the remaining fields are
                // copied as they are.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Status = source.Status;

                destination.Titel = source.Titel;
                destination.Discription = source.Discription;
                destination.Type = source.Type;
                destination.TypeClass = source.TypeClass;




                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {

                // Logs with an empty message, then rethrows the original exception unchanged.
                Serilog.Log.Error(ex, "");
                throw ;
            }
        }





        public Task<List<Business.Accounting.Gift.GiftBusiness>> MapListAsync(string contextGuid, IEnumerable<Business.Accounting.Gift.GiftBusiness> source, List<Business.Accounting.Gift.GiftBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }





        #endregion



    }





}
