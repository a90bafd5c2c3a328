/*
 * Copies a gift line, a product guid and a count, between the business and web forms and between
 * two business objects. Results that are business objects are also set to the caller's context
 * guid, while the web form has no such field. Each item method completes synchronously and returns
 * its result through Task.FromResult. The list methods forward whole sequences to the shared
 * helper with this mapper.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting.Gift;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;


namespace EntityCache.Mapping.BusinessMappers.Accounting.Gift
{
    public class GiftDetailMapper : IItemAsyncMapper<GiftDetailBusiness, GiftDetailBusiness>, IItemAsyncMapper<WebGiftDetail, GiftDetailBusiness>, IItemAsyncMapper<GiftDetailBusiness, WebGiftDetail>
    {
        /// <summary>
        /// The mapper has no fields, so this single instance can be reused for any number of
        /// concurrent mappings.
        /// </summary>
        public static GiftDetailMapper Instance { get; private set; } = new GiftDetailMapper();
        public Task<GiftDetailBusiness> MapAsync(string contextGuid, GiftDetailBusiness source, GiftDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source produces a null result, and any destination passed in is left as
                // it was.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new GiftDetailBusiness(contextGuid);
                // Setting the context after the null check applies it to a supplied destination as
                // well as to one built here, so the result always belongs to the caller's context.
                destination.ContextGuid = contextGuid;
                destination.ProductGuid = source.ProductGuid;
                destination.Count = source.Count;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        public Task<GiftDetailBusiness> MapAsync(string contextGuid, WebGiftDetail source, GiftDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new GiftDetailBusiness(contextGuid);
                // Same rule for web input: the business result is tied to the current context even
                // when the caller supplied the object.
                destination.ContextGuid = contextGuid;
                destination.ProductGuid = source.ProductGuid;
                destination.Count = source.Count;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        public Task<WebGiftDetail> MapAsync(string contextGuid, GiftDetailBusiness source, WebGiftDetail destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // The web result carries only the product guid and count, written onto a new
                // object or onto the one supplied.
                if (destination == null)
                    destination = new WebGiftDetail();
                destination.ProductGuid = source.ProductGuid;
                destination.Count = source.Count;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // Since the method is not async, the logged exception surfaces at the call itself
                // rather than when the task is awaited.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        /// <summary>
        /// The three list forms differ only in the element types given to the helper, matching the
        /// three item mappings above.
        /// </summary>
        public Task<List<GiftDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<GiftDetailBusiness> source, List<GiftDetailBusiness> destination = null, string tranName = "", CancellationToken token = default) =>
            MapperUtilities.MapListAsync<GiftDetailBusiness, GiftDetailBusiness>(source, contextGuid, this, destination, tranName, 20);
        public Task<List<GiftDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<WebGiftDetail> source, List<GiftDetailBusiness> destination = null, string tranName = "", CancellationToken token = default) =>
            MapperUtilities.MapListAsync<WebGiftDetail, GiftDetailBusiness>(source, contextGuid, this, destination, tranName, 20);
        public Task<List<WebGiftDetail>> MapListAsync(string contextGuid, IEnumerable<GiftDetailBusiness> source, List<WebGiftDetail> destination = null, string tranName = "", CancellationToken token = default) =>
            MapperUtilities.MapListAsync<GiftDetailBusiness, WebGiftDetail>(source, contextGuid, this, destination, tranName, 20);
    }
}
