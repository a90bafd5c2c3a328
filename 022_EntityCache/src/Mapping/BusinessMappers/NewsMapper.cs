/*
 * Copies news items between NewsBusiness and WebNews, in both directions, and from one
 * NewsBusiness into another. The same twelve values move under identical names each way: Guid,
 * Modified, Status, Category, DateM, FullContent, KeyWords, MetaDescription, PicUrl, QuickText,
 * Title and Type. A NewsBusiness target also gets ContextGuid from the contextGuid argument. The
 * item methods run synchronously and return completed tasks. The list overloads pass each
 * collection and this mapper to MapperUtilities.MapListAsync. The static Instance property
 * provides a shared mapper object.
 */
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
namespace EntityCache.Mapping.BusinessMappers
{
    public partial class NewsMapper : IItemAsyncMapper<NewsBusiness, WebNews>, IItemAsyncMapper<NewsBusiness, NewsBusiness>, IItemAsyncMapper<WebNews, NewsBusiness>
    {
        // Async Mapping Methods
        public Task<WebNews> MapAsync(string contextGuid, NewsBusiness source, WebNews destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            // Failures are logged through Serilog with an empty message template and rethrown
            // unchanged. Because the method is not marked async, the caller sees the exception at
            // the call, before any task is returned.
            try
            {
                // A null source maps to a completed task holding null. A destination passed
                // alongside it is neither touched nor returned.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult<WebNews>(destination);
                }
                // A caller-supplied WebNews is filled in place and returned as the same reference.
                // Without one, a new WebNews is created.
                if (destination == null)
                {
                    destination = new WebNews();
                }
                // Every value is a direct assignment with no conversion. Any WebNews member not
                // listed here keeps its old value on a reused destination.
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.Category = source.Category;
                destination.DateM = source.DateM;
                destination.FullContent = source.FullContent;
                destination.KeyWords = source.KeyWords;
                destination.MetaDescription = source.MetaDescription;
                destination.PicUrl = source.PicUrl;
                destination.QuickText = source.QuickText;
                destination.Title = source.Title;
                destination.Type = source.Type;
                return Task.FromResult<WebNews>(destination);
            }
            catch(Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Delegates the whole list to MapperUtilities.MapListAsync, passing this mapper as the
        /// item mapper. tranName is passed through, and the helper's task is returned directly.
        /// </summary>
        public Task<List<WebNews>> MapListAsync(string contextGuid, IEnumerable<NewsBusiness> source, List<WebNews> destination = null, string tranName ="", CancellationToken token = default(CancellationToken))
        {
            return (MapperUtilities.MapListAsync<NewsBusiness, WebNews>(source, contextGuid, this, destination, tranName));
        }

        public Task<NewsBusiness> MapAsync(string contextGuid, NewsBusiness source, NewsBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult<NewsBusiness>(destination);
                }
                if (destination == null)
                {
                    // The constructor receives contextGuid. The explicit assignment below also
                    // covers a destination the caller supplied, which may carry a different
                    // ContextGuid.
                    destination = new NewsBusiness(contextGuid);
                }
                destination.ContextGuid = contextGuid;
                // The same twelve values as the web direction are copied, so after this call both
                // NewsBusiness objects agree on every listed field.
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.Category = source.Category;
                destination.DateM = source.DateM;
                destination.FullContent = source.FullContent;
                destination.KeyWords = source.KeyWords;
                destination.MetaDescription = source.MetaDescription;
                destination.PicUrl = source.PicUrl;
                destination.QuickText = source.QuickText;
                destination.Title = source.Title;
                destination.Type = source.Type;
                return Task.FromResult<NewsBusiness>(destination);
            }
            catch(Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        public Task<List<NewsBusiness>> MapListAsync(string contextGuid, IEnumerable<NewsBusiness> source, List<NewsBusiness> destination = null, string tranName ="", CancellationToken token = default(CancellationToken))
        {
            return (MapperUtilities.MapListAsync<NewsBusiness, NewsBusiness>(source, contextGuid, this, destination, tranName));
        }

        public Task<NewsBusiness> MapAsync(string contextGuid, WebNews source, NewsBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult<NewsBusiness>(destination);
                }
                if (destination == null)
                {
                    // New business objects take contextGuid at construction. ContextGuid is then
                    // set again so that reused destinations are retagged too.
                    destination = new NewsBusiness(contextGuid);
                }
                // WebNews provides no context id here, so ContextGuid always comes from the
                // argument rather than from the source.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.Category = source.Category;
                destination.DateM = source.DateM;
                destination.FullContent = source.FullContent;
                destination.KeyWords = source.KeyWords;
                destination.MetaDescription = source.MetaDescription;
                destination.PicUrl = source.PicUrl;
                destination.QuickText = source.QuickText;
                destination.Title = source.Title;
                destination.Type = source.Type;
                return Task.FromResult<NewsBusiness>(destination);
            }
            catch(Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }

        public Task<List<NewsBusiness>> MapListAsync(string contextGuid, IEnumerable<WebNews> source, List<NewsBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
        {
            return (MapperUtilities.MapListAsync<WebNews, NewsBusiness>(source, contextGuid, this, destination, tranName));
        }
    }
    public partial class NewsMapper
    {
        /// <summary>
        /// Shared mapper created at type initialization. Only NewsMapper itself can reassign it,
        /// through the private setter.
        /// </summary>
        public static NewsMapper Instance { get; private set; } = new NewsMapper();
    }
}
