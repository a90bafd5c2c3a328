/*
 * Keeps the local depot data in step when the server resets a sync, and acknowledges every reset.
 * The constructor subscribes the reset handler to the cache context's Sync object, and Dispose
 * removes it and drops the cache reference. The handler switches on the entity part named in the
 * event. Only Depot does any work: it keeps the depot records whose Guids arrived with the reset.
 * For every part, the handler then sends a reset-done message back through the cache, and any
 * exception is logged rather than rethrown.
 */
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Mapping.BusinessMappers;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.WebService.Repository
{
    public class SyncWebServiceRepository : IDisposable
    {
        /// <summary>
        /// Holds the cache that is set in the constructor and cleared in Dispose; the reset handler
        /// reads it to send its acknowledgement.
        /// </summary>
        ClsCache Cache { get; set; }

        /// <summary>
        /// A failure while subscribing is only logged, so the object is still built, possibly
        /// without the reset handler attached.
        /// </summary>
        public SyncWebServiceRepository(ClsCache cache)
        {
            try
            {
                Cache = cache;
                cache.Context.Sync.OnSyncReset += SyncInstance_OnSyncReset;
            }
            catch (System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public void Dispose()
        {
            try
            {
                // The null-conditional chain lets Dispose run after a failed constructor or a
                // second time, since Cache is already null after the first call.
                if (Cache?.Context?.Sync != null)
                {
                    Cache.Context.Sync.OnSyncReset -= SyncInstance_OnSyncReset;
                }
                // Dropping the reference lets the cache be collected independently of this
                // repository once the handler is detached.
                Cache = null;
            }
            catch (System.Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Returns a Task so the Sync object can await the whole reset, including the
        /// acknowledgement, before it treats the event as handled.
        /// </summary>
        private async Task SyncInstance_OnSyncReset(object sender, SyncResetEventArgs e)
        {
            // The monitor's using block encloses the try and catch, so it is disposed only after
            // the send or the error log has finished.
            using (PacketParser.Entities.JaegerMonitor monitor = new PacketParser.Entities.JaegerMonitor())
            {
                try
                {
                    // Every case label except Depot just breaks, and there is no default branch,
                    // so parts not listed here take the same path and also reach the
                    // acknowledgement below.
                    switch (e.EntityPart)
                    {
                        // Positions resets change nothing locally; the reset is only acknowledged.
                        case EntityPart.Positions:
                            break;
                        // Depot is the only part whose local records are adjusted before the
                        // reset-done message is sent.
                        case EntityPart.Depot:
                            {
                                // Passes the connection's context Guid and the Guid of each reset
                                // item; because the call is awaited, the acknowledgement goes out
                                // only after it completes, and if it throws, the catch skips the
                                // send entirely.
                                await DepotBusiness.KeepRangeAsync(e.Connection.ContextGuid, e.SyncResetItems.Select(x => x.Guid));
                            }
                            break;
                        // Message parts, both basic and full, as well as request and response
                        // messages, are acknowledged without touching local data.
                        case EntityPart.RequestMessagesBasic:
                            break;
                        // Devices, routes, companies and contracts resets likewise fall straight
                        // through to the acknowledgement.
                        case EntityPart.Devices:
                            break;
                        case EntityPart.Routs:
                            break;
                        case EntityPart.Companies:
                            break;
                        case EntityPart.Contracts:
                            break;
                        case EntityPart.StationsGroups:
                            break;
                        case EntityPart.Operators:
                            break;
                        case EntityPart.Drivers:
                            break;
                        case EntityPart.Vehicles:
                            break;
                        case EntityPart.Counties:
                            break;
                        case EntityPart.Zones:
                            break;
                        case EntityPart.Stations:
                            break;
                        // The vehicle movement depot info part is distinct from Depot and gets no
                        // depot cleanup here.
                        case EntityPart.VehicleMovementDepotInfo:
                            break;
                        case EntityPart.RequestMessages:
                            break;
                        case EntityPart.Answers:
                            break;
                        case EntityPart.Subscribers:
                            break;
                        case EntityPart.DistributionTechnology:
                            break;
                        case EntityPart.NetworkTypeCategory:
                            break;
                        case EntityPart.MobilInfo:
                            break;
                        case EntityPart.MessagesBasic:
                            break;
                        case EntityPart.MessagesExtra:
                            break;
                        case EntityPart.ChecksSettingsItems:
                            break;
                        case EntityPart.CardTypes:
                            break;
                        case EntityPart.FeeTypes:
                            break;
                        case EntityPart.Line_Time:
                            break;
                        case EntityPart.MapItems:
                            break;
                        case EntityPart.Fees:
                            break;
                        case EntityPart.CardFees:
                            break;
                        case EntityPart.Cards:
                            break;
                        case EntityPart.MessagePriority:
                            break;
                        case EntityPart.RetryRules:
                            break;
                        // None is listed explicitly, so a reset carrying no real part is still
                        // acknowledged with a reset-done message for None.
                        case EntityPart.None:
                            break;
                        // Visits resets do no work in this switch and are only acknowledged.
                        case EntityPart.Visits:
                            break;
                        case EntityPart.VisitTypes:
                            break;
                        case EntityPart.Messages:
                            break;
                        // Version and Hashes resets also only send the done message.
                        case EntityPart.Version:
                            break;
                        case EntityPart.Hashes:
                            break;
                        case EntityPart.Doors:
                            break;
                        case EntityPart.VehicleDevices:
                            break;
                        case EntityPart.VehicleMovementParts:
                            break;
                        case EntityPart.VehicleDoorCounter:
                            break;
                        case EntityPart.VehicleDoorCounterPart:
                            break;
                        case EntityPart.VehicleMovement:
                            break;
                        case EntityPart.Settings:
                            break;
                        case EntityPart.MobileSubscribers:
                            break;
                        case EntityPart.TransactionSessions:
                            break;
                        case EntityPart.TransactionSessionParts:
                            break;
                        case EntityPart.StationsGroupsPublic:
                            break;
                        case EntityPart.TicketMeta:
                            break;
                        // The AQC_ parts from here down are each acknowledged with no local
                        // change.
                        case EntityPart.AQC_ArticleType:
                            break;
                        case EntityPart.AQC_Location:
                            break;
                        case EntityPart.AQC_LocationProvider:
                            break;
                        case EntityPart.Tickets:
                            break;
                        case EntityPart.Target:
                            break;
                        case EntityPart.AQC_ArticleDelayType:
                            break;
                        case EntityPart.AQC_Article:
                            break;
                        case EntityPart.WorkingVehicles:
                            break;
                        case EntityPart.VehiclesStations:
                            break;
                        case EntityPart.AQC_DesignTimetable:
                            break;
                        case EntityPart.AQC_HourType:
                            break;
                        case EntityPart.AQC_HourTypePart:
                            break;
                        case EntityPart.AQC_ArticleBalance:
                            break;
                        case EntityPart.AQC_Trip:
                            break;
                        case EntityPart.AQC_TripHour:
                            break;
                        case EntityPart.AQC_HourTypePartStop:
                            break;
                        case EntityPart.AQC_ArticleBalanceRole:
                            break;
                        case EntityPart.ResponseMessagesBasic:
                            break;
                        case EntityPart.TicketsUsesParts:
                            break;
                        case EntityPart.TicketUse:
                            break;
                        case EntityPart.TicketsUses:
                            break;
                        case EntityPart.AQC_TripPart:
                            break;
                        case EntityPart.AQC_HourTypePartStopPath:
                            break;
                        case EntityPart.ArticlesTariffsSummery:
                            break;
                        case EntityPart.ArticlesTariffsUserAgentsGroups:
                            break;
                        case EntityPart.ArticlesTariffs:
                            break;
                        case EntityPart.Logs:
                            break;
                        case EntityPart.ResponseMessages:
                            break;
                        case EntityPart.StationsDevices:
                            break;
                        case EntityPart.LowCash:
                            break;
                        case EntityPart.Equipments:
                            break;
                        case EntityPart.TicketsMainUses:
                            break;
                        case EntityPart.TicketsFreeUses:
                            break;
                        case EntityPart.AQC_HourTypePartPathTime:
                            break;
                        case EntityPart.AQC_AnnouncesHeader:
                            break;
                        case EntityPart.SessionParts:
                            break;
                        case EntityPart.TicketsFreeUsesParts:
                            break;
                        case EntityPart.TicketsMainUsesParts:
                            break;
                        // Sessions is the last listed part; like the others apart from Depot, it
                        // does nothing before the send.
                        case EntityPart.Sessions:
                            break;
                    }
                    // The acknowledgement names the same entity part that was reset and is queued
                    // at high priority; it is awaited, so a send failure lands in the catch below.
                    await Cache.SendData(Sync.GenerateSyncResetDone(e.EntityPart), Priority.High);
                }
                catch (System.Exception ex)
                {
                    // When e is null, the switch has already thrown; the null-conditional with the
                    // default value keeps this log call from throwing a second time inside the
                    // catch.
                    Serilog.Log.Error(ex, $"e.EntityPart:{e?.EntityPart ?? default(EntityPart)}");
                }
            }
        }
    }
}
