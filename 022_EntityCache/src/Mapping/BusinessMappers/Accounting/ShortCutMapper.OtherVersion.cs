/*
 * Copies shortcut records field by field between ShortCutBusiness and WebShortCut in three
 * directions: business to web, business to business, and web to business. Each single-item
 * MapAsync fills the caller's destination, or a new one when none is given, and runs synchronously
 * before returning a completed task. Any exception is logged and rethrown. Each MapListAsync hands
 * a whole sequence, with this mapper, to MapperUtilities.MapListAsync. Business destinations are
 * built from, and stamped with, the contextGuid argument, so the same source mapped under two
 * contexts yields objects tied to different contexts.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Repositories.DocumentRepository;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using PacketParser.Mapping;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    /// <summary>
    /// One class implements all three mapper interfaces, so the generic types at a call site decide
    /// which MapAsync overload runs.
    /// </summary>
    public class ShortCutMapper : IItemAsyncMapper<ShortCutBusiness, WebShortCut>,
            IItemAsyncMapper<ShortCutBusiness, ShortCutBusiness>,
            IItemAsyncMapper<WebShortCut, ShortCutBusiness>
    {
        /// <summary>
        /// The mapper has no instance fields, so this one shared instance can serve every caller
        /// without carrying state from one mapping to the next.
        /// </summary>
        public static ShortCutMapper Instance { get; private set; } = new ShortCutMapper();

        /// <summary>
        /// Business-to-web direction; contextGuid is accepted but not used, because WebShortCut has
        /// no context to stamp.
        /// </summary>
        public Task<WebShortCut> MapAsync(string contextGuid, ShortCutBusiness source, WebShortCut destination = null, string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                // A null source yields a null result even when a destination was passed in; the
                // passed object is left untouched and not returned.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // Reusing a supplied destination lets callers refresh an existing object in place;
                // every listed field is then overwritten.
                destination ??= new WebShortCut();

                destination.Guid = source.Guid;

                destination.Modified = source.Modified;
                destination.FormName = source.FormName;
                destination.Name = source.Name;
                destination.ShortCutKey = source.ShortCutKey;
                destination.Func = source.Func;
                destination.CashierGuid = source.CashierGuid;
                destination.Description = source.Description;
                // Colors are never taken from the source: both are always written as empty
                // strings, so a destination reused after mapping loses any colors it held.
                destination.BackColor = "";
                destination.ForeColor = "";
                destination.ImageSrc = source.ImageSrc;
                destination.Enable = source.Enable;
                destination.Visable = source.Visable;

                // SubItems is assigned as a whole here rather than rebuilt item by item.
                destination.SubItems = source.SubItems;
            }
            catch (Exception ex)
            {
                // Because the method is not async, the rethrown exception reaches the caller
                // directly from the call rather than through a faulted task.
                Serilog.Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Passing this lets the list helper reach the business-to-web MapAsync; the cancellation
        /// token is not handed on.
        /// </summary>
        public Task<List<WebShortCut>> MapListAsync(string contextGuid, IEnumerable<ShortCutBusiness> source, List<WebShortCut> destination = null, string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Business-to-business copy, used to clone a record into another context or onto an
        /// existing instance.
        /// </summary>
        public Task<ShortCutBusiness> MapAsync(string contextGuid, ShortCutBusiness source, ShortCutBusiness destination = null, string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // The constructor receives the context, and the next line sets it again, so a
                // reused destination also ends up in the caller's context.
                destination ??= new(contextGuid);

                // This is assigned before any data field, so the destination belongs to the
                // requested context even if it came from elsewhere.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;


                destination.Modified = source.Modified;
                destination.FormName = source.FormName;
                destination.Name = source.Name;
                destination.ShortCutKey = source.ShortCutKey;
                destination.Func = source.Func;
                destination.CashierGuid = source.CashierGuid;
                destination.Description = source.Description;
                destination.BackColor = "";
                destination.ForeColor = "";
                destination.ImageSrc = source.ImageSrc;
                destination.Enable = source.Enable;
                destination.Visable = source.Visable;

                destination.SubItems = source.SubItems;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<ShortCutBusiness>> MapListAsync(string contextGuid, IEnumerable<ShortCutBusiness> source, List<ShortCutBusiness> destination = null, string tranName = "",
            CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Web-to-business direction; the field set matches the other two overloads, and the colors
        /// are again blanked rather than read from the web object.
        /// </summary>
        public Task<ShortCutBusiness> MapAsync(string contextGuid, WebShortCut source, ShortCutBusiness destination = null,
            string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                destination ??= new(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;


                destination.Modified = source.Modified;
                destination.FormName = source.FormName;
                destination.Name = source.Name;
                destination.ShortCutKey = source.ShortCutKey;
                destination.Func = source.Func;
                destination.CashierGuid = source.CashierGuid;
                destination.Description = source.Description;
                destination.BackColor = "";
                destination.ForeColor = "";
                destination.ImageSrc = source.ImageSrc;
                destination.Enable = source.Enable;
                destination.Visable = source.Visable;

                destination.SubItems = source.SubItems;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Converts a sequence of web shortcuts into business objects through the same helper,
        /// which is given this mapper.
        /// </summary>
        public Task<List<ShortCutBusiness>> MapListAsync(string contextGuid,
            IEnumerable<WebShortCut> source,
            List<ShortCutBusiness> destination = null,
            string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

    }
}
