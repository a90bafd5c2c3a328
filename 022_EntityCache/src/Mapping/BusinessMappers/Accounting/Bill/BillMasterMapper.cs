/*
 * Copies a bill header from one BillMasterBusiness to another in the caller's context, keeping its
 * Guid, its payment, cashier and reception links, its document fields and its Sum. The list
 * overload runs through MapperUtilities with this mapper, and any failure is logged and rethrown.
 */
using EntityCache.Business.Accounting.Bill;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Bill
{
    /// <summary>
    /// Internal, so it is reachable only inside this assembly, where the static Instance serves as
    /// the usual entry point.
    /// </summary>
    internal class BillMasterMapper : IItemAsyncMapper<BillMasterBusiness, BillMasterBusiness>
    {

        public Task<BillMasterBusiness> MapAsync(string contextGuid, BillMasterBusiness source, BillMasterBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    // Null in, null out; a passed destination is left untouched.
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new BillMasterBusiness(contextGuid);

                #region BillMaster

                // ContextGuid comes from the argument, not from the source, so a header can be
                // placed in another context while keeping the source Guid copied below.
                destination.ContextGuid = contextGuid;
                destination.PardakhtGuid = source.PardakhtGuid;
                destination.CashierGuid = source.CashierGuid;
                destination.Status = source.Status;
                destination.Date = source.Date;
                destination.ReceptionGuid = source.ReceptionGuid;
                destination.Guid = source.Guid;
                destination.SanadNumber = source.SanadNumber;
                destination.SanadSt = source.SanadSt;
                destination.Sum = source.Sum;

                #endregion

                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // The exception is logged and rethrown so callers still see it.
                Log.Error(ex, "");
                throw;
            }
        }


        public Task<List<BillMasterBusiness>> MapListAsync(string contextGuid, IEnumerable<BillMasterBusiness> source, List<BillMasterBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }


        public static BillMasterMapper Instance { get; private set; } = new BillMasterMapper();
    }
}
