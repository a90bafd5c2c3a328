/*
 * Copies a temporary bill's order and placement links into a TempBillBusiness for the caller's
 * context, either one item at a time or as a list through MapperUtilities with this mapper.
 */
using EntityCache.Business.Accounting.Bill;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Bill
{
    public class TempBillMapper : IItemAsyncMapper<TempBillBusiness, TempBillBusiness>
    {

        public Task<TempBillBusiness> MapAsync(string contextGuid, TempBillBusiness source, TempBillBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    // A null source gives null, whatever destination was passed.
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new TempBillBusiness(contextGuid);

                #region TempBill

                // Only the context, OrderGuid and PlacementGuid are written, so any other values
                // on a passed destination stay as they were.
                destination.ContextGuid = contextGuid;
                destination.OrderGuid = source.OrderGuid;
                destination.PlacementGuid = source.PlacementGuid;

                #endregion

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // Logged and rethrown with the original stack trace.
                Log.Error(ex, "");
                throw;
            }
        }


        public Task<List<TempBillBusiness>> MapListAsync(string contextGuid, IEnumerable<TempBillBusiness> source, List<TempBillBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }


        public static TempBillMapper Instance { get; private set; } = new TempBillMapper();
    }
}
