/*
 * Maps spent-cheque operation records (ChequeShOperationBusiness) to and from their web form
 * (WebChequeShOperation), and copies business records under a given context. Outgoing web objects
 * get DateMUtc, computed from DateM with the server's time zone. Incoming web objects prefer
 * DateMUtc when it is present, and DateUtc is then recomputed from the resulting DateM. The
 * business-to-business copy moves dates unchanged. Each MapAsync runs synchronously, returns a
 * completed task, and logs and rethrows any exception. The list overloads pass this mapper to the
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
    /// کلاس تبدیل بازگشتی داده های چک خرج
    /// </summary>
    public class ChequeShOperationMapper : IItemAsyncMapper<ChequeShOperationBusiness, WebChequeShOperation>,
        IItemAsyncMapper<ChequeShOperationBusiness, ChequeShOperationBusiness>, IItemAsyncMapper<WebChequeShOperation, ChequeShOperationBusiness>
    {
        /// <summary>
        /// Shared mapper instance. The class holds no fields, so it keeps no state between calls.
        /// </summary>
        public static ChequeShOperationMapper Instance { get; private set; } = new ChequeShOperationMapper();

        #region Implementation of IItemAsyncMapper

        /// <inheritdoc />
        public Task<WebChequeShOperation> MapAsync(string contextGuid, ChequeShOperationBusiness source, WebChequeShOperation destination = null,
            string tranName = "", CancellationToken token = default)
        {
            // Only the field copies are guarded. Any exception is logged and rethrown.
            try
            {
                // A null source returns null. A destination passed in alongside it is neither
                // modified nor returned.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // A caller-supplied destination is updated in place. Properties not listed below
                // keep their previous values.
                destination ??= new WebChequeShOperation();
                destination.DateM = source.DateM;
                // DateM is sent twice: as it is, and converted to UTC using the server's zone. For
                // example, 14:00 local at UTC+03:30 gives 10:30 UTC.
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
                // DateUtc is passed through as stored. It is not derived from DateM in this
                // direction.
                destination.DateUtc = source.DateUtc;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Business-to-business copy. No time-zone conversion takes place, so DateM and DateUtc
        /// keep their original Kind and value.
        /// </summary>
        public Task<ChequeShOperationBusiness> MapAsync(string contextGuid, ChequeShOperationBusiness source, ChequeShOperationBusiness destination = null,
            string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // Only a newly created object receives contextGuid through the constructor.
                destination ??= new ChequeShOperationBusiness(contextGuid);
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
                // Set explicitly so that a reused destination also ends up in the caller's
                // context.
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
        public Task<ChequeShOperationBusiness> MapAsync(string contextGuid, WebChequeShOperation source, ChequeShOperationBusiness destination = null,
            string tranName = "", CancellationToken token = default)
        {
            try
            {
                // For a null web source the result is null.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                destination ??= new ChequeShOperationBusiness(contextGuid);
                // With DateMUtc present, the value is converted back to server-local time. For
                // example, 10:30 UTC becomes 14:00 on a UTC+03:30 server. Without DateMUtc, the
                // client's DateM is taken as it is.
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
                // The context always comes from the argument, never from the web object.
                destination.ContextGuid = contextGuid;
                // DateUtc is derived from the mapped DateM, so it follows DateMUtc when the client
                // sent it. The client's own DateUtc is never read.
                destination.DateUtc = destination.DateM.ToUniversalTime();
            }
            catch (Exception e)
            {
                // Logged and rethrown, so a failed mapping never returns a partly filled object.
                Serilog.Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <inheritdoc />
        public Task<List<WebChequeShOperation>> MapListAsync(string contextGuid,
            IEnumerable<ChequeShOperationBusiness> source,
            List<WebChequeShOperation> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Passes the sequence to the MapListAsync extension with this mapper as the item
            // mapper.
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        /// <inheritdoc />
        public Task<List<ChequeShOperationBusiness>> MapListAsync(string contextGuid,
            IEnumerable<ChequeShOperationBusiness> source,
            List<ChequeShOperationBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Same delegation, for business-to-business lists.
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        /// <inheritdoc />
        public Task<List<ChequeShOperationBusiness>> MapListAsync(string contextGuid,
            IEnumerable<WebChequeShOperation> source,
            List<ChequeShOperationBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Same delegation, for lists received in web form.
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        #endregion Implementation of IItemAsyncMapper
    }
}
