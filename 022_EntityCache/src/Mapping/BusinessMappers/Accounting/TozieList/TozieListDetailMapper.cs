/*
 * Maps list-detail records between the business and web forms and between two business objects.
 * Each item-level MapAsync copies a fixed set of five properties synchronously and returns a
 * completed task. The business results are also tied to the caller's context. The list overloads
 * forward to MapperUtilities with this mapper and infer the type arguments, and TozieListMapper
 * uses them for a list's detail rows.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.TozieList;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers.Accounting.TozieList
{
    /// <summary>
    /// Because the class implements three source/destination pairs, overload resolution depends on
    /// the argument types. An untyped null destination could match more than one overload.
    /// </summary>
    public class TozieListDetailMapper : IItemAsyncMapper<TozieListDetailBusiness, WebTozieListDetail>,IItemAsyncMapper<TozieListDetailBusiness,TozieListDetailBusiness>,IItemAsyncMapper<WebTozieListDetail,TozieListDetailBusiness>
    {
        #region Singleton Pattern

        public static TozieListDetailMapper Instance { get; private set; } = new TozieListDetailMapper();

        #endregion
        #region Web Mapping

        /// <summary>
        /// Business to web. The result carries no context, and an existing destination is updated
        /// in place.
        /// </summary>
        public Task<WebTozieListDetail> MapAsync(string contextGuid, TozieListDetailBusiness source,
            WebTozieListDetail destination = null, string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A new web object takes no constructor arguments. Reusing an existing one keeps
                // its other properties as they were.
                if (destination == null)
                {
                    destination = new WebTozieListDetail();
                }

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

        #endregion

        #region Mapping Code

        /// <summary>
        /// Business to business clone, which the parent list mapper reaches for each detail row.
        /// </summary>
        public Task<TozieListDetailBusiness> MapAsync(string contextGuid, TozieListDetailBusiness source,
            TozieListDetailBusiness destination = null, string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new TozieListDetailBusiness(contextGuid);
                }

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.AsGuid = source.AsGuid;
                destination.AsType = source.AsType;
                destination.Status = source.Status;
                // Setting the context last overrides the one passed to the constructor, or the old
                // one on a reused object.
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
        /// Web to business. The context comes only from the parameter, because the web source is
        /// not read for one.
        /// </summary>
        public Task<TozieListDetailBusiness> MapAsync(string contextGuid, WebTozieListDetail source,
            TozieListDetailBusiness destination = null, string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                {
                    destination = new TozieListDetailBusiness(contextGuid);
                }

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.AsGuid = source.AsGuid;
                destination.AsType = source.AsType;
                destination.Status = source.Status;
                // A reused destination from context "A" mapped with contextGuid "B" ends up with
                // ContextGuid "B".
                destination.ContextGuid = contextGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.FromResult(destination);
        }

        #endregion

        #region Mapping List

        /// <summary>
        /// The destination list type settles the inferred generic arguments, and so which of the
        /// three interfaces is used.
        /// </summary>
        public Task<List<WebTozieListDetail>> MapListAsync(string contextGuid, IEnumerable<TozieListDetailBusiness> source, List<WebTozieListDetail> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<TozieListDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<TozieListDetailBusiness> source, List<TozieListDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Web list to business list. Inference picks the WebTozieListDetail to
        /// TozieListDetailBusiness pairing.
        /// </summary>
        public Task<List<TozieListDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<WebTozieListDetail> source, List<TozieListDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        #endregion
    }
}
