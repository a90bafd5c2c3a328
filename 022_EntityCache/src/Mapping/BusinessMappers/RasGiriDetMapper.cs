/*
 * Copies the fields of a line record between its business form and its web form, and from one
 * business object onto another. Each single-item MapAsync writes into the supplied destination, or
 * into a new one when none is given, and returns it in an already completed task. The list methods
 * pass the whole sequence, together with this mapper, to MapperUtilities.MapListAsync.
 * RasGiriMapper reaches these list methods through Instance to map the lines of a header, both
 * outward and inward.
 */
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers
{
    public class RasGiriDetMapper : IItemAsyncMapper<RasGiriDetBusiness, WebRasGiriDet>,
        IItemAsyncMapper<RasGiriDetBusiness, RasGiriDetBusiness>,
        IItemAsyncMapper<WebRasGiriDet, RasGiriDetBusiness>
    {
        /// <summary>
        /// Shared instance used by other mappers. The class has no other state, so one object can
        /// serve every call. The private setter means only this class can replace it.
        /// </summary>
        public static RasGiriDetMapper Instance { get; private set; } = new RasGiriDetMapper();

        #region BusinessToEntity
        /// <summary>
        /// Business to web. The method runs synchronously and wraps its result with
        /// Task.FromResult, so an exception from a property copy is logged and then thrown directly
        /// from this call rather than stored in a returned task. Enheraf is copied only on this
        /// path; the two inward mappings leave it untouched.
        /// </summary>
        public Task<WebRasGiriDet> MapAsync(string contextGuid, RasGiriDetBusiness source, WebRasGiriDet destination = default, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source yields null even when a destination was passed in; that
                // destination is neither changed nor returned.
                if (source == null)
                {
                    destination = default;
                    return Task.FromResult(destination);
                }

                // A supplied destination is updated in place and returned as the same object, so
                // the caller's instance is changed.
                destination ??= new WebRasGiriDet();

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Price = source.Price;

                destination.Enheraf = source.Enheraf;
                destination.Description = source.Description;
                destination.DateM = source.DateM;
            }
            catch (Exception ex)
            {
                // Logged through the static Serilog logger with an empty message template, then
                // rethrown with a bare throw so the original stack trace is kept.
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<WebRasGiriDet>> MapListAsync(string contextGuid, IEnumerable<RasGiriDetBusiness> source, List<WebRasGiriDet> destination = default, string tranName = "", CancellationToken token = default)
        {
            // The literal 20 is forwarded unchanged, as it is by every list method in these
            // mappers.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
        #endregion BusinessToEntity

        #region EntityToBusiness
        public Task<RasGiriDetBusiness> MapAsync(string contextGuid, RasGiriDetBusiness source, RasGiriDetBusiness destination = default, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = default;
                    return Task.FromResult(destination);
                }

                // The constructor already receives contextGuid, but a supplied destination skips
                // the constructor, so the next line sets ContextGuid in both cases.
                destination ??= new RasGiriDetBusiness(contextGuid);
                destination.ContextGuid = contextGuid;

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Price = source.Price;
                destination.Description = source.Description;
                destination.DateM = source.DateM;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<RasGiriDetBusiness>> MapListAsync(string contextGuid, IEnumerable<RasGiriDetBusiness> source, List<RasGiriDetBusiness> destination = default, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }

        /// <summary>
        /// Web to business. Field for field it is the same copy as the business-to-business
        /// overload, and like that overload it does not set Enheraf.
        /// </summary>
        public Task<RasGiriDetBusiness> MapAsync(string contextGuid, WebRasGiriDet source, RasGiriDetBusiness destination = default, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = default;
                    return Task.FromResult(destination);
                }

                destination ??= new RasGiriDetBusiness(contextGuid);
                destination.ContextGuid = contextGuid;

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Price = source.Price;
                destination.Description = source.Description;
                destination.DateM = source.DateM;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        public Task<List<RasGiriDetBusiness>> MapListAsync(string contextGuid, IEnumerable<WebRasGiriDet> source, List<RasGiriDetBusiness> destination = default, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
        }
        #endregion EntityToBusiness
    }
}
