/*
 * Copies a TTMS detail business object into another of the same type under a given context. Guid,
 * Modified, Status, AsGuid, AsType, Description and MasterGuid are carried across, and the list
 * form delegates to MapperUtilities with this mapper.
 */
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.TTMS
{
    public class TTMSDetailMapper :
        IItemAsyncMapper<Business.Accounting.TTMS.TTMSDetBusiness, Business.Accounting.TTMS.TTMSDetBusiness>
    {
        public static TTMSDetailMapper Instance { get; private set; } = new TTMSDetailMapper();

        /// <summary>
        /// Here the success path returns after the try block, while the null-source path returns
        /// early from inside it.
        /// </summary>
        public Task<Business.Accounting.TTMS.TTMSDetBusiness> MapAsync(string contextGuid, Business.Accounting.TTMS.TTMSDetBusiness source, Business.Accounting.TTMS.TTMSDetBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // A supplied destination is overwritten in place, and the same reference is
                // returned.
                if (destination == null)
                    destination = new Business.Accounting.TTMS.TTMSDetBusiness(contextGuid);


                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.AsGuid = source.AsGuid;
                destination.AsType = source.AsType;
                destination.Description = source.Description;
                destination.MasterGuid = source.MasterGuid;
                // The context is written last and comes from the parameter, never from the source.
                // This ties a reused destination to the caller's context.
                destination.ContextGuid = contextGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            // The result is reached only when no exception occurred, because the catch always
            // rethrows after logging.
            return Task.FromResult(destination);
        }
        public Task<List<Business.Accounting.TTMS.TTMSDetBusiness>> MapListAsync(
            string contextGuid,
            IEnumerable<Business.Accounting.TTMS.TTMSDetBusiness> source,
            List<Business.Accounting.TTMS.TTMSDetBusiness> destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            // The explicit type arguments pin the single business-to-business pairing, and this
            // instance is passed as the mapper.
            return MapperUtilities.MapListAsync<Business.Accounting.TTMS.TTMSDetBusiness, Business.Accounting.TTMS.TTMSDetBusiness>
                 (source, contextGuid, this, destination, tranName);
        }
    }
}
