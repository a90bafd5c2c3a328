/*
 * Clones a TTMS business object into another one under a given context. The header properties
 * copied are Guid, Modified, Status, DateM, FilePath, Priod, Year and State. The list form goes
 * through MapperUtilities with explicit type arguments and this mapper.
 */
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.TTMS
{
    public class TTMSMapper :
        IItemAsyncMapper<Business.Accounting.TTMS.TTMSBusiness, Business.Accounting.TTMS.TTMSBusiness>
    {
        public static TTMSMapper Instance { get; private set; } = new TTMSMapper();

        /// <summary>
        /// A null source returns a completed task holding null, and the caller's object is not
        /// modified.
        /// </summary>
        public Task<Business.Accounting.TTMS.TTMSBusiness> MapAsync(string contextGuid, Business.Accounting.TTMS.TTMSBusiness source, Business.Accounting.TTMS.TTMSBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A caller-supplied destination is reused as is. Properties not listed below keep
                // their earlier values.
                if (destination == null)
                    destination = new Business.Accounting.TTMS.TTMSBusiness(contextGuid);


                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.DateM = source.DateM;
                destination.FilePath = source.FilePath;
                destination.Priod = source.Priod;
                destination.Year = source.Year;
                destination.State = source.State;

                // The context is set after the copied properties and always from the parameter.
                destination.ContextGuid = contextGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            // This is reached only on success, since the catch always rethrows after logging.
            return Task.FromResult(destination);
        }

        public Task<List<Business.Accounting.TTMS.TTMSBusiness>> MapListAsync(
            string contextGuid,
            IEnumerable<Business.Accounting.TTMS.TTMSBusiness> source,
            List<Business.Accounting.TTMS.TTMSBusiness> destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            // Passes this instance and pins both type arguments to TTMSBusiness.
            return MapperUtilities.MapListAsync<Business.Accounting.TTMS.TTMSBusiness, Business.Accounting.TTMS.TTMSBusiness>
                 (source, contextGuid, this, destination, tranName);
        }
    }
}
