/*
 * Maps TafsilSelectedDetListBusiness to WebTafsilSelectedDetList and to itself, and
 * WebTafsilSelectedDetList back to the business type. The two overloads that produce a business
 * object set HGuid through the awaited SetHGuidAsync on the destination, passing EnSystem.Tafsil,
 * the token and tranName. They assign the remaining members only after that call completes. Every
 * MapAsync is async, so an exception they rethrow surfaces as a faulted task. The MapListAsync
 * overloads give this instance to MapperUtilities.MapListAsync, where the element types pick the
 * direction.
 */
using PacketParser.Entities;
using PacketParser.Mapping;
using EntityCache.Business.Accounting;
using PacketParser.Utilities.Pooling;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting
{
    public class TafsilSelectedDetListMapper :
        IItemAsyncMapper<TafsilSelectedDetListBusiness, WebTafsilSelectedDetList>
        , IItemAsyncMapper<TafsilSelectedDetListBusiness, TafsilSelectedDetListBusiness>
        , IItemAsyncMapper<WebTafsilSelectedDetList, TafsilSelectedDetListBusiness>
    {
        /// <summary>
        /// Shared instance created at type initialization; the mapper has no fields, and the
        /// private setter keeps outside code from replacing it.
        /// </summary>
        public static TafsilSelectedDetListMapper Instance { get; private set; } = new TafsilSelectedDetListMapper();




        #region WebTafsilSelectedDetList

        /// <summary>
        /// Contains no await, so it runs to completion before returning; the web object gets Guid,
        /// Modified, HGuid, HType, MasterGuid and Description, but not IsChecked or any context.
        /// </summary>
        public async Task<WebTafsilSelectedDetList> MapAsync(string contextGuid, TafsilSelectedDetListBusiness source
            , WebTafsilSelectedDetList destination = default(WebTafsilSelectedDetList), string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                // With a null source the task result is null, and any destination passed in is
                // dropped.
                if (source == null)
                    return destination = null;

                if (destination == null)
                    destination = new WebTafsilSelectedDetList();

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.HGuid = source.HGuid;
                destination.HType = source.HType;
                destination.MasterGuid = source.MasterGuid;
                destination.Description = source.Description;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }

            return destination;
        }
        #endregion

        #region TafsilSelectedDetListBusiness
        public async Task<TafsilSelectedDetListBusiness> MapAsync(string contextGuid, TafsilSelectedDetListBusiness source
            , TafsilSelectedDetListBusiness destination = default(TafsilSelectedDetListBusiness), string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                    return destination = null;

                // A new destination gets contextGuid through its constructor; the assignment below
                // also rebinds a supplied one.
                if (destination == null)
                    destination = new TafsilSelectedDetListBusiness(contextGuid);
                
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                // ContextGuid, Guid and Modified are already set when this awaited call runs. If
                // it throws, the catch logs and rethrows, and HType, MasterGuid, Description and
                // IsChecked stay unchanged on a supplied destination.
                await destination.SetHGuidAsync(source.HGuid, EnSystem.Tafsil, token, tranName);
                destination.HType = source.HType;
                destination.MasterGuid = source.MasterGuid;
                destination.Description = source.Description;
                // IsChecked is copied only in this business-to-business direction.
                destination.IsChecked = source.IsChecked;
            }
            catch (Exception ex)
            {
                // Logged with Serilog and rethrown; inside an async method the exception is stored
                // in the returned task rather than thrown at the call.
                Serilog.Log.Error(ex, "");
                throw;
            }

            return destination;
        }
        public async Task<List<TafsilSelectedDetListBusiness>> MapListAsync(string contextGuid, IEnumerable<TafsilSelectedDetListBusiness> source, List<TafsilSelectedDetListBusiness> destination = default(List<TafsilSelectedDetListBusiness>)
            , string tranName = "", CancellationToken token = default(CancellationToken))
        {
            // Awaiting here means an exception thrown directly by MapperUtilities.MapListAsync is
            // captured in this method's task. The web-to-business list overload below instead
            // returns the inner task as is.
            return await MapperUtilities.MapListAsync(source, contextGuid, this, destination: destination, tranName: tranName);
        }
        public async Task<List<WebTafsilSelectedDetList>> MapListAsync(string contextGuid, IEnumerable<TafsilSelectedDetListBusiness> source, List<WebTafsilSelectedDetList> destination = default(List<WebTafsilSelectedDetList>)
            , string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return await MapperUtilities.MapListAsync(source, contextGuid, this, destination: destination, tranName: tranName);
        }
        public async Task<TafsilSelectedDetListBusiness> MapAsync(string contextGuid, WebTafsilSelectedDetList source
            , TafsilSelectedDetListBusiness destination = default(TafsilSelectedDetListBusiness), string tranName = "", CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (source == null)
                    return destination = null;

                if (destination == null)
                    destination = new TafsilSelectedDetListBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                // Same order as the business copy: context and identity first, then the awaited
                // HGuid setter, then the rest; the web source supplies no IsChecked.
                await destination.SetHGuidAsync(source.HGuid, EnSystem.Tafsil, token, tranName);
                destination.HType = source.HType;
                destination.MasterGuid = source.MasterGuid;
                destination.Description = source.Description;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }

            return destination;
        }
        public Task<List<TafsilSelectedDetListBusiness>> MapListAsync(string contextGuid, IEnumerable<WebTafsilSelectedDetList> source, List<TafsilSelectedDetListBusiness> destination = default(List<TafsilSelectedDetListBusiness>)
            , string tranName = "", CancellationToken token = default(CancellationToken))
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination: destination, tranName: tranName);
        }
        #endregion

    }
}
