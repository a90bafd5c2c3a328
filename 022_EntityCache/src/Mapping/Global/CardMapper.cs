/*
 * Copies card data between the CardBusiness business object and the WebCard transfer object in
 * three directions: business to web, business to business, and web to business. Each single-item
 * MapAsync fills either the destination it is given or a new one, copies the properties one by one
 * and returns a task that is already complete, so nothing is awaited. The MapListAsync forms pass
 * a whole sequence, together with this same instance, to MapperUtilities.MapListAsync. Callers
 * share the static Instance, and since the class has no fields, calls share no state.
 */
using EntityCache.Business.Global;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.Global
{
    public class CardMapper : IItemAsyncMapper<CardBusiness, WebCard>
        , IItemAsyncMapper<CardBusiness, CardBusiness>
        , IItemAsyncMapper<WebCard, CardBusiness>
    {
        /// <summary>
        /// Created once when the type is initialized, and the private setter stops outside code
        /// from replacing it. The mapping methods touch only their arguments, so this one instance
        /// can serve every caller.
        /// </summary>
        public static CardMapper Instance { get; private set; } = new CardMapper();

        /// <summary>
        /// Business to web. Text1 to Text4 are not copied, so those values never reach the web
        /// object. A null source gives a completed task whose result is null, whatever destination
        /// was passed. contextGuid, tranName and token are not read.
        /// </summary>
        public Task<WebCard> MapAsync(string contextGuid, CardBusiness source, WebCard destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination is null)
                {
                    destination = new WebCard();
                }

                // When a destination is reused, only these eight properties are overwritten;
                // anything else on it keeps its earlier value.
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.Theme = source.Theme;
                destination.ToolTipMessage = source.ToolTipMessage;
                destination.Image = source.Image;
                destination.BackColor = source.BackColor;
                destination.Type = source.Type;
                
                return Task.FromResult(destination);
            }
            catch (Exception e)
            {
                // The method is not async, so an exception here is logged with an empty message
                // and rethrown straight to the caller instead of being stored in the returned
                // task.
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Business to business: copies all twelve card properties, Text1 to Text4 included, and
        /// then sets the context.
        /// </summary>
        public Task<CardBusiness> MapAsync(string contextGuid, CardBusiness source, CardBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination is null)
                {
                    destination = new CardBusiness(contextGuid);
                }

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.Text1 = source.Text1;
                destination.Text2 = source.Text2;
                destination.Text3 = source.Text3;
                destination.Text4 = source.Text4;
                destination.Theme = source.Theme;
                destination.ToolTipMessage = source.ToolTipMessage;
                destination.Image = source.Image;
                destination.BackColor = source.BackColor;
                destination.Type = source.Type;
                // ContextGuid comes from the argument, not from the source, so the copy belongs to
                // the caller's context. This also retags a reused destination that was built for
                // another context.
                destination.ContextGuid = contextGuid;

                return Task.FromResult(destination);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Web to business. It copies the same eight properties as the opposite direction. Text1 to
        /// Text4 on the destination are left as they were, which for a new object means whatever
        /// the CardBusiness constructor gives.
        /// </summary>
        public Task<CardBusiness> MapAsync(string contextGuid, WebCard source, CardBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination is null)
                {
                    destination = new CardBusiness(contextGuid);
                }

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.Theme = source.Theme;
                destination.ToolTipMessage = source.ToolTipMessage;
                destination.Image = source.Image;
                destination.BackColor = source.BackColor;
                destination.Type = source.Type;
                destination.ContextGuid = contextGuid;

                return Task.FromResult(destination);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// Hands the sequence, the context, this mapper, the destination and tranName to
        /// MapperUtilities.MapListAsync, with a fixed 20 as the last argument; token is not passed
        /// on.
        /// </summary>
        public Task<List<WebCard>> MapListAsync(string contextGuid, IEnumerable<CardBusiness> source, List<WebCard> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(
                source
                , contextGuid
                , this
                , destination
                , tranName
                , 20);
        }

        /// <summary>
        /// The type arguments are written out here, which fixes both source and destination to
        /// CardBusiness for this call.
        /// </summary>
        public Task<List<CardBusiness>> MapListAsync(string contextGuid, IEnumerable<CardBusiness> source, List<CardBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<CardBusiness, CardBusiness>(
                source
                , contextGuid
                , this
                , destination
                , tranName
                , 20);
        }

        public Task<List<CardBusiness>> MapListAsync(string contextGuid, IEnumerable<WebCard> source, List<CardBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(
                source
                , contextGuid
                , this
                , destination
                , tranName
                , 20);
        }
        
    }
}
