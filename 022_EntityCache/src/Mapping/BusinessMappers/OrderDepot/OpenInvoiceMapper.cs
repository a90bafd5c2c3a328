/*
 * Copies the fields of one OpenInvoiceBusiness onto another and wraps the result in a completed
 * task. The target is either a destination the caller supplies or a new one created for
 * contextGuid. A null source gives a null result whatever destination was passed. Errors during
 * the copy go to WebErrorLog.Instance.StartLog and are then rethrown. List mapping is handed to
 * MapperUtilities, with this instance as the item mapper.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.OrderDepot.OpenInvoices;
using PacketParser.Entities;
using PacketParser.Mapping;

namespace EntityCache.Mapping.BusinessMappers.OrderDepot
{
    public class OpenInvoiceMapper : IItemAsyncMapper<OpenInvoiceBusiness, OpenInvoiceBusiness>
    {
        #region IItemAsyncMapper<OpenInvoiceBusiness, OpenInvoiceBusiness> Members

        /// <summary>
        /// The class holds no state, so one shared instance is enough.
        /// </summary>
        public static OpenInvoiceMapper Instance { get; private set; } = new OpenInvoiceMapper();
        public Task<OpenInvoiceBusiness> MapAsync(string contextGuid, OpenInvoiceBusiness source, OpenInvoiceBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A record is created only when none was supplied. A passed-in one is modified in
                // place, so the caller's object and the returned one are the same.
                if (destination == null)
                    destination = new OpenInvoiceBusiness(contextGuid);
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.DateM = source.DateM;
                destination.TafsilGuid = source.TafsilGuid;
                destination.CashierGuid = source.CashierGuid;
                destination.Description = source.Description;
                destination.ReceptionGuid = source.ReceptionGuid;
                destination.PardakhtGuid = source.PardakhtGuid;
                destination.PeopleCount = source.PeopleCount;
                destination.SanadNo = source.SanadNo;
                destination.Sum = source.Sum;
                destination.Number = source.Number;
                destination.SettlementDate = source.SettlementDate;
                return Task.FromResult(destination);
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); throw; }
        }

        #endregion

        /// <summary>
        /// The type arguments are left to inference because this class implements only one mapper
        /// pairing.
        /// </summary>
        public Task<List<OpenInvoiceBusiness>> MapListAsync(string contextGuid, IEnumerable<OpenInvoiceBusiness> source, List<OpenInvoiceBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
