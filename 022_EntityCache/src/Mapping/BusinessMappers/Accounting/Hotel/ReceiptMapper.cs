/*
 * Copies a hotel receipt business object field by field into another object of the same type,
 * binding the copy to the caller's context. MapAsync runs synchronously and returns a completed
 * task. MapListAsync passes this mapper to MapperUtilities.MapListAsync for collections, and
 * Instance provides the shared mapper.
 */
using EntityCache.Business.Accounting.Hotel;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Hotel
{
    public class ReceiptMapper : IItemAsyncMapper<ReceiptBusiness, ReceiptBusiness>
    {
        #region Methods

        public static ReceiptMapper Instance { get; private set; } = new ReceiptMapper();
        /// <summary>
        /// This method is not async, so an error inside it is thrown directly to the caller rather
        /// than carried by the returned task.
        /// </summary>
        public Task<ReceiptBusiness> MapAsync(string contextGuid, ReceiptBusiness source, ReceiptBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source returns a completed task holding null, and any destination passed
                // in is not modified.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new ReceiptBusiness(contextGuid);

                }


                // ContextGuid comes from the caller; the other fields are copied from source as
                // they are.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.CustomerGuid = source.CustomerGuid;
                destination.OrderGuid = source.OrderGuid;
                destination.PresenterGuid = source.PresenterGuid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.Number = source.Number;
                destination.Description = source.Description;
                destination.Discount = source.Discount;
                destination.PepolCount = source.PepolCount;
                destination.DateM = source.DateM;

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // Logs the exception with an empty message and rethrows it, keeping the original
                // stack trace.
                Serilog.Log.Error(ex, "");
                throw;
            }
        }





        public Task<List<ReceiptBusiness>> MapListAsync(string contextGuid, IEnumerable<ReceiptBusiness> source, List<ReceiptBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }





        #endregion



    }
}
