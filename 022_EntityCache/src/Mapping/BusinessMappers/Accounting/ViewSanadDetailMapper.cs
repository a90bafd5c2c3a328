/*
 * Maps ViewSanadDetail records between ViewSanadDetailBusiness and WebViewSanadDetail, covering
 * business to web, business to business and web to business. Each item overload copies the same
 * fields by name, sets ContextGuid from the contextGuid argument and returns a completed task.
 * That task holds null for a null source; otherwise it holds the caller's destination or a fresh
 * one after the copy. The list helpers forward the sequence and this mapper to
 * MapperUtilities.MapListAsync without naming type arguments, leaving them to be inferred. A
 * static Instance, declared at the end, is the shared object callers can use.
 */
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    /// <summary>
    /// Implements three item-mapper interfaces, one per pairing. Since the class declares no
    /// fields, one instance can handle any mix of calls.
    /// </summary>
    public class ViewSanadDetailMapper : IItemAsyncMapper<ViewSanadDetailBusiness, WebViewSanadDetail>
        , IItemAsyncMapper<ViewSanadDetailBusiness, ViewSanadDetailBusiness>
        , IItemAsyncMapper<WebViewSanadDetail, ViewSanadDetailBusiness>
    {
        #region SanadBusiness wit EF

        /// <summary>
        /// Business-to-web mapping; the contextGuid argument ends up in the web object's
        /// ContextGuid.
        /// </summary>
        public Task<WebViewSanadDetail> MapAsync(string contextGuid,
            ViewSanadDetailBusiness source,
            WebViewSanadDetail destination = default,
            string tranName = "",
            CancellationToken token = default)
        {
            // The body runs synchronously and returns through Task.FromResult, so an exception
            // propagates out of this call itself rather than through the task.
            try
            {
                // Null in, null out: the supplied destination is neither used nor changed.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // Without a destination, a fresh WebViewSanadDetail is used. With one, that object
                // is modified and returned, keeping any property this method does not set.
                if (destination == null)
                {
                    destination = new WebViewSanadDetail();
                }

                // Guid, Status, Description, DateM and the delivery and server fields are assigned
                // first, unchanged.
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

                #region ViewSanadDetail

                // The remaining values, from AsGuid and AsType through Debit, Credit, SanadNo,
                // SanadSt, Qt, DecimalGuid, RowDesc and the guid references, are copied one to one
                // with no conversion.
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
                // Bound to the argument, so mapping a source under context A with contextGuid B
                // leaves B in the result.
                destination.ContextGuid = contextGuid;
                destination.TafsilGuid2 = source.TafsilGuid2;
                destination.TafsilGuid3 = source.TafsilGuid3;
                destination.TafsilGuid4 = source.TafsilGuid4;

                #endregion
            }
            catch (Exception exp)
            {
                // An empty template makes the log entry the exception alone; the rethrow keeps the
                // original stack trace.
                Log.Error(exp, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Business-to-business copy. Its parameters match the business-to-web overload except for
        /// the destination type, so a call without destination matches both and needs a typed
        /// destination.
        /// </summary>
        public Task<ViewSanadDetailBusiness> MapAsync(string contextGuid,
            ViewSanadDetailBusiness source,
            ViewSanadDetailBusiness destination = default,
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
                    // New copies receive contextGuid through the constructor; the ContextGuid
                    // assignment below then also covers a destination passed in.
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

                #region ViewSanadDetail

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
                // Whatever context the source carried is replaced here by contextGuid.
                destination.ContextGuid = contextGuid;
                destination.TafsilGuid2 = source.TafsilGuid2;
                destination.TafsilGuid3 = source.TafsilGuid3;
                destination.TafsilGuid4 = source.TafsilGuid4;

                #endregion
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Web-to-business conversion with the same field list as the two overloads above.
        /// </summary>
        public Task<ViewSanadDetailBusiness> MapAsync(string contextGuid,
            WebViewSanadDetail source,
            ViewSanadDetailBusiness destination = default,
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
                    // The new business object starts under contextGuid, matching the assignment
                    // later in the copy.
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

                #region ViewSanadDetail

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
                // Reused destinations are rebound to contextGuid as well.
                destination.ContextGuid = contextGuid;
                destination.TafsilGuid2 = source.TafsilGuid2;
                destination.TafsilGuid3 = source.TafsilGuid3;
                destination.TafsilGuid4 = source.TafsilGuid4;

                #endregion
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
            return Task.FromResult(destination);
        }
        #endregion

        #region Helper
        /// <summary>
        /// Business-to-web list conversion.
        /// </summary>
        public Task<List<WebViewSanadDetail>> MapListAsync(
            string contextGuid,
            IEnumerable<ViewSanadDetailBusiness> source,
            List<WebViewSanadDetail> destination = default,
            string tranName = "",
            CancellationToken token = default)
        {
            // Type arguments are left to inference from the arguments. The destination is passed
            // as the typed parameter, so its static type List<WebViewSanadDetail> is available
            // even when the value is the null default.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Same source type as the overload above. Only the destination list's type tells the two
        /// apart, so a call omitting destination does not compile.
        /// </summary>
        public Task<List<ViewSanadDetailBusiness>> MapListAsync(
            string contextGuid,
            IEnumerable<ViewSanadDetailBusiness> source,
            List<ViewSanadDetailBusiness> destination = default,
            string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Web-to-business list conversion, passing this mapper along with the sequence.
        /// </summary>
        public Task<List<ViewSanadDetailBusiness>> MapListAsync(
            string contextGuid,
            IEnumerable<WebViewSanadDetail> source,
            List<ViewSanadDetailBusiness> destination = default,
            string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        #endregion Helper

        #region Singleton
        /// <summary>
        /// Created once when the type initializes. The private setter keeps other code from
        /// replacing it, though the public parameterless constructor still permits more instances.
        /// </summary>
        public static ViewSanadDetailMapper Instance { get; private set; } = new ViewSanadDetailMapper();
        #endregion Singleton
    }
}
