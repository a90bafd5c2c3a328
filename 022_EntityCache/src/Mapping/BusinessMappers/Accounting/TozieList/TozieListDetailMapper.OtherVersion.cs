/*
 * Maps list-detail records between the business form and the web form in both directions, and also
 * between two business objects. Each item-level MapAsync copies Guid, Modified, AsGuid, AsType and
 * Status and returns a completed task. The business targets are also stamped with the caller's
 * context. The list-level overloads forward to MapperUtilities with this mapper, and
 * TozieListMapper uses the business-to-business list overload when it copies a list's details.
 */
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.TozieList
{
    /// <summary>
    /// Three mapper interfaces are implemented for three type pairs, so the compiler resolves each
    /// call by the static types of source and destination.
    /// </summary>
    public class TozieListDetailMapper :
        IItemAsyncMapper<Business.Accounting.TozieList.TozieListDetailBusiness, WebTozieListDetail>,
        IItemAsyncMapper<Business.Accounting.TozieList.TozieListDetailBusiness, Business.Accounting.TozieList.TozieListDetailBusiness>,
        IItemAsyncMapper<WebTozieListDetail, Business.Accounting.TozieList.TozieListDetailBusiness>
    {
        /// <summary>
        /// This single shared instance is the one the parent list mapper calls for details.
        /// </summary>
        public static TozieListDetailMapper Instance { get; private set; } = new TozieListDetailMapper();

        #region WebTozieListDetail <=>  TozieListDetailBusiness
        /// <summary>
        /// Business to web. A reused web destination is filled in place, and no context is assigned
        /// on this side.
        /// </summary>
        public Task<WebTozieListDetail> MapAsync(string contextGuid, Business.Accounting.TozieList.TozieListDetailBusiness source, WebTozieListDetail destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a completed task holding null. Reassigning destination here
                // leaves the caller's object unchanged.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // A new web object is built with no arguments, unlike the business types, which
                // take contextGuid in their constructors.
                if (destination == null)
                    destination = new WebTozieListDetail();


                // These five properties are the entire mapped set. Adding a property in one
                // overload but not the others would lose it on a round trip.
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.AsGuid = source.AsGuid;
                destination.AsType = source.AsType;
                destination.Status = source.Status;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }
        /// <summary>
        /// Business to business. This is the overload the parent list mapper reaches when it clones
        /// detail rows.
        /// </summary>
        public Task<Business.Accounting.TozieList.TozieListDetailBusiness> MapAsync(string contextGuid, Business.Accounting.TozieList.TozieListDetailBusiness source, Business.Accounting.TozieList.TozieListDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                // A supplied destination is reused, and the same reference is returned.
                if (destination == null)
                    destination = new Business.Accounting.TozieList.TozieListDetailBusiness(contextGuid);


                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.AsGuid = source.AsGuid;
                destination.AsType = source.AsType;
                destination.Status = source.Status;

                // The context is applied after the copied values, so a reused destination is moved
                // into the caller's context.
                destination.ContextGuid = contextGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }
        /// <summary>
        /// Web to business. The result gets its context only from the contextGuid parameter.
        /// </summary>
        public Task<Business.Accounting.TozieList.TozieListDetailBusiness> MapAsync(string contextGuid, WebTozieListDetail source, Business.Accounting.TozieList.TozieListDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new Business.Accounting.TozieList.TozieListDetailBusiness(contextGuid);


                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.AsGuid = source.AsGuid;
                destination.AsType = source.AsType;
                destination.Status = source.Status;

                // The web source provides no context, so the parameter is the only source of one.
                destination.ContextGuid = contextGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        /// <summary>
        /// Business list to web list. The explicit type arguments pick this pairing out of the
        /// three.
        /// </summary>
        public Task<List<WebTozieListDetail>> MapListAsync(string contextGuid, IEnumerable<Business.Accounting.TozieList.TozieListDetailBusiness> source, List<WebTozieListDetail> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<Business.Accounting.TozieList.TozieListDetailBusiness, WebTozieListDetail>
                 (source, contextGuid, this, destination, tranName);
        }
        /// <summary>
        /// Business list to business list, called by TozieListMapper with a fresh destination list.
        /// </summary>
        public Task<List<Business.Accounting.TozieList.TozieListDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<Business.Accounting.TozieList.TozieListDetailBusiness> source, List<Business.Accounting.TozieList.TozieListDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<Business.Accounting.TozieList.TozieListDetailBusiness, Business.Accounting.TozieList.TozieListDetailBusiness>
                 (source, contextGuid, this, destination, tranName);
        }
        /// <summary>
        /// Web list to business list.
        /// </summary>
        public Task<List<Business.Accounting.TozieList.TozieListDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<WebTozieListDetail> source, List<Business.Accounting.TozieList.TozieListDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<WebTozieListDetail, Business.Accounting.TozieList.TozieListDetailBusiness>
                 (source, contextGuid, this, destination, tranName);
        }
        #endregion
    }
}
