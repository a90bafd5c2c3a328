/*
 * Maps list headers between business and web forms and between two business objects. The
 * business-to-business map also clones the detail rows through TozieListDetailMapper and adds them
 * to the destination with an awaited call. The other item maps copy header properties
 * synchronously and return completed tasks. The list overloads forward to MapperUtilities with
 * inferred type arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.TozieList;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Mapping.BusinessMappers.Accounting.TozieList
{
    public class TozieListMapper : IItemAsyncMapper<TozieListBusiness, WebTozieList>,IItemAsyncMapper<TozieListBusiness,TozieListBusiness>,IItemAsyncMapper<WebTozieList,TozieListBusiness>
    {
        #region Singleton Pattern

        public static TozieListMapper Instance { get; private set; } = new TozieListMapper();

        #endregion
        #region Web Mapping

        /// <summary>
        /// Business to web copies header properties only, with no context and no detail rows.
        /// </summary>
        public Task<WebTozieList> MapAsync(string contextGuid, TozieListBusiness source,
            WebTozieList destination = null, string tranName = "",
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
                    destination = new WebTozieList();
                }

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Number = source.Number;
                destination.DateM = source.DateM;
                destination.DriverName = source.DriverName;
                destination.DriverMobile1 = source.DriverMobile1;
                destination.DriverMobile2 = source.DriverMobile2;
                destination.CarNumber = source.CarNumber;
                destination.Description = source.Description;
                destination.CashierGuid = source.CashierGuid;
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
        /// Async so that it can await the detail mapping and the add step. Exceptions, the logged
        /// rethrow among them, surface through the returned task.
        /// </summary>
        public async Task<TozieListBusiness> MapAsync(string contextGuid, TozieListBusiness source,
            TozieListBusiness destination = null, string tranName = "",
            CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    // For a null source the async method returns a task holding null, and the
                    // detail work is skipped.
                    return destination;
                }

                if (destination == null)
                {
                    destination = new TozieListBusiness(contextGuid);
                }

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Number = source.Number;
                destination.DateM = source.DateM;
                destination.DriverName = source.DriverName;
                destination.DriverMobile1 = source.DriverMobile1;
                destination.DriverMobile2 = source.DriverMobile2;
                destination.CarNumber = source.CarNumber;
                destination.Description = source.Description;
                destination.CashierGuid = source.CashierGuid;
                destination.Status = source.Status;
                // The header is complete, with its context, before any detail rows are handled.
                destination.ContextGuid = contextGuid;

                // With DetailList null, ?.Any() yields null and null == true is false, so nothing
                // happens. An empty list is skipped too, and with two rows both are mapped.
                if (source.DetailList?.Any() == true)
                {
                    // The details go through the business-to-business overload, selected by the
                    // new List<TozieListDetailBusiness> destination. They get the same context,
                    // tranName and token as the header.
                    var resultDets = await TozieListDetailMapper.Instance.MapListAsync(contextGuid,
                        source.DetailList, new List<TozieListDetailBusiness>(), tranName, token);
                    // Adds the mapped rows onto the destination. Rows already present on a reused
                    // destination are not removed by this method.
                    await destination.AddRangeToListSanadAsync(resultDets);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            // The returned object is the destination reference itself, either the one passed in or
            // the newly built one.
            return destination;
        }
        /// <summary>
        /// Web to business copies header properties and the context only. Detail rows from the web
        /// side are not mapped here.
        /// </summary>
        public Task<TozieListBusiness> MapAsync(string contextGuid, WebTozieList source, TozieListBusiness destination = null, string tranName = "",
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
                    destination = new TozieListBusiness(contextGuid);
                }

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Number = source.Number;
                destination.DateM = source.DateM;
                destination.DriverName = source.DriverName;
                destination.DriverMobile1 = source.DriverMobile1;
                destination.DriverMobile2 = source.DriverMobile2;
                destination.CarNumber = source.CarNumber;
                destination.Description = source.Description;
                destination.CashierGuid = source.CashierGuid;
                destination.Status = source.Status;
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
        /// Inference picks the type arguments from the source and destination list types, and this
        /// instance is handed over as the mapper.
        /// </summary>
        public Task<List<WebTozieList>> MapListAsync(string contextGuid, IEnumerable<TozieListBusiness> source, List<WebTozieList> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<TozieListBusiness>> MapListAsync(string contextGuid, IEnumerable<TozieListBusiness> source, List<TozieListBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }

        public Task<List<TozieListBusiness>> MapListAsync(string contextGuid, IEnumerable<WebTozieList> source, List<TozieListBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
        #endregion
    }
}
