/*
 * Converts cheque-book records between ChequeBookBusiness and WebChequeBook, and copies one
 * ChequeBookBusiness into another, by moving the same five fields: Guid, Modified, SerialNumber,
 * BankGuid and IsSaderShode. Each single-item MapAsync does its work synchronously and returns a
 * task that is already complete. The list overloads give the source sequence and this mapper to
 * the MapListAsync extension. The class has no instance fields, so the shared Instance keeps no
 * state between calls.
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
    /// One object implements all three mapping directions, so the same Instance can be passed
    /// wherever any of the three mapper interfaces is expected.
    /// </summary>
    public class ChequeBookMapper : IItemAsyncMapper<ChequeBookBusiness, WebChequeBook>
                                           , IItemAsyncMapper<ChequeBookBusiness, ChequeBookBusiness>
                                           , IItemAsyncMapper<WebChequeBook, ChequeBookBusiness>
    { 
        /// <summary>
        /// Fills a WebChequeBook from the business object. A caller-supplied destination is updated
        /// in place, and any property this method does not set keeps its earlier value.
        /// </summary>
        public Task<WebChequeBook> MapAsync(string contextGuid, ChequeBookBusiness source, WebChequeBook destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source ignores any destination that was passed and yields a completed
                // task holding null, so callers must expect a null result.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                destination ??= new WebChequeBook()
;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.SerialNumber = source.SerialNumber;
                destination.BankGuid = source.BankGuid;
                destination.IsSaderShode = source.IsSaderShode;
                
            }
            catch (Exception e)  
            {
                // The exception is logged with an empty message and rethrown. Because the method
                // is not async, the exception reaches the caller directly instead of through a
                // faulted task.
                Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        } 
        /// <summary>
        /// Copies one business object into another and ties the result to the caller's context.
        /// </summary>
        public Task<ChequeBookBusiness> MapAsync(string contextGuid, ChequeBookBusiness source, ChequeBookBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                destination ??=  new ChequeBookBusiness(contextGuid);
                // A caller-supplied destination skips the constructor, so without this line it
                // would keep whatever context it already had.
                destination.ContextGuid = contextGuid;
            destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.SerialNumber = source.SerialNumber;
                destination.BankGuid = source.BankGuid;
                destination.IsSaderShode = source.IsSaderShode;
                
            }
            catch (Exception e)  
            {
                Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        } 
        /// <summary>
        /// Builds the business object from the web form. ContextGuid always comes from the
        /// contextGuid argument and never from the source.
        /// </summary>
        public Task<ChequeBookBusiness> MapAsync(string contextGuid, WebChequeBook source, ChequeBookBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                destination ??=  new ChequeBookBusiness(contextGuid);
                destination.ContextGuid = contextGuid;
            destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.SerialNumber = source.SerialNumber;
                destination.BankGuid = source.BankGuid;
                destination.IsSaderShode = source.IsSaderShode;
                
            }
            catch (Exception e)  
            {
                Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);
        }
        /// <summary>
        /// Each list overload hands the sequence, the optional destination list and tranName to the
        /// MapListAsync extension, with this mapper as the item mapper.
        /// </summary>
        public Task<List<WebChequeBook>> MapListAsync(string contextGuid, IEnumerable<ChequeBookBusiness> source, List<WebChequeBook> destination = null, string tranName = "", CancellationToken token = default)
            => source.MapListAsync(contextGuid, this, destination, tranName);
        public Task<List<ChequeBookBusiness>> MapListAsync(string contextGuid, IEnumerable<ChequeBookBusiness> source, List<ChequeBookBusiness> destination = null, string tranName = "", CancellationToken token = default)
            => source.MapListAsync(contextGuid, this, destination, tranName);
        public Task<List<ChequeBookBusiness>> MapListAsync(string contextGuid, IEnumerable<WebChequeBook> source, List<ChequeBookBusiness> destination = null, string tranName = "", CancellationToken token = default)
            => source.MapListAsync(contextGuid, this, destination, tranName);

        /// <summary>
        /// The private setter means only this class can replace the shared instance.
        /// </summary>
        public static ChequeBookMapper Instance { get; private set; } = new();
    }
}
