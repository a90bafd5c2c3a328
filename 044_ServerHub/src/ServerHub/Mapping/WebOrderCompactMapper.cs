/*
 * Turns a WebOrder into the smaller WebOrderCompact, then looks up two display names for the
 * department given to the constructor. MapAsync copies the fields first, then runs FillTafsilName
 * and FillUserName at the same time, each writing a different property of the same destination. A
 * line counter marks how far the copy got, so a logged exception shows the stage that failed.
 * Errors are logged rather than thrown, and the destination is returned as far as it was filled.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.Entities.Utility;
using PacketParser.Mapping;
using Serilog;
using ServerHub.Dal.Initializer;

namespace ServerHub.Mapping
{
    public class WebOrderCompactMapper: IItemAsyncMapper<WebOrder, WebOrderCompact>
    {
        /// <summary>
        /// Department id passed to every name lookup; it is fixed for the mapper's lifetime.
        /// </summary>
        private short _depId;
        public WebOrderCompactMapper(short depId)
        {
            _depId = depId;
        }
        public async Task<WebOrderCompact> MapAsync(string contextGuid, WebOrder source, WebOrderCompact destination = null, string tranName = "")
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
                    if (destination == null) destination = new WebOrderCompact();
                    destination.FactorType = source.FactorType;
                    destination.Guid = source.Guid;
                    destination.DateInsert = source.DateSabt;
                    destination.DateM = source.Date;
                    line = 10;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.Description = source.Description;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.SumKala = source.SumKala;
                    destination.Discount = source.Discount;
                    line = 15;
                    destination.SumService = source.AghlamSum;
                    destination.ShortDeliveryMessage = source.DeliveryShortMessage;
                    destination.Source = source.Source;
                    destination.DeliveryStatus = source.DeliveryStatus;
                    destination.TotalSum = source?.TotalSum ?? 0;
                    // Overwrites the FactorType set above with the same value, falling back to
                    // Document.Order when the source has none.
                    destination.FactorType = source?.FactorType ?? Document.Order;
                    line = 20;
                    
                    // FillUserName has no catch of its own, so a failed user lookup surfaces here
                    // and is logged with Line:20; FillTafsilName handles its own errors.
                    await Task.WhenAll(FillTafsilName(source.TafsilGuid, destination),FillUserName(source.UserAccGuid, destination));
                    line = 25;
                    
                    
                }
                catch (Exception ex)
                {
                    Log.Error(ex, $"Line:{line}");

                }

                return destination;
            }
        }

        private async Task FillTafsilName(Guid tafsilGuid, WebOrderCompact destination)
        {
            try
            {
                var tafsil = await Dal.Initializer.Dal.Cus.GetAsync(_depId,tafsilGuid);
                // Tries the Cus lookup first. An empty or missing FullName falls back to the
                // HesabTree entry's Name, and then to an empty string if both are missing.
                destination.TafsilName = tafsil?.FullName ?? "";
                if (string.IsNullOrEmpty(destination.TafsilName))
                    destination.TafsilName =
                        Dal.Initializer.Dal.HesabTree.LoadData(_depId, tafsilGuid)?.Name ?? "";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }
        private async Task FillUserName(Guid userAccGuid, WebOrderCompact destination)
        {
           
            var user = await Dal.Initializer.Dal.UserAcc.LoadDataAsync(_depId,userAccGuid);
            destination.UserAccName = user?.Name;


        }

        /// <summary>
        /// A null source gives a completed task holding null instead of calling the extension.
        /// </summary>
        public Task<List<WebOrderCompact>> MapListAsync(string contextGuid, IEnumerable<WebOrder> source, List<WebOrderCompact> destination = null,
            string tranName = "") => source == null ? Task.FromResult<List<WebOrderCompact>>(null) : source.MapListAsync(contextGuid,this,destination,tranName);
        

        
    }
}
