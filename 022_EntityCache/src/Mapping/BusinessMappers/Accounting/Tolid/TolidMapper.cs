/*
 * Copies one TolidBusiness into another bound to a given context: first the scalar fields, then
 * the Depot material and export detail lines, then the hazine entries. Each detail line goes
 * through an OrderDetMapper built from tax units that are loaded once per call, and is appended to
 * the destination one item at a time. Hazine entries are mapped as a batch by TolidHazineMapper.
 * Any exception is logged and rethrown, and MapListAsync hands a whole sequence to the
 * MapListAsync extension together with this mapper.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Mapping.BusinessMappers.Accounting.Tolid
{
    public class TolidMapper : IItemAsyncMapper<TolidBusiness, TolidBusiness>
    {
        public async Task<TolidBusiness> MapAsync(string contextGuid, TolidBusiness source,
            TolidBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source yields null even when a destination was passed in, and that
                // destination is left unchanged.
                if (source == null)
                    return destination = null;

                // A destination that is passed in is reused, so any detail or hazine items it
                // already holds stay there and the mapped items are added after them.
                destination ??= new TolidBusiness(contextGuid);

                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                // Id2 is read asynchronously from the source inside the transaction named by
                // tranName.
                destination.SetId2(await source.GetId2Async(token, tranName));

                destination.DateM = source.DateM;
                destination.SanadNo = source.SanadNo;
                destination.SanadSt = source.SanadSt;
                destination.CashierGuid = source.CashierGuid;
                destination.Description = source.Description;
                destination.MavadMoeinGuid = source.MavadMoeinGuid;
                destination.MavadTafsilGuid = source.MavadTafsilGuid;
                destination.MahsolMoeinGuid = source.MahsolMoeinGuid;
                destination.MahsolTafsilGuid = source.MahsolTafsilGuid;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                // ContextGuid is set to the argument even on a reused destination, so the
                // destination ends up tied to the caller's context, not the source's.
                destination.ContextGuid = contextGuid;
                
                var orderMavadBusiness = await source.GetMavadListAsync(EnSystem.Depot, tranName, token);
                var orderExportBusiness = await source.GetExportListAsync(EnSystem.Depot, tranName, token);
                var hazineList = source.HazineList;

                // Tax units are fetched once here and shared by every detail mapper below.
                var taxUnits = await LocalSettingBusiness.GetTaxUnitsAsync(contextGuid);

                if (orderMavadBusiness?.ListKala != null && orderMavadBusiness.ListKala.Any())
                {
                    foreach (var item in orderMavadBusiness.ListKala)
                    {
                        var fromsource = OrderDetMapper.GetInstance(taxUnits);

                        // The destination's material list is read again on each pass, so the
                        // factory sees the lines added in earlier iterations.
                        var toDestination = await OrderDetailBusiness.OrderDetailFactoryAsync(
                            contextGuid,
                            await destination.GetMavadListAsync(EnSystem.Depot, tranName, token));

                        var after = await fromsource.MapAsync(contextGuid, item, toDestination, tranName);

                        // Each mapped line is wrapped in a one-element list because the material
                        // add takes a list. This call passes no cancellation token.
                        await destination.AddMavadListAsync(EnSystem.Depot, new List<OrderDetailBusiness> { after },
                            tranName: tranName);
                    }
                }

                if (orderExportBusiness?.ListKala != null && orderExportBusiness.ListKala.Any())
                {
                    foreach (var item in orderExportBusiness.ListKala)
                    {
                        var fromsource = OrderDetMapper.GetInstance(taxUnits);

                        // As with materials, the export list is re-read on each pass so the
                        // factory sees lines already added.
                        var toDestination = await OrderDetailBusiness.OrderDetailFactoryAsync(
                            contextGuid,
                            await destination.GetExportListAsync(EnSystem.Depot, tranName, token));

                        var after = await fromsource.MapAsync(contextGuid, item, toDestination, tranName);

                        await destination.AddExportAsync(EnSystem.Depot, after, token, tranName);
                    }
                }

                if (hazineList != null && hazineList.Any())
                {
                    // The hazine list is cast to IEnumerable<TolidHazineBusiness> and mapped into
                    // a fresh empty list, not into the destination's existing entries.
                    var toHazines = await TolidHazineMapper.Instance.MapListAsync(contextGuid,
                        (IEnumerable<TolidHazineBusiness>)hazineList, new(),
                        tranName, token);

                    await destination.AddHazineListAsync(toHazines, EnSystem.Depot);
                }
            }
            catch (System.Exception e)
            {
                // Logs with an empty message, then rethrows with the original stack trace.
                Log.Error(e, "");
                throw;
            }

            return destination;
        }

        public Task<List<TolidBusiness>> MapListAsync(string contextGuid, IEnumerable<TolidBusiness> source,
            List<TolidBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            return source.MapListAsync(contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// A single shared instance that only this class can replace.
        /// </summary>
        public static TolidMapper Instance { get; private set; } = new();
    }
}
