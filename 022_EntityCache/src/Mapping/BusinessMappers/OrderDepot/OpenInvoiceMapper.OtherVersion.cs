/*
 * Copies one OpenInvoiceBusiness onto another, singly or as a list. A null source maps to null.
 * Otherwise the supplied destination is overwritten, or a new one is created for contextGuid. The
 * result comes back as an already completed task, and failures during the copy are logged through
 * Serilog and rethrown.
 */
using EntityCache.Business.OrderDepot.OpenInvoices;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Mapping;

namespace EntityCache.Mapping.BusinessMappers.OrderDepot
{
    public class OpenInvoiceMapper : IItemAsyncMapper<OpenInvoiceBusiness, OpenInvoiceBusiness>
    {
        /// <summary>
        /// The class has no fields, so the shared instance can be reused by any caller.
        /// </summary>
        public static OpenInvoiceMapper Instance { get; private set; } = new OpenInvoiceMapper();
        public Task<OpenInvoiceBusiness> MapAsync(string contextGuid, OpenInvoiceBusiness source, OpenInvoiceBusiness destination = default, string tranName = "", CancellationToken token = default)
        {
            try
			 {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                destination ??= new OpenInvoiceBusiness(contextGuid);

                // ContextGuid is taken from the argument rather than the source, so the copy is
                // rebound to the caller's context. Every other field listed here is read from the
                // source.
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
            catch (Exception e)
			 {
                Serilog.Log.Error(e, "");
                throw;
			}
        }

        /// <summary>
        /// The explicit type arguments name the single OpenInvoiceBusiness pairing this class
        /// implements.
        /// </summary>
        public Task<List<OpenInvoiceBusiness>> MapListAsync(string contextGuid, IEnumerable<OpenInvoiceBusiness> source, List<OpenInvoiceBusiness> destination = default, string tranName = "", CancellationToken token = default)
        {
	        return MapperUtilities.MapListAsync<OpenInvoiceBusiness, OpenInvoiceBusiness>(source, contextGuid, this, destination, tranName);
        }
    }
}
