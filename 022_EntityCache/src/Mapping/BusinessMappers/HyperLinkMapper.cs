/*
 * Moves hyperlink records between HyperLinkBusiness and WebHyperLink in both directions and copies
 * one HyperLinkBusiness onto another. All three MapAsync overloads copy the same twelve fields
 * with no conversion into a passed-in or new destination, and return an already-completed task.
 * The MapListAsync overloads hand a sequence and this mapper to MapperUtilities. Only business
 * destinations take contextGuid.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers
{
    /// <summary>
    /// Implements three mapper interfaces so the single Instance covers every direction; it holds
    /// no other state.
    /// </summary>
    public class HyperLinkMapper :
        IItemAsyncMapper<HyperLinkBusiness, WebHyperLink>,
        IItemAsyncMapper<HyperLinkBusiness, HyperLinkBusiness>, IItemAsyncMapper<WebHyperLink, HyperLinkBusiness>
    {
        public static HyperLinkMapper Instance { get; private set; } = new HyperLinkMapper();

        /// <summary>
        /// A null source returns null and leaves a passed-in destination as it was. Otherwise the
        /// given WebHyperLink is updated in place and is the object returned.
        /// </summary>
        public Task<WebHyperLink> MapAsync(string contextGuid, HyperLinkBusiness source, WebHyperLink destination = null,
            string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new WebHyperLink();
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Category = source.Category;
                destination.Enable = source.Enable;
                destination.Icon = source.Icon;
                destination.Order = source.Order;
                destination.ParentGuid = source.ParentGuid;
                destination.Style = source.Style;
                destination.Target = source.Target;
                destination.Title = source.Title;
                destination.Url = source.Url;
                destination.Status = source.Status;
            }
            catch (Exception e)
            {
                // throw; rethrows the logged exception with its stack trace. Since the method is
                // not async, callers see it at call time rather than when awaiting.
                Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);


        }

        /// <summary>
        /// A call with only contextGuid and source also fits the HyperLinkBusiness list overload,
        /// which C# reports as ambiguous. Pass a typed destination such as
        /// (List&lt;WebHyperLink&gt;)null to pick this one.
        /// </summary>
        public Task<List<WebHyperLink>> MapListAsync(string contextGuid, IEnumerable<HyperLinkBusiness> source, List<WebHyperLink> destination = null,
            string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Field copy between two business objects, which can move a link into another context.
        /// </summary>
        public Task<HyperLinkBusiness> MapAsync(string contextGuid, HyperLinkBusiness source, HyperLinkBusiness destination = null,
            string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new HyperLinkBusiness(contextGuid);

                // Assigned even when the constructor already received contextGuid, because a
                // reused destination may carry a different one.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Category = source.Category;
                destination.Enable = source.Enable;
                destination.Icon = source.Icon;
                destination.Order = source.Order;
                destination.ParentGuid = source.ParentGuid;
                destination.Style = source.Style;
                destination.Target = source.Target;
                destination.Title = source.Title;
                destination.Url = source.Url;
                destination.Status = source.Status;

            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            // Returned only on success; a null source already left through the early return.
            return Task.FromResult(destination);


        }

        public Task<List<HyperLinkBusiness>> MapListAsync(string contextGuid, IEnumerable<HyperLinkBusiness> source, List<HyperLinkBusiness> destination = null,
            string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Web to business: the same twelve fields as the other directions, plus the context stamp.
        /// </summary>
        public Task<HyperLinkBusiness> MapAsync(string contextGuid, WebHyperLink source, HyperLinkBusiness destination = null, string tranName = "",
            CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new HyperLinkBusiness(contextGuid);
                // Stamped straight after creation so a reused destination also ends up in
                // contextGuid.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Category = source.Category;
                destination.Enable = source.Enable;
                destination.Icon = source.Icon;
                destination.Order = source.Order;
                destination.ParentGuid = source.ParentGuid;
                destination.Style = source.Style;
                destination.Target = source.Target;
                destination.Title = source.Title;
                destination.Url = source.Url;
                destination.Status = source.Status;

            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            return Task.FromResult(destination);


        }

        /// <summary>
        /// Maps a web sequence to business items under one contextGuid via MapperUtilities.
        /// </summary>
        public Task<List<HyperLinkBusiness>> MapListAsync(string contextGuid, IEnumerable<WebHyperLink> source,
            List<HyperLinkBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
