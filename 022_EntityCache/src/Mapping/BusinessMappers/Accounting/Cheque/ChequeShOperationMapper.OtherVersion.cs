/*
 * Copies cheque Sh-operation records from the business type to the web type, from the web type to
 * the business type, and between two business objects, in the same way as the M-operation mapper.
 * It handles a smaller set of fields, and the cheque reference travels as ChequeGuid. Each
 * MapAsync overload fills or creates its destination and returns it in a completed task. Going to
 * the web, DateMUtc is derived from DateM; coming back, DateM prefers DateMUtc and DateUtc is then
 * derived from DateM. The list overloads and the shared Instance work as in the other cheque
 * mapper.
 */
using EntityCache.Business.Accounting.Cheque;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Cheque
{
    /// <summary>
    /// The mapper holds no state; the overload is chosen from the declared source and destination
    /// types.
    /// </summary>
    public class ChequeShOperationMapper : IItemAsyncMapper<ChequeShOperationBusiness, WebChequeShOperation>
                                           , IItemAsyncMapper<ChequeShOperationBusiness, ChequeShOperationBusiness>
                                           , IItemAsyncMapper<WebChequeShOperation, ChequeShOperationBusiness>
    { 
        /// <summary>
        /// Business to web. A supplied destination is reused and every listed field is overwritten
        /// on it.
        /// </summary>
        public Task<WebChequeShOperation> MapAsync(string contextGuid, ChequeShOperationBusiness source, WebChequeShOperation destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a completed task holding null, and any destination the
                // caller passed is neither changed nor returned.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                destination ??= new WebChequeShOperation()
;
                destination.DateM = source.DateM;
// A Local or Unspecified DateM is read as local time. At +03:30, 09:00 becomes 05:30 UTC.
destination.DateMUtc = source.DateM.ToUniversalTime();
destination.CashierGuid = source.CashierGuid;
destination.SanadSt = source.SanadSt;
destination.Guid = source.Guid;
destination.Modified = source.Modified;
destination.CreditMoeinGuid = source.CreditMoeinGuid;
destination.CreditTafsilGuid = source.CreditTafsilGuid;
destination.DebitMoeinGuid = source.DebitMoeinGuid;
destination.DebitTafsilGuid = source.DebitTafsilGuid;
destination.Ordinal = source.Ordinal;
destination.OldState = source.OldState;
destination.NewState = source.NewState;
destination.SanadNo = source.SanadNo;
destination.ChequeGuid = source.ChequeGuid;
destination.StatusId = source.StatusId;
// DateUtc is passed through unchanged here, not derived from DateM.
destination.DateUtc = source.DateUtc;
destination.Price = source.Price;
                return Task.FromResult(destination);
            }
            catch (Exception e)  
            {
                Log.Error(e, "");
                throw;
            }
        } 
        /// <summary>
        /// Business to business. The result matches source in every field assigned here except
        /// ContextGuid, which takes the argument.
        /// </summary>
        public Task<ChequeShOperationBusiness> MapAsync(string contextGuid, ChequeShOperationBusiness source, ChequeShOperationBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                destination ??=  new ChequeShOperationBusiness(contextGuid);
                destination.DateM = source.DateM;
destination.CashierGuid = source.CashierGuid;
destination.SanadSt = source.SanadSt;
destination.Guid = source.Guid;
destination.Modified = source.Modified;
destination.CreditMoeinGuid = source.CreditMoeinGuid;
destination.CreditTafsilGuid = source.CreditTafsilGuid;
destination.DebitMoeinGuid = source.DebitMoeinGuid;
destination.DebitTafsilGuid = source.DebitTafsilGuid;
destination.Ordinal = source.Ordinal;
destination.OldState = source.OldState;
destination.NewState = source.NewState;
destination.SanadNo = source.SanadNo;
destination.ChequeGuid = source.ChequeGuid;
destination.StatusId = source.StatusId;
destination.ContextGuid = contextGuid;
destination.DateUtc = source.DateUtc;
destination.Price = source.Price;
                return Task.FromResult(destination);
            }
            catch (Exception e)  
            {
                Log.Error(e, "");
                throw;
            }
        } 
        /// <summary>
        /// Web to business, restoring local dates from the UTC value when the sender supplied one.
        /// </summary>
        public Task<ChequeShOperationBusiness> MapAsync(string contextGuid, WebChequeShOperation source, ChequeShOperationBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                destination ??=  new ChequeShOperationBusiness(contextGuid);
                destination.DateM = source.DateMUtc.HasValue ? source.DateMUtc.Value.ToLocalTime() : source.DateM;
destination.CashierGuid = source.CashierGuid;
destination.SanadSt = source.SanadSt;
destination.Guid = source.Guid;
destination.Modified = source.Modified;
destination.CreditMoeinGuid = source.CreditMoeinGuid;
destination.CreditTafsilGuid = source.CreditTafsilGuid;
destination.DebitMoeinGuid = source.DebitMoeinGuid;
destination.DebitTafsilGuid = source.DebitTafsilGuid;
destination.Ordinal = source.Ordinal;
destination.OldState = source.OldState;
destination.NewState = source.NewState;
destination.SanadNo = source.SanadNo;
destination.ChequeGuid = source.ChequeGuid;
destination.StatusId = source.StatusId;
// ContextGuid is the caller's argument, not a value carried by the web object.
destination.ContextGuid = contextGuid;
// Derived from the DateM mapped above, so it follows DateMUtc when the sender gave it.
destination.DateUtc = destination.DateM.ToUniversalTime();
destination.Price = source.Price;
                return Task.FromResult(destination);
            }
            catch (Exception e)  
            {
                Log.Error(e, "");
                throw;
            }
        }
        /// <summary>
        /// Each list overload passes this instance to the MapListAsync extension as the per-item
        /// mapper. The cancellation token stays here.
        /// </summary>
        public Task<List<WebChequeShOperation>> MapListAsync(string contextGuid, IEnumerable<ChequeShOperationBusiness> source, List<WebChequeShOperation> destination = null, string tranName = "", CancellationToken token = default)
            => source.MapListAsync(contextGuid, this, destination, tranName);
        public Task<List<ChequeShOperationBusiness>> MapListAsync(string contextGuid, IEnumerable<ChequeShOperationBusiness> source, List<ChequeShOperationBusiness> destination = null, string tranName = "", CancellationToken token = default)
            => source.MapListAsync(contextGuid, this, destination, tranName);
        public Task<List<ChequeShOperationBusiness>> MapListAsync(string contextGuid, IEnumerable<WebChequeShOperation> source, List<ChequeShOperationBusiness> destination = null, string tranName = "", CancellationToken token = default)
            => source.MapListAsync(contextGuid, this, destination, tranName);

        /// <summary>
        /// A single shared mapper whose setter only this class can reach.
        /// </summary>
        public static ChequeShOperationMapper Instance { get; private set; } = new();
    }
}
