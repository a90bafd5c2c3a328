/*
 * Turns a WebReception into a WebReceptionCompact for the department given to the constructor. It
 * follows the same steps as the payment mapper but has no fixed fallback text for names. MapAsync
 * copies the plain fields, then runs the customer and cashier name lookups together, each writing
 * its own property. A line counter records progress for the error log. Exceptions are logged and
 * swallowed, and the destination is returned as far as it was filled.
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
    public class WebReceptionCompactMapper :  IItemAsyncMapper<WebReception, WebReceptionCompact>
    {
        /// <summary>
        /// Department id used by both name lookups.
        /// </summary>
        private short _depId;
        public WebReceptionCompactMapper(short depId)
        {
            _depId = depId;
        }
        public async Task<WebReceptionCompact> MapAsync(string contextGuid, WebReception source, WebReceptionCompact destination = null, string tranName = "")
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
                    // A supplied destination is filled in place; fields not copied here keep their
                    // old values.
                    if (destination == null) destination = new WebReceptionCompact();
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
                    
                    // Both lookups write to destination concurrently. An exception from
                    // FillUserName, which catches nothing, is logged below with Line:20.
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

        private async Task FillTafsilName(Guid tafsilGuid, WebReceptionCompact destination)
        {
            try
            {
                var tafsil = await Dal.Initializer.Dal.Tafsil.GetAsync(tafsilGuid,_depId, false);
                // Reads Name from Tafsil. When that is null or empty, the HesabTree entry's Name
                // is used, which can itself be null, so CustomerFullName may end up null.
                destination.CustomerFullName = tafsil?.Name;
                if (string.IsNullOrEmpty(destination.CustomerFullName))
                    destination.CustomerFullName =
                        Dal.Initializer.Dal.HesabTree.LoadData(_depId, tafsilGuid)?.Name;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }
        private async Task FillUserName(Guid userAccGuid, WebReceptionCompact destination)
        {
           
            var user = await Dal.Initializer.Dal.UserAcc.LoadDataAsync(_depId,userAccGuid);
            // Null when no user is found for userAccGuid in this department.
            destination.CashierFullName = user?.Name;


        }

        /// <summary>
        /// A null source gives a completed task holding null rather than an empty list.
        /// </summary>
        public Task<List<WebReceptionCompact>> MapListAsync(string contextGuid, IEnumerable<WebReception> source, List<WebReceptionCompact> destination = null,
            string tranName = "") => source == null ? Task.FromResult<List<WebReceptionCompact>>(null) : source.MapListAsync(contextGuid,this,destination,tranName);
        

        
    }
}
