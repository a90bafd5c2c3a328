/*
 * Maps cheque operation records (ChequeMOperationBusiness) to and from their web transport form
 * (WebChequeMOperation), and also copies business records into one another under a given context.
 * Most fields are copied as they are. The date DateM is also sent as DateMUtc in UTC. On the way
 * back, DateM is rebuilt from DateMUtc when it is present, and DateUtc is derived from the result.
 * Both conversions use the server's local time zone. All three MapAsync overloads return completed
 * tasks, and they log and rethrow on failure. The list overloads pass this mapper to the
 * MapListAsync extension.
 */
namespace EntityCache.Mapping.BusinessMappers.Accounting.Cheque
{
    using EntityCache.Business.Accounting.Cheque;
    using PacketParser.Entities;
    using PacketParser.Mapping;

    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// کلاس تبدیل بازگشتی داده های چک
    /// </summary>
    public class ChequeMOperationMapper : IItemAsyncMapper<ChequeMOperationBusiness, WebChequeMOperation>,
        IItemAsyncMapper<ChequeMOperationBusiness, ChequeMOperationBusiness>, IItemAsyncMapper<WebChequeMOperation, ChequeMOperationBusiness>
    {
        /// <summary>
        /// Stateless shared instance that serves all three directions.
        /// </summary>
        public static ChequeMOperationMapper Instance { get; private set; } = new ChequeMOperationMapper();

        #region Implementation of IItemAsyncMapper

        /// <inheritdoc />
        public Task<WebChequeMOperation> MapAsync(string contextGuid, ChequeMOperationBusiness source, WebChequeMOperation destination = null,
            string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a completed task holding null, whatever destination was
                // passed.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // A supplied destination is overwritten in place. A new WebChequeMOperation is
                // created only when none is given.
                destination ??= new WebChequeMOperation();
                destination.GuidCheque = source.GuidCheque;
                destination.DateM = source.DateM;
                // DateTime.ToUniversalTime treats a Local or Unspecified value as server-local
                // time and leaves a Utc value as it is. For example, on a server at UTC+03:30, a
                // DateM of 10:00 local becomes a DateMUtc of 06:30.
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
                // DateUtc is copied unchanged here. It is not recomputed from DateM, so it goes
                // out exactly as the business object holds it.
                destination.DateUtc = source.DateUtc;
            }
            catch (Exception e)
            {
                // The error is logged with an empty message and rethrown. Since the method is not
                // async, the exception is thrown from the call itself.
                Serilog.Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Business-to-business copy. Unlike the web direction, DateM and DateUtc are copied
        /// without any time-zone conversion.
        /// </summary>
        public Task<ChequeMOperationBusiness> MapAsync(string contextGuid, ChequeMOperationBusiness source, ChequeMOperationBusiness destination = null,
            string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // The constructor receives contextGuid only when a new object is created. A reused
                // destination gets its context from the assignment further down.
                destination ??= new ChequeMOperationBusiness(contextGuid);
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
                // This assignment is needed even on a fresh object, so that a caller-supplied
                // destination from another context is moved into this one.
                destination.ContextGuid = contextGuid;
                destination.DateUtc = source.DateUtc;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <inheritdoc />
        public Task<ChequeMOperationBusiness> MapAsync(string contextGuid, WebChequeMOperation source, ChequeMOperationBusiness destination = null,
            string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null web source yields null, and no business object is created.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                destination ??= new ChequeMOperationBusiness(contextGuid);
                destination.GuidCheque = source.GuidCheque;
                // A DateMUtc that is present takes priority over DateM. ToLocalTime converts a Utc
                // or Unspecified value into server-local time. For example, on a server at
                // UTC+03:30, a DateMUtc of 06:30 becomes a DateM of 10:00. This undoes the
                // conversion made when sending to the web. When DateMUtc is null, the client's
                // DateM is used as it is.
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
                // As in the other overloads, the context comes only from the argument.
                destination.ContextGuid = contextGuid;
                // DateUtc is computed from the mapped DateM, so it follows DateMUtc when the client
                // sent it. The client's own DateUtc is never read here.
                destination.DateUtc = destination.DateM.ToUniversalTime();
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <inheritdoc />
        public Task<List<WebChequeMOperation>> MapListAsync(string contextGuid,
            IEnumerable<ChequeMOperationBusiness> source,
            List<WebChequeMOperation> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Passes the business sequence to the MapListAsync extension with this mapper as the
            // item mapper.
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        /// <inheritdoc />
        public Task<List<ChequeMOperationBusiness>> MapListAsync(string contextGuid,
            IEnumerable<ChequeMOperationBusiness> source,
            List<ChequeMOperationBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Same delegation, for copying business lists.
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        /// <inheritdoc />
        public Task<List<ChequeMOperationBusiness>> MapListAsync(string contextGuid,
            IEnumerable<WebChequeMOperation> source,
            List<ChequeMOperationBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Same delegation, for web lists. Each element goes through the DateMUtc-aware
            // conversion only if the extension calls the matching MapAsync.
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        #endregion Implementation of IItemAsyncMapper
    }
}
