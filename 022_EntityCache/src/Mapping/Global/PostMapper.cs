/*
 * Fills PostBusiness objects either from another PostBusiness or from a WebPost. There is no
 * mapping toward the web type. A null source gives null. Otherwise the supplied destination is
 * reused, or a new one is made with contextGuid, and ContextGuid is always set to the argument.
 * The WebPost direction also copies Kind, Ordinal and SlideDisplayDurationSeconds, which the
 * business-to-business copy leaves alone. Exceptions are logged and not rethrown, so callers get a
 * completed task even when mapping fails. Lists go through MapperUtilities.MapListAsync.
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
    public class PostMapper : IItemAsyncMapper<PostBusiness, PostBusiness>
                      , IItemAsyncMapper<WebPost, PostBusiness>
    {
        /// <summary>
        /// Shared instance with a public setter, so any code can swap in another PostMapper.
        /// </summary>
        public static PostMapper Instance { get; set; } = new PostMapper();
        /// <summary>
        /// Business-to-business copy of ten fields. Kind, Ordinal and SlideDisplayDurationSeconds
        /// are not touched, so a reused destination keeps its own values for them.
        /// </summary>
        public Task<PostBusiness> MapAsync(string contextGuid, PostBusiness source, PostBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                        destination = new PostBusiness(contextGuid);

                    // ContextGuid is set first and comes from the argument, not from source.
                    destination.ContextGuid = contextGuid;
                    destination.Startdate = source.Startdate;
                    destination.Status = source.Status;
                    destination.EndDate = source.EndDate;
                    destination.Guid = source.Guid;
                    destination.Image = source.Image;
                    destination.Link = source.Link;
                    destination.Type = source.Type;
                    destination.Title = source.Title;
                    destination.Modified = source.Modified;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown. The task then completes with
                // destination as it stood at that moment, which may be null, the caller's object,
                // or a partly filled one.
                Log.Error(ex, "");
            }
            return Task.FromResult(destination);
        }
        /// <summary>
        /// WebPost to business. Besides the common fields, it also takes the slide-related values
        /// Kind, Ordinal and SlideDisplayDurationSeconds.
        /// </summary>
        public Task<PostBusiness> MapAsync(string contextGuid, WebPost source, PostBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                        destination = new PostBusiness(contextGuid);

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Startdate = source.Startdate;
                    destination.Status = source.Status;
                    destination.EndDate = source.EndDate;
                    destination.Guid = destination.Guid;
                    destination.Image = source.Image;
                    destination.Link = source.Link;
                    destination.Type = source.Type;
                    destination.Title = source.Title;
                    destination.Modified = source.Modified;
                    destination.Kind = source.Kind;
                    destination.Ordinal = source.Ordinal;
                    destination.SlideDisplayDurationSeconds = source.SlideDisplayDurationSeconds;
                }
            }
            catch (Exception ex)
            {
                // As in the other overload, the error is logged only, and whatever destination
                // holds is returned.
                Log.Error(ex, "");
            }
            return Task.FromResult(destination);
        }

        public Task<List<PostBusiness>> MapListAsync(string contextGuid, IEnumerable<PostBusiness> source, List<PostBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // The cast selects the business-to-business mapping for the list helper.
            return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<PostBusiness, PostBusiness>)this, destination, tranName);
        }
        public Task<List<PostBusiness>> MapListAsync(string contextGuid, IEnumerable<WebPost> source, List<PostBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // The cast selects the WebPost-to-business mapping for the list helper.
            return MapperUtilities.MapListAsync(source, contextGuid, (IItemAsyncMapper<WebPost, PostBusiness>)this, destination, tranName);
        }
    }
}
