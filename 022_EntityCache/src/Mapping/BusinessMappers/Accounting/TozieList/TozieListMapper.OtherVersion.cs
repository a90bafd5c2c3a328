/*
 * Maps list headers between the business form and the web form, and between two business objects.
 * Only the business-to-business map also carries the detail rows: it sends them through
 * TozieListDetailMapper and then adds them to the destination asynchronously. The other two item
 * maps copy header properties only and return completed tasks. The list overloads forward to
 * MapperUtilities with this mapper.
 */
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.TozieList
{
    public class TozieListMapper :
        IItemAsyncMapper<Business.Accounting.TozieList.TozieListBusiness, WebTozieList>,
        IItemAsyncMapper<Business.Accounting.TozieList.TozieListBusiness, Business.Accounting.TozieList.TozieListBusiness>,
        IItemAsyncMapper<WebTozieList, Business.Accounting.TozieList.TozieListBusiness>
    {
        public static TozieListMapper Instance { get; private set; } = new TozieListMapper();

        #region WebTozieList <=>  TozieListBusiness
        /// <summary>
        /// Business to web copies the header properties only. Detail rows are not carried onto the
        /// web object by this method.
        /// </summary>
        public Task<WebTozieList> MapAsync(string contextGuid, Business.Accounting.TozieList.TozieListBusiness source, WebTozieList destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new WebTozieList();


                // These header properties match across all three overloads. A new one must be
                // added to each of them to survive every crossing.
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
        /// <summary>
        /// This overload is async because it awaits the detail mapping and the add step. Any
        /// exception, including the rethrow from the catch, reaches the caller through the returned
        /// task and not from the call itself.
        /// </summary>
        public async Task<Business.Accounting.TozieList.TozieListBusiness> MapAsync(string contextGuid, Business.Accounting.TozieList.TozieListBusiness source, Business.Accounting.TozieList.TozieListBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source returns null right away, before any detail work and without
                // touching the caller's destination.
                if (source == null)
                {
                    destination = null;
                    return destination;
                }
                if (destination == null)
                    destination = new Business.Accounting.TozieList.TozieListBusiness(contextGuid);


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

                // The context is set before the details are mapped. The detail mapper is still
                // given contextGuid directly, so both header and details share that context.
                destination.ContextGuid = contextGuid;

                // A null DetailList makes the conditional access yield null, and comparing null
                // with true gives false. An empty list fails Any(). Only a list with at least one
                // row is mapped.
                if (source.DetailList?.Any() == true)
                {
                    // A new empty list is passed as the destination, so the mapped details are
                    // always fresh objects and never rows already held by the destination.
                    var details = await TozieListDetailMapper.Instance.MapListAsync(contextGuid, source.DetailList, new List<Business.Accounting.TozieList.TozieListDetailBusiness>(), tranName, token);
                    // The mapped rows are appended to whatever the destination already holds. If a
                    // reused destination already had details, those rows stay alongside the new
                    // ones.
                    await destination.AddRangeToListSanadAsync(details);
                }
            }
            catch (Exception ex)
            {
                // A failure in the detail mapping or in the add step is logged here and rethrown,
                // and by then the header properties have already been written to the destination.
                Log.Error(ex, "");
                throw;
            }

            return destination;
        }
        /// <summary>
        /// Web to business copies the header only. The detail list of a web source is not read
        /// here.
        /// </summary>
        public Task<Business.Accounting.TozieList.TozieListBusiness> MapAsync(string contextGuid, WebTozieList source, Business.Accounting.TozieList.TozieListBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }
                if (destination == null)
                    destination = new Business.Accounting.TozieList.TozieListBusiness(contextGuid);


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

        /// <summary>
        /// The three list overloads differ only in their type arguments, and each passes this
        /// instance as the mapper.
        /// </summary>
        public Task<List<WebTozieList>> MapListAsync(string contextGuid, IEnumerable<Business.Accounting.TozieList.TozieListBusiness> source, List<WebTozieList> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<Business.Accounting.TozieList.TozieListBusiness, WebTozieList>
                 (source, contextGuid, this, destination, tranName);
        }
        public Task<List<Business.Accounting.TozieList.TozieListBusiness>> MapListAsync(string contextGuid, IEnumerable<Business.Accounting.TozieList.TozieListBusiness> source, List<Business.Accounting.TozieList.TozieListBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<Business.Accounting.TozieList.TozieListBusiness, Business.Accounting.TozieList.TozieListBusiness>
                 (source, contextGuid, this, destination, tranName);
        }
        public Task<List<Business.Accounting.TozieList.TozieListBusiness>> MapListAsync(string contextGuid, IEnumerable<WebTozieList> source, List<Business.Accounting.TozieList.TozieListBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return MapperUtilities.MapListAsync<WebTozieList, Business.Accounting.TozieList.TozieListBusiness>
                 (source, contextGuid, this, destination, tranName);
        }
        #endregion
    }
}
