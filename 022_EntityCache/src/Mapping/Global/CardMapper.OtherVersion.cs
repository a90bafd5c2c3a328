/*
 * Copies card data field by field between the business type CardBusiness and the web type WebCard,
 * and from one CardBusiness to another. Each MapAsync overload handles one direction. A null
 * source always yields null. Otherwise the given destination is filled in place, or a new one is
 * created when none is passed. The list overloads hand a sequence to MapperUtilities.MapListAsync,
 * passing this mapper cast to the interface for the wanted direction. All work runs synchronously
 * and is wrapped in an already-completed Task. Exceptions are logged through Serilog's static Log
 * and rethrown.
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
        /// One shared instance; the private setter keeps outside code from replacing it. The class
        /// holds no fields, so the same object can serve every call.
        /// </summary>
        public static CardMapper Instance { get; private set; } = new CardMapper();
        /// <summary>
        /// Maps CardBusiness to WebCard. Text1 to Text4 and ContextGuid are not carried over, and
        /// contextGuid, tranName and token do not affect the result.
        /// </summary>
        public Task<WebCard> MapAsync(string contextGuid, CardBusiness source, WebCard destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    // A null source wins over a supplied destination: if the caller passes an
                    // existing WebCard together with a null source, that object is left untouched
                    // and the task yields null.
                    destination = null;
                }
                else
                {
                    if (destination == null)
                        destination = new WebCard();

                    {
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.Status = source.Status;
                        destination.Theme = source.Theme;
                        destination.ToolTipMessage = source.ToolTipMessage;
                        destination.Image = source.Image;
                        destination.BackColor = source.BackColor;
                        destination.Type = source.Type;
                        destination.Target = source.Target;
                    }
                }
            }
            catch (Exception ex)
            {
                // The method is not async, so the rethrown exception leaves the call itself rather
                // than coming back as a faulted Task.
                Log.Error(ex, "");
                throw;
            }
            // The result is ready at once; awaiting it never yields control.
            return Task.FromResult(destination);
        }
        /// <summary>
        /// Copies one CardBusiness onto another, including Text1 to Text4.
        /// </summary>
        public Task<CardBusiness> MapAsync(string contextGuid, CardBusiness source, CardBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                }
                else
                {
                    if (destination == null)
                        destination = new CardBusiness(contextGuid);

                    {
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
                        destination.Target = source.Target;
                        // ContextGuid comes from the contextGuid argument, not from source, so a
                        // copy made under context "B" from an object of context "A" ends up marked
                        // "B".
                        destination.ContextGuid = contextGuid;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }


        /// <summary>
        /// Maps WebCard to CardBusiness. Text1 to Text4 are not assigned, so a passed-in
        /// destination keeps its own values for them and a new one keeps whatever its constructor
        /// set.
        /// </summary>
        public Task<CardBusiness> MapAsync(string contextGuid, WebCard source, CardBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                }
                else
                {
                    if (destination == null)
                        destination = new CardBusiness(contextGuid);

                    {
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.Status = source.Status;
                        destination.Theme = source.Theme;
                        destination.ToolTipMessage = source.ToolTipMessage;
                        destination.Image = source.Image;
                        destination.BackColor = source.BackColor;
                        destination.Type = source.Type;
                        destination.Target = source.Target;
                        destination.ContextGuid = contextGuid;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return Task.FromResult(destination);
        }

        public Task<List<WebCard>> MapListAsync(string contextGuid, IEnumerable<CardBusiness> source, List<WebCard> destination = null, string tranName = "", CancellationToken token = default)
        {
            // The cast picks which of the three implemented mapping interfaces is handed over, and
            // with it which MapAsync direction serves as the item mapper. Source comes before
            // contextGuid in this helper's argument order.
            return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<CardBusiness, WebCard>)this, destination, tranName);
        }

        public Task<List<CardBusiness>> MapListAsync(string contextGuid, IEnumerable<CardBusiness> source, List<CardBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Same helper as above, with the CardBusiness-to-CardBusiness interface selected.
            return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<CardBusiness, CardBusiness>)this, destination, tranName);
        }
        public Task<List<CardBusiness>> MapListAsync(string contextGuid, IEnumerable<WebCard> source, List<CardBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Same helper, with the WebCard-to-CardBusiness interface selected.
            return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<WebCard, CardBusiness>)this, destination, tranName);
        }
    }
}
