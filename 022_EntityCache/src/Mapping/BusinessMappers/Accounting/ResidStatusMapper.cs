/*
 * Maps ResidStatus records, which carry Guid, Modified, Name, Status and Description. It maps from
 * ResidStatusBusiness to WebResidStatus, from WebResidStatus to ResidStatusBusiness, and from one
 * business object to another. Every item overload is synchronous: it fills the given destination
 * or a new one, wraps it in a completed task, and returns null for a null source. Each region
 * pairs an item MapAsync with a MapListAsync that hands whole sequences to MapperUtilities, which
 * calls back into that item overload through this mapper.
 */
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    /// <summary>
    /// Two overloads share a ResidStatusBusiness source, so callers need a typed destination
    /// argument for the compiler to choose the direction.
    /// </summary>
    public class ResidStatusMapper : IItemAsyncMapper<ResidStatusBusiness, WebResidStatus>
                                , IItemAsyncMapper<ResidStatusBusiness, ResidStatusBusiness>
                                , IItemAsyncMapper<WebResidStatus, ResidStatusBusiness>
    {
        /// <summary>
        /// No instance state is kept, so this single object can be shared by all callers.
        /// </summary>
        public static ResidStatusMapper Instance { get; private set; } = new ResidStatusMapper();

        #region IMapper<ResidStatusBusiness, WebResidStatus>

        /// <summary>
        /// The web output gets no context value; only the five record fields are assigned.
        /// </summary>
        public Task<WebResidStatus> MapAsync(string contextGuid, ResidStatusBusiness source, WebResidStatus destination = null, string tranName = "", CancellationToken token = new CancellationToken())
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
                    destination = new WebResidStatus();
                }

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.Status = source.Status;
                destination.Description = source.Description;


            }
            catch (Exception exp)
            {
                // Logged with an empty template and rethrown with `throw;`, which keeps the
                // original stack trace.
                Log.Error(exp, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// List form of the business-to-web overload; MapperUtilities calls back into it for each
        /// element.
        /// </summary>
        public Task<List<WebResidStatus>> MapListAsync(string contextGuid, IEnumerable<ResidStatusBusiness> source, List<WebResidStatus> destination = null, string tranName = "", CancellationToken token =  new CancellationToken()) => MapperUtilities.MapListAsync<ResidStatusBusiness, WebResidStatus>(source, contextGuid, this, destination, tranName);
        #endregion

        #region IMapper<ResidStatusBusiness, ResidStatusBusiness>

        /// <summary>
        /// When a destination is passed, it is reused and overwritten rather than a new object
        /// being built.
        /// </summary>
        public Task<ResidStatusBusiness> MapAsync(string contextGuid, ResidStatusBusiness source, ResidStatusBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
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
                    // The constructor takes the context. The next line assigns it again so that a
                    // reused destination also takes the caller's context.
                    destination = new ResidStatusBusiness(contextGuid);
                }

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.Status = source.Status;
                destination.Description = source.Description;


            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Each element goes through the business-to-business overload above.
        /// </summary>
        public Task<List<ResidStatusBusiness>> MapListAsync(string contextGuid, IEnumerable<ResidStatusBusiness> source, List<ResidStatusBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken()) => MapperUtilities.MapListAsync<ResidStatusBusiness, ResidStatusBusiness>(source, contextGuid, this, destination, tranName);
        #endregion

        #region IMapper<WebResidStatus, ResidStatusBusiness>

        /// <summary>
        /// Web-to-business copy of the same five fields, plus ContextGuid, which is assigned first.
        /// </summary>
        public Task<ResidStatusBusiness> MapAsync(string contextGuid, WebResidStatus source, ResidStatusBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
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
                    destination = new ResidStatusBusiness(contextGuid);
                }

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Name = source.Name;
                destination.Status = source.Status;
                destination.Description = source.Description;


            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Incoming web records are mapped one by one through the web-to-business overload.
        /// </summary>
        public Task<List<ResidStatusBusiness>> MapListAsync(string contextGuid, IEnumerable<WebResidStatus> source, List<ResidStatusBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken()) => MapperUtilities.MapListAsync<WebResidStatus, ResidStatusBusiness>(source, contextGuid, this, destination, tranName);
        #endregion

    }
}
