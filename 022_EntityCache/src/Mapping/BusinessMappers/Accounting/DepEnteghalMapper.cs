/*
 * Converts DepEnteghal headers between WebDepEnteghal and DepEnteghalBusiness in three directions,
 * with each direction copying the same eleven fields. A destination the caller passes in is
 * updated in place; otherwise a new object is created, and for business objects it is built with
 * the context. Each single-item method runs synchronously and returns a completed task after its
 * try block. Exceptions are logged and rethrown. The list methods pass sequences on to
 * MapperUtilities together with this mapper.
 */
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Mapping;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    /// <summary>
    /// Each interface pairs a source type with a destination type, so the compiler selects the
    /// overload from the static types at the call site.
    /// </summary>
    public class DepEnteghalMapper :
        IItemAsyncMapper<Business.Accounting.DepEnteghalBusiness, WebDepEnteghal>,
        IItemAsyncMapper<Business.Accounting.DepEnteghalBusiness, Business.Accounting.DepEnteghalBusiness>,
        IItemAsyncMapper<WebDepEnteghal, Business.Accounting.DepEnteghalBusiness>
    {
        /// <summary>
        /// Shared instance; the mapper keeps no fields, so reuse across calls carries no state.
        /// </summary>
        public static DepEnteghalMapper Instance { get; private set; } = new DepEnteghalMapper();

        public Task<Business.Accounting.DepEnteghalBusiness> MapAsync(string contextGuid, WebDepEnteghal source, Business.Accounting.DepEnteghalBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // With a null source the result is null, and any destination the caller supplied
                // is dropped rather than cleared.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // Only a missing destination triggers construction; a supplied object keeps its
                // identity and is returned with its fields overwritten.
                if (destination == null)
                    destination = new Business.Accounting.DepEnteghalBusiness(contextGuid);

                // Assigned after construction as well, so a reused destination is rebound to this
                // call's context.
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.UserGuid = source.UserGuid;
                destination.No = source.No;
                destination.Description = source.Description;
                destination.DateM = source.DateM;
                destination.ModifiedM = source.ModifiedM;
                destination.MashinNo = source.MashinNo;
                destination.GirandeName = source.GirandeName;
                destination.RanandehName = source.RanandehName;
                destination.StatusId = source.StatusId;

            }
            catch (Exception ex)
            {
                // Logs with an empty template through Serilog's static Log and rethrows,
                // preserving the original exception.
                Log.Error(ex, "");
                throw;
            }

            // Reached only when the try block finishes without an exception; because the method is
            // not async, a failure propagates from the call itself.
            return Task.FromResult(destination);
        }

        public Task<Business.Accounting.DepEnteghalBusiness> MapAsync(string contextGuid, Business.Accounting.DepEnteghalBusiness source, Business.Accounting.DepEnteghalBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // Creates a new business object only when none is given, so a business-to-business
                // copy without a destination returns a separate object.
                if (destination == null)
                    destination = new Business.Accounting.DepEnteghalBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.UserGuid = source.UserGuid;
                destination.No = source.No;
                destination.Description = source.Description;
                destination.DateM = source.DateM;
                destination.ModifiedM = source.ModifiedM;
                destination.MashinNo = source.MashinNo;
                destination.GirandeName = source.GirandeName;
                destination.RanandehName = source.RanandehName;
                destination.StatusId = source.StatusId;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            // Returns the same reference that was filled above, whether it was supplied or newly
            // created.
            return Task.FromResult(destination);
        }

        public Task<WebDepEnteghal> MapAsync(string contextGuid, Business.Accounting.DepEnteghalBusiness source, WebDepEnteghal destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // The web entity has no context argument, and no ContextGuid is written to it.
                if (destination == null)
                    destination = new WebDepEnteghal();

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.UserGuid = source.UserGuid;
                destination.No = source.No;
                destination.Description = source.Description;
                destination.DateM = source.DateM;
                destination.ModifiedM = source.ModifiedM;
                destination.MashinNo = source.MashinNo;
                destination.GirandeName = source.GirandeName;
                destination.RanandehName = source.RanandehName;
                destination.StatusId = source.StatusId;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            // Completed-task result for the web-bound copy; nothing in it is awaited.
            return Task.FromResult(destination);
        }

        public Task<List<Business.Accounting.DepEnteghalBusiness>> MapListAsync(string contextGuid, IEnumerable<WebDepEnteghal> source, List<Business.Accounting.DepEnteghalBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Passes the sequence, the context, this mapper, the optional destination list,
            // tranName and the fixed argument 20 to MapperUtilities.MapListAsync.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }

        public Task<List<Business.Accounting.DepEnteghalBusiness>> MapListAsync(string contextGuid, IEnumerable<Business.Accounting.DepEnteghalBusiness> source, List<Business.Accounting.DepEnteghalBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Business-to-business list copy; its items reach the overload above that takes two
            // business objects.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }

        public Task<List<WebDepEnteghal>> MapListAsync(string contextGuid, IEnumerable<Business.Accounting.DepEnteghalBusiness> source, List<WebDepEnteghal> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Web-bound list copy that uses the business-to-web overload for each item.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
    }
}
