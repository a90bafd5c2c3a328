/*
 * Maps cheque-book records in three directions: from ChequeBookBusiness to the web transport type
 * WebChequeBook, from ChequeBookBusiness to ChequeBookBusiness, and from WebChequeBook back to
 * ChequeBookBusiness. Every direction copies the same five fields: Guid, Modified, SerialNumber,
 * BankGuid and IsSaderShode. Nothing is converted or derived along the way. The work is
 * synchronous and wrapped in Task.FromResult. Failures are logged through Serilog and then
 * rethrown, so callers still see them. The list methods add no logic of their own. They only pass
 * this mapper to the MapListAsync extension.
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
    /// کلاس تبدیل بازگشتی داده های دفتر چک
    /// </summary>
    public class ChequeBookMapper : IItemAsyncMapper<ChequeBookBusiness, WebChequeBook>,
        IItemAsyncMapper<ChequeBookBusiness, ChequeBookBusiness>, IItemAsyncMapper<WebChequeBook, ChequeBookBusiness>
    {
        /// <summary>
        /// A single shared mapper. The class holds no fields, so concurrent callers share no
        /// mutable state through it.
        /// </summary>
        public static ChequeBookMapper Instance { get; private set; } = new ChequeBookMapper();

        #region Implementation of IItemAsyncMapper

        /// <inheritdoc />
        public Task<WebChequeBook> MapAsync(string contextGuid, ChequeBookBusiness source, WebChequeBook destination = null,
            string tranName = "", CancellationToken token = default)
        {
            // The try block covers only the field copies. Any exception is logged and then
            // rethrown unchanged.
            try
            {
                // For a null source the method returns null and leaves any supplied destination
                // untouched.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // The caller's object is reused when one is given, so earlier references to it see
                // the new values. A fresh WebChequeBook is created only when none is passed.
                destination ??= new WebChequeBook();
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.SerialNumber = source.SerialNumber;
                destination.BankGuid = source.BankGuid;
                destination.IsSaderShode = source.IsSaderShode;
            }
            catch (Exception e)
            {
                // Rethrowing after logging means the message is recorded here and the caller still
                // has to handle the failure.
                Serilog.Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <summary>
        /// Copies a business object into another, or into a new one created for contextGuid.
        /// </summary>
        public Task<ChequeBookBusiness> MapAsync(string contextGuid, ChequeBookBusiness source, ChequeBookBusiness destination = null,
            string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                destination ??= new ChequeBookBusiness(contextGuid);
                // Reassigned even after construction, because a destination passed in by the
                // caller may belong to a different context.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.SerialNumber = source.SerialNumber;
                destination.BankGuid = source.BankGuid;
                destination.IsSaderShode = source.IsSaderShode;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <inheritdoc />
        public Task<ChequeBookBusiness> MapAsync(string contextGuid, WebChequeBook source, ChequeBookBusiness destination = null,
            string tranName = "", CancellationToken token = default)
        {
            // Same null handling and in-place update as the other overloads.
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                destination ??= new ChequeBookBusiness(contextGuid);
                // The web object does not supply the context. The business result takes it from
                // the contextGuid argument.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.SerialNumber = source.SerialNumber;
                destination.BankGuid = source.BankGuid;
                destination.IsSaderShode = source.IsSaderShode;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        /// <inheritdoc />
        public Task<List<WebChequeBook>> MapListAsync(string contextGuid,
            IEnumerable<ChequeBookBusiness> source,
            List<WebChequeBook> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Passes this mapper as the item mapper for the sequence.
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        /// <inheritdoc />
        public Task<List<ChequeBookBusiness>> MapListAsync(string contextGuid,
            IEnumerable<ChequeBookBusiness> source,
            List<ChequeBookBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Same delegation, for business-to-business lists.
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        /// <inheritdoc />
        public Task<List<ChequeBookBusiness>> MapListAsync(string contextGuid,
            IEnumerable<WebChequeBook> source,
            List<ChequeBookBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Same delegation, for lists coming from the web form.
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        #endregion Implementation of IItemAsyncMapper
    }
}
