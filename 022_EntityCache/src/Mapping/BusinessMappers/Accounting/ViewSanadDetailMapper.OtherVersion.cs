/*
 * Maps ViewSanadDetail records between ViewSanadDetailBusiness and WebViewSanadDetail in three
 * directions: business to web, business to business and web to business. The three item overloads
 * assign one identical list of fields and return null for a null source. Each sets ContextGuid
 * from the contextGuid argument rather than from the source. A destination passed by the caller is
 * filled in place and returned; otherwise a new one is made, with business objects built through
 * the constructor taking contextGuid. The list overloads hand the sequence and this mapper to
 * MapperUtilities.MapListAsync, naming the source and destination types explicitly.
 */
using System;

using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.Mapping;
using EntityCache.Business.Accounting;




namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    /// <summary>
    /// No fields are declared, so calls through the shared Instance carry nothing from one call to
    /// the next.
    /// </summary>
    public class ViewSanadDetailMapper
        : IItemAsyncMapper<ViewSanadDetailBusiness, WebViewSanadDetail>,
            IItemAsyncMapper<ViewSanadDetailBusiness, ViewSanadDetailBusiness>,
            IItemAsyncMapper<WebViewSanadDetail, ViewSanadDetailBusiness>
    {
        // متد جدید برای استفاده به صورت singleton
        public static ViewSanadDetailMapper Instance { get; private set; } = new ViewSanadDetailMapper();

        // متد غیر استاتیک
        public Task<WebViewSanadDetail> MapAsync(string contextGuid,ViewSanadDetailBusiness source, WebViewSanadDetail destination = null, string tranName = "", CancellationToken token = default)
        {
            // No await happens inside, so failures are thrown straight out of the call rather than
            // stored in the returned task.
            try
            {
                // For a null source the result is a completed task holding null, even when a
                // destination was supplied.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    // The web object is built without a context; it receives one only from the
                    // ContextGuid assignment further down.
                    destination = new WebViewSanadDetail();
                }

                // Header fields, including the delivery and server status values, are copied
                // unchanged.
                destination.Guid = source.Guid;
                destination.KolGuid = source.KolGuid;
                destination.Status = source.Status;
                destination.Description = source.Description;
                destination.DateM = source.DateM;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;

                // Amounts and references follow as plain assignments: Debit and Credit, SanadNo
                // and SanadSt, Qt, the Kol, Moein and Tafsil guids and Serial. There is no
                // arithmetic and no balance check between Debit and Credit.
                destination.AsGuid = source.AsGuid;
                destination.AsType = source.AsType;
                destination.Debit = source.Debit;
                destination.Credit = source.Credit;
                destination.SanadNo = source.SanadNo;
                destination.SanadSt = source.SanadSt;
                destination.Qt = source.Qt;
                destination.DecimalGuid = source.DecimalGuid;
                destination.RowDesc = source.RowDesc;
                destination.KolGuid = source.KolGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.TafsilGuid = source.TafsilGuid;
                destination.CashierGuid = source.CashierGuid;
                destination.Serial = source.Serial;
                // Taken from the argument, not the source: a source whose ContextGuid is A, mapped
                // with contextGuid B, yields a web object holding B.
                destination.ContextGuid = contextGuid;
                destination.TafsilGuid2 = source.TafsilGuid2;
                destination.TafsilGuid3 = source.TafsilGuid3;
                destination.TafsilGuid4 = source.TafsilGuid4;
            }
            catch (Exception es)
            {
                // Logged with an empty message so only the exception is recorded, then rethrown by
                // the bare throw with its stack trace kept.
                Serilog.Log.Error(es, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Business-to-business copy. Its only difference from the first overload is the
        /// destination type, so a call that omits destination is ambiguous and must pass a typed
        /// destination.
        /// </summary>
        public Task<ViewSanadDetailBusiness> MapAsync(
            string contextGuid,
            ViewSanadDetailBusiness source,
            ViewSanadDetailBusiness destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    // The constructor already receives contextGuid; the later assignment repeats
                    // it so that a passed-in destination is rebound as well.
                    destination = new ViewSanadDetailBusiness(contextGuid);
                }

                destination.Guid = source.Guid;
                destination.KolGuid = source.KolGuid;
                destination.Status = source.Status;
                destination.Description = source.Description;
                destination.DateM = source.DateM;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;

                destination.AsGuid = source.AsGuid;
                destination.AsType = source.AsType;
                destination.Debit = source.Debit;
                destination.Credit = source.Credit;
                destination.SanadNo = source.SanadNo;
                destination.SanadSt = source.SanadSt;
                destination.Qt = source.Qt;
                destination.DecimalGuid = source.DecimalGuid;
                destination.RowDesc = source.RowDesc;
                destination.KolGuid = source.KolGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.TafsilGuid = source.TafsilGuid;
                destination.CashierGuid = source.CashierGuid;
                destination.Serial = source.Serial;
                destination.ContextGuid = contextGuid;
                destination.TafsilGuid2 = source.TafsilGuid2;
                destination.TafsilGuid3 = source.TafsilGuid3;
                destination.TafsilGuid4 = source.TafsilGuid4;
            }
            catch (Exception es)
            {
                Serilog.Log.Error(es, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Web-to-business conversion. The web object's ContextGuid is never read; the target is
        /// bound to contextGuid instead.
        /// </summary>
        public Task<ViewSanadDetailBusiness> MapAsync(string contextGuid, WebViewSanadDetail source, ViewSanadDetailBusiness destination = null, string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    // A new business target is created under the given context.
                    destination = new ViewSanadDetailBusiness(contextGuid);
                }

                destination.Guid = source.Guid;
                destination.KolGuid = source.KolGuid;
                destination.Status = source.Status;
                destination.Description = source.Description;
                destination.DateM = source.DateM;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                destination.DeliveryDate = source.DeliveryDate;

                destination.AsGuid = source.AsGuid;
                destination.AsType = source.AsType;
                destination.Debit = source.Debit;
                destination.Credit = source.Credit;
                destination.SanadNo = source.SanadNo;
                destination.SanadSt = source.SanadSt;
                destination.Qt = source.Qt;
                destination.DecimalGuid = source.DecimalGuid;
                destination.RowDesc = source.RowDesc;
                destination.KolGuid = source.KolGuid;
                destination.MoeinGuid = source.MoeinGuid;
                destination.TafsilGuid = source.TafsilGuid;
                destination.CashierGuid = source.CashierGuid;
                destination.Serial = source.Serial;
                // Overwrites whatever context a reused destination held before.
                destination.ContextGuid = contextGuid;
                destination.TafsilGuid2 = source.TafsilGuid2;
                destination.TafsilGuid3 = source.TafsilGuid3;
                destination.TafsilGuid4 = source.TafsilGuid4;
            }
            catch (Exception es)
            {
                Serilog.Log.Error(es, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Business-to-web list conversion. The explicit type arguments pick this pairing out of
        /// the three the mapper implements, since this itself is passed as the item mapper.
        /// </summary>
        public Task<List<WebViewSanadDetail>> MapListAsync(
            string contextGuid,
            IEnumerable<ViewSanadDetailBusiness> source,
            List<WebViewSanadDetail> destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<ViewSanadDetailBusiness, WebViewSanadDetail>(
                source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Has the same source type as the overload above, so the destination list's type is what
        /// tells the compiler which one a call means.
        /// </summary>
        public Task<List<ViewSanadDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<ViewSanadDetailBusiness> source,
            List<ViewSanadDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<ViewSanadDetailBusiness, ViewSanadDetailBusiness>(
                source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Web-to-business list conversion, handing the sequence and this mapper to
        /// MapperUtilities.MapListAsync.
        /// </summary>
        public Task<List<ViewSanadDetailBusiness>> MapListAsync(
            string contextGuid,
            IEnumerable<WebViewSanadDetail> source,
            List<ViewSanadDetailBusiness> destination = null,
            string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<WebViewSanadDetail, ViewSanadDetailBusiness>(
                source, contextGuid, this, destination, tranName);
        }
    }
}
