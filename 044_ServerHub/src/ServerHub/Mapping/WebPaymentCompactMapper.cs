/*
 * Turns a WebPardakht into a WebPaymentCompact for the department given to the constructor.
 * MapAsync copies the plain fields, then fills the customer and cashier names with two lookups run
 * at the same time, each writing its own property of the destination. A line counter records
 * progress, so a logged exception shows where copying stopped. Errors are logged, not thrown, and
 * the partly filled destination is still returned.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using PacketParser.Entities.Utility;
using PacketParser.Mapping;
using Serilog;
using ServerHub.Dal.Initializer;

namespace ServerHub.Mapping
{
    public class WebPaymentCompactMapper : IItemAsyncMapper<WebPardakht, WebPaymentCompact>
    {
        private short _depId;
        public WebPaymentCompactMapper(short depId)
        {
            _depId = depId;
        }
        public async Task<WebPaymentCompact> MapAsync(string contextGuid, WebPardakht source, WebPaymentCompact destination = null, string tranName = "")
        {

            int line = 0;
            using (JaegerMonitor monit = new JaegerMonitor("MapAsync"))
            {
                try
                {
                    if (source == null)
                    {
                        line = 1;
                        destination = null;
                        return destination;
                    }

                    line = 5;
                    if (destination == null) destination = new WebPaymentCompact();
                    destination.Guid = source.Guid;
                    destination.DateSabt = source.DateSabt;
                    destination.Date = source.Date;
                    line = 10;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.Description = source.Description;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.Sum = source.Sum;
                    destination.id = source.Id;
                    line = 15;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.Source = source.Source;
                    destination.DeliveryStatus = source.DeliveryStatus;
                    destination.Id2 = source.Id2;
                    line = 20;
                    
                    // The cashier name is looked up from the source's UserGuid. An exception from
                    // FillUserName, which has no catch, ends up in the catch below with Line:20.
                    await Task.WhenAll(FillTafsilName(source.TafsilGuid, destination),FillUserName(source.UserGuid, destination));
                    line = 25;
                    
                    
                }
                catch (Exception ex)
                {
                    Log.Error(ex, $"Line:{line}");

                }

                return destination;
            }
        }

        private async Task FillTafsilName(Guid tafsilGuid, WebPaymentCompact destination)
        {
            try
            {
                // Unlike the order mapper, this reads Name from Tafsil. An empty result falls back
                // to the HesabTree entry and then to a fixed text, so the field is left unset only
                // when a lookup throws.
                var tafsil = await Dal.Initializer.Dal.Tafsil.GetAsync(tafsilGuid,_depId, false);
                destination.CustomerFullName = tafsil?.Name;
                if (string.IsNullOrEmpty(destination.CustomerFullName))
                    destination.CustomerFullName =
                        Dal.Initializer.Dal.HesabTree.LoadData(_depId, tafsilGuid)?.Name ?? "نامعلوم";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }
        private async Task FillUserName(Guid userAccGuid, WebPaymentCompact destination)
        {
           
            var user = await Dal.Initializer.Dal.UserAcc.LoadDataAsync(_depId,userAccGuid);
            // A missing user gets the same fixed text as an unknown customer instead of null.
            destination.CashierFullName = user?.Name ?? "نامعلوم";


        }

        /// <summary>
        /// A null source gives a completed task holding null; otherwise the list is handed to the
        /// extension together with this mapper.
        /// </summary>
        public Task<List<WebPaymentCompact>> MapListAsync(string contextGuid, IEnumerable<WebPardakht> source, List<WebPaymentCompact> destination = null,
            string tranName = "") => source == null ? Task.FromResult<List<WebPaymentCompact>>(null) : source.MapListAsync(contextGuid,this,destination,tranName);
        

        
    }
}
