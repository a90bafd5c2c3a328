/*
 * Copies one SanadStatusLogBusiness into another under a given context. It moves seven fields, and
 * the list overload passes this mapper to the MapListAsync extension. Unlike the other mappers
 * here, this one logs an exception and does not rethrow it.
 */
namespace EntityCache.Mapping.BusinessMappers.Accounting.Factor
{
    using EntityCache.Business.Accounting.Factor;
    using PacketParser.Mapping;

    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// کلاس تبدیل بازگشتی داده های گزارش تغییر وضعیت سند
    /// </summary>
    public class SanadStatusLogMapper : IItemAsyncMapper<SanadStatusLogBusiness, SanadStatusLogBusiness>
    {
        /// <summary>
        /// Stateless shared instance used for both item and list mapping.
        /// </summary>
        public static SanadStatusLogMapper Instance { get; private set; } = new SanadStatusLogMapper();

        #region Implementation of IItemAsyncMapper

        /// <inheritdoc />
        public Task<SanadStatusLogBusiness> MapAsync(string contextGuid, SanadStatusLogBusiness source, SanadStatusLogBusiness destination = null,
            string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source returns null, and any destination passed in is ignored.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // Fields are written into the destination the caller passed in. A new object is
                // created when no destination is given.
                if (destination == null)
                    destination = new SanadStatusLogBusiness(contextGuid);
                // ContextGuid is not assigned. A caller-supplied destination keeps its own
                // context, and only a new object gets contextGuid from the constructor.
                destination.Guid = source.Guid;
                destination.AsGuid = source.AsGuid;
                destination.CashierGuid = source.CashierGuid;
                destination.AsType = source.AsType;
                destination.NewStatus = source.NewStatus;
                destination.DateM = source.DateM;
                destination.Ordinal = source.Ordinal;
            }
            catch (Exception e)
            {
                // The exception is logged but not rethrown. Execution continues to the return, so
                // the caller gets the destination with whatever fields were copied before the
                // failure.
                Serilog.Log.Error(e, "");
            }

            // The result is returned as an already-completed task, including after a logged
            // failure.
            return Task.FromResult(destination);
        }

        /// <inheritdoc />
        public Task<List<SanadStatusLogBusiness>> MapListAsync(string contextGuid,
            IEnumerable<SanadStatusLogBusiness> source,
            List<SanadStatusLogBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        #endregion Implementation of IItemAsyncMapper
    }
}
