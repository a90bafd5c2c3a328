/*
 * Copies cheque M-operation records from the business type to the web type, from the web type back
 * to the business type, and from one business object into another. Each MapAsync overload fills
 * the destination it is given, or a new one, assigns the fields one by one and returns an already
 * completed task, so nothing runs asynchronously. The directions differ only in dates: toward the
 * web DateMUtc is computed from DateM, and on the way back DateM comes from DateMUtc when it has a
 * value and DateUtc is recomputed from that DateM. The list overloads hand whole sequences to the
 * MapListAsync extension with this mapper, and Instance offers one shared object.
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
    /// The class has no fields, so one object can serve every caller. The compiler picks among the
    /// three MapAsync overloads by the static types of source and destination.
    /// </summary>
    public class ChequeMOperationMapper : IItemAsyncMapper<ChequeMOperationBusiness, WebChequeMOperation>
                                           , IItemAsyncMapper<ChequeMOperationBusiness, ChequeMOperationBusiness>
                                           , IItemAsyncMapper<WebChequeMOperation, ChequeMOperationBusiness>
    { 
        /// <summary>
        /// Business to web. A destination passed in is overwritten in place and returned, so the
        /// caller's object and the result are the same instance.
        /// </summary>
        public Task<WebChequeMOperation> MapAsync(string contextGuid, ChequeMOperationBusiness source, WebChequeMOperation destination = null, string tranName = "", CancellationToken token = default)
        {
            // Any exception while copying is logged and rethrown with `throw;`, which keeps the
            // original stack trace for the caller.
            try
            {
                // A null source yields a completed task holding null whatever destination was
                // passed, and a passed destination is left untouched.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                destination ??= new WebChequeMOperation()
;
                destination.GuidCheque = source.GuidCheque;
destination.DateM = source.DateM;
// ToUniversalTime treats a Local or Unspecified DateM as local time. For example, at a local
// offset of +03:30 a DateM of 12:00 becomes 08:30 UTC, and a DateM already of Utc kind stays as it
// is.
destination.DateMUtc = source.DateM.ToUniversalTime();
destination.CashierGuid = source.CashierGuid;
destination.SanadNO = source.SanadNO;
destination.SanadSt = source.SanadSt;
destination.Guid = source.Guid;
destination.Modified = source.Modified;
destination.DateSabt = source.DateSabt;
destination.CreditMoeinGuid = source.CreditMoeinGuid;
destination.CreditTafsilGuid = source.CreditTafsilGuid;
destination.Avale2re_Transfer = source.Avale2re_Transfer;
destination.DebitMoeinGuid = source.DebitMoeinGuid;
destination.DebitTafsilGuid = source.DebitTafsilGuid;
destination.Ordinal = source.Ordinal;
destination.OldState = source.OldState;
destination.NewState = source.NewState;
destination.IsCreditTafsilAffective = source.IsCreditTafsilAffective;
destination.IsDebitTafsilAffective = source.IsDebitTafsilAffective;
destination.Description = source.Description;
destination.AsType = source.AsType;
destination.AsGuid = source.AsGuid;
destination.IsSanadAffective = source.IsSanadAffective;
destination.StatusId = source.StatusId;
// DateUtc is copied as stored here, while the web-to-business overload below recomputes it from
// DateM.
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
        /// Business to business. Every mapped field is overwritten, so an existing destination ends
        /// up matching source in all of them except ContextGuid.
        /// </summary>
        public Task<ChequeMOperationBusiness> MapAsync(string contextGuid, ChequeMOperationBusiness source, ChequeMOperationBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // A new business object receives contextGuid through its constructor, and the
                // explicit assignment further down covers a destination that was passed in.
                destination ??=  new ChequeMOperationBusiness(contextGuid);
                destination.GuidCheque = source.GuidCheque;
destination.DateM = source.DateM;
destination.CashierGuid = source.CashierGuid;
destination.SanadNO = source.SanadNO;
destination.SanadSt = source.SanadSt;
destination.Guid = source.Guid;
destination.Modified = source.Modified;
destination.DateSabt = source.DateSabt;
destination.CreditMoeinGuid = source.CreditMoeinGuid;
destination.CreditTafsilGuid = source.CreditTafsilGuid;
destination.Avale2re_Transfer = source.Avale2re_Transfer;
destination.DebitMoeinGuid = source.DebitMoeinGuid;
destination.DebitTafsilGuid = source.DebitTafsilGuid;
destination.Ordinal = source.Ordinal;
destination.OldState = source.OldState;
destination.NewState = source.NewState;
destination.IsCreditTafsilAffective = source.IsCreditTafsilAffective;
destination.IsDebitTafsilAffective = source.IsDebitTafsilAffective;
destination.Description = source.Description;
destination.AsType = source.AsType;
destination.AsGuid = source.AsGuid;
destination.IsSanadAffective = source.IsSanadAffective;
destination.StatusId = source.StatusId;
// ContextGuid comes from the argument, not from source, so copying can place the result in a
// different context than the one it came from.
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
        /// Web to business. This is the reverse of the first overload, with dates reconstructed
        /// from the UTC value the web side carries.
        /// </summary>
        public Task<ChequeMOperationBusiness> MapAsync(string contextGuid, WebChequeMOperation source, ChequeMOperationBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                destination ??=  new ChequeMOperationBusiness(contextGuid);
                destination.GuidCheque = source.GuidCheque;
// DateMUtc is nullable. When it is set it wins and is turned into local time, so 08:30 UTC at
// +03:30 gives 12:00, undoing the conversion in the first overload; otherwise DateM is used as
// sent.
destination.DateM = source.DateMUtc.HasValue ? source.DateMUtc.Value.ToLocalTime() : source.DateM;
destination.CashierGuid = source.CashierGuid;
destination.SanadNO = source.SanadNO;
destination.SanadSt = source.SanadSt;
destination.Guid = source.Guid;
destination.Modified = source.Modified;
destination.DateSabt = source.DateSabt;
destination.CreditMoeinGuid = source.CreditMoeinGuid;
destination.CreditTafsilGuid = source.CreditTafsilGuid;
destination.Avale2re_Transfer = source.Avale2re_Transfer;
destination.DebitMoeinGuid = source.DebitMoeinGuid;
destination.DebitTafsilGuid = source.DebitTafsilGuid;
destination.Ordinal = source.Ordinal;
destination.OldState = source.OldState;
destination.NewState = source.NewState;
destination.IsCreditTafsilAffective = source.IsCreditTafsilAffective;
destination.IsDebitTafsilAffective = source.IsDebitTafsilAffective;
destination.Description = source.Description;
destination.AsType = source.AsType;
destination.AsGuid = source.AsGuid;
destination.IsSanadAffective = source.IsSanadAffective;
destination.StatusId = source.StatusId;
destination.ContextGuid = contextGuid;
// DateUtc is recomputed from the DateM chosen above, not copied from the web object, so it
// follows DateMUtc when that was present.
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
        /// The list overloads pass this instance as the item mapper, so each element goes through
        /// the MapAsync overload whose types match. The token parameter is not passed on.
        /// </summary>
        public Task<List<WebChequeMOperation>> MapListAsync(string contextGuid, IEnumerable<ChequeMOperationBusiness> source, List<WebChequeMOperation> destination = null, string tranName = "", CancellationToken token = default)
            => source.MapListAsync(contextGuid, this, destination, tranName);
        public Task<List<ChequeMOperationBusiness>> MapListAsync(string contextGuid, IEnumerable<ChequeMOperationBusiness> source, List<ChequeMOperationBusiness> destination = null, string tranName = "", CancellationToken token = default)
            => source.MapListAsync(contextGuid, this, destination, tranName);
        public Task<List<ChequeMOperationBusiness>> MapListAsync(string contextGuid, IEnumerable<WebChequeMOperation> source, List<ChequeMOperationBusiness> destination = null, string tranName = "", CancellationToken token = default)
            => source.MapListAsync(contextGuid, this, destination, tranName);

        /// <summary>
        /// The setter is private, so only this class can replace the shared instance.
        /// </summary>
        public static ChequeMOperationMapper Instance { get; private set; } = new();
    }
}
