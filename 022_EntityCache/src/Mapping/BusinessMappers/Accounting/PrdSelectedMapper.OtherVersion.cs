/*
 * Converts product-selection records in three directions: business object to WebPrdSelected,
 * business object to business object, and WebPrdSelected back to a business object. Each
 * single-item MapAsync returns null for a null source. Otherwise it fills the caller's
 * destination, or a new one, field by field. The two overloads that produce business objects also
 * convert detail rows through PrdSelectedDetListMapper. The MapListAsync overloads pass a whole
 * sequence to MapperUtilities.MapListAsync with this object as the per-item mapper, so list
 * mapping ends up in the same single-item code. Failures are logged through Serilog and rethrown.
 */
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    /// <summary>
    /// One class implements all three IItemAsyncMapper interfaces, so one shared instance serves
    /// every direction. The overload that runs is chosen by the static types of source and
    /// destination.
    /// </summary>
    public class PrdSelectedMapper : IItemAsyncMapper<PrdSelectedBusiness, WebPrdSelected>, IItemAsyncMapper<PrdSelectedBusiness, PrdSelectedBusiness>, IItemAsyncMapper<WebPrdSelected, PrdSelectedBusiness>
    {
        /// <summary>
        /// The class keeps no fields of its own, so every call works only on its arguments.
        /// </summary>
        public static PrdSelectedMapper Instance { get; private set; } = new PrdSelectedMapper();
        /// <summary>
        /// Copies the seven scalar fields onto the web entity. Detail rows are not carried over and
        /// contextGuid is unused. The work is synchronous and the result is wrapped in a completed
        /// task.
        /// </summary>
        public Task<WebPrdSelected> MapAsync(string contextGuid, PrdSelectedBusiness source, WebPrdSelected? destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // Assigning null to the parameter only changes the local copy. A destination the
                // caller passed in is left untouched, and the caller gets null back.
                if (source is null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // A supplied destination is reused and its fields are overwritten. Only a null
                // destination causes a new object to be created.
                destination ??= new WebPrdSelected();

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Code = source.Code;
                destination.Title = source.Title;
                destination.Type = source.Type;
                destination.UserGuid = source.UserGuid;
                destination.Description = source.Description;
                return Task.FromResult(destination);
            }
            catch (Exception ex)
            {
                // Logs with an empty message template, and the bare throw keeps the original stack
                // trace. Because this method is not async, the exception reaches the caller
                // directly rather than through a faulted task.
                Log.Error(ex, "");
                throw;
            }

        }

        /// <summary>
        /// Copies one business record into another, including detail rows. ContextGuid is taken
        /// from the argument, not from source, so the copy belongs to the caller's context.
        /// </summary>
        public async Task<PrdSelectedBusiness> MapAsync(string contextGuid, PrdSelectedBusiness source, PrdSelectedBusiness? destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source is null)
                {
                    destination = null;
                    return destination;
                }
                destination ??= new PrdSelectedBusiness(contextGuid);


                // Needed even though the constructor also receives contextGuid, because a
                // destination supplied by the caller may have been built for a different context.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Code = source.Code;
                destination.Title = source.Title;
                destination.Type = source.Type;
                destination.UserGuid = source.UserGuid;
                destination.Description = source.Description;

                // Detail rows are mapped only when the list exists and holds at least one item.
                // For example, an empty DetList skips the call and leaves the destination's
                // details as they were.
                if (source.DetList?.Any() == true)
                {
                    // A fresh list is passed as the helper's destination, so the converted rows
                    // are gathered on their own and then handed to AddRangeToDetList in one call.
                    var mappeds = await PrdSelectedDetListMapper.Instance.MapListAsync(contextGuid, source.DetList, new List<PrdSelectedDetListBusiness>(), tranName, token);
                    destination.AddRangeToDetList(mappeds);
                }
                return destination;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Converts the web entity into a business object. The field copy is the same as in the
        /// business overload, and ContextGuid again comes from the argument.
        /// </summary>
        public async Task<PrdSelectedBusiness> MapAsync(string contextGuid, WebPrdSelected source, PrdSelectedBusiness? destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source is null)
                {
                    destination = null;
                    return destination;
                }
                destination ??= new PrdSelectedBusiness(contextGuid);


                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Code = source.Code;
                destination.Title = source.Title;
                destination.Type = source.Type;
                destination.UserGuid = source.UserGuid;
                destination.Description = source.Description;
                // Only null is checked here, so an empty DetList still goes through MapListAsync
                // and AddRangeToDetList.
                if (source.DetList is not null)
                {
                    var mappeds = await PrdSelectedDetListMapper.Instance.MapListAsync(contextGuid, source.DetList, new List<PrdSelectedDetListBusiness>(), tranName, token);
                    destination.AddRangeToDetList(mappeds);
                }
                return destination;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }


        /// <summary>
        /// The helper infers the item types from source and destination, which picks the matching
        /// MapAsync overload of this. The cancellation token is not passed on.
        /// </summary>
        public Task<List<WebPrdSelected>> MapListAsync(string contextGuid, IEnumerable<PrdSelectedBusiness> source, List<WebPrdSelected>? destination = null, string tranName = "", CancellationToken token = default)
               => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        public Task<List<PrdSelectedBusiness>> MapListAsync(string contextGuid, IEnumerable<PrdSelectedBusiness> source, List<PrdSelectedBusiness>? destination = null, string tranName = "", CancellationToken token = default)
               => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

        public Task<List<PrdSelectedBusiness>> MapListAsync(string contextGuid, IEnumerable<WebPrdSelected> source, List<PrdSelectedBusiness>? destination = null, string tranName = "", CancellationToken token = default)
               => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
    }
}
