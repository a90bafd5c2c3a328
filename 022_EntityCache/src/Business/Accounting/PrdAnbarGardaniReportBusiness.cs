/*
 * Holds one report row for a document: its numbers, date, description, totals, user and server
 * sync status. It also exposes read-only values derived for display. The date is shown as a Shamsi
 * string and a short time. The sync status is turned into an icon and into a numeric rank, and the
 * SanadType is turned into its display text.
 */
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Entities;
using System;

namespace EntityCache.Business.Accounting
{
    public class PrdAnbarGardaniReportBusiness
    {
        public Guid Guid { get; set; }
        public int Number { get; set; }

        public int SanadNo { get; set; }

        public DateTime DateM { get; set; }

        /// <summary>
        /// Computed from DateM through Calendar.MiladiToShamsi on every read, so it follows any
        /// change to DateM.
        /// </summary>
        public string DateSh => Calendar.MiladiToShamsi(DateM);

        /// <summary>
        /// ToShortTimeString uses the current culture's short time pattern, so the text depends on
        /// the machine's culture settings.
        /// </summary>
        public string Time => DateM.ToShortTimeString();

        public string Description { get; set; }

        public decimal KasrSum { get; set; }

        public decimal EzafeSum { get; set; }


        public decimal KasrQt { get; set; }

        public decimal EzafeQt { get; set; }

        public ServerStatusForClient ServerStatus { get; set; }

        public string DeliveryShortMessageForAndroid { get; set; } = "جای خالی را با بیل پر کنید";

        public byte[] ServerStatusImage
        {
            get
            {
                // Sent and Received share the delivered icon; PermanentError and any unlisted
                // value fall through to the none icon.
                if (ServerStatus == ServerStatusForClient.Sent || this.ServerStatus == ServerStatusForClient.Received)
                {
                    return Utilities.ImageResourceManager.ServerStatusDelivered;
                }
                else if (ServerStatus == ServerStatusForClient.NotReceived)
                {
                    return Utilities.ImageResourceManager.ServerStatusDeliveryFailed;
                }
                else if (ServerStatus == ServerStatusForClient.NotSent)
                {
                    return Utilities.ImageResourceManager.ServerStatusSent;
                }
                else if (ServerStatus == ServerStatusForClient.ErrorInSend)
                {
                    return Utilities.ImageResourceManager.ServerStatusSentError;
                }
                else
                {
                    return Utilities.ImageResourceManager.ServerStatusNone;
                }
            }
        }
        public string UserName { get; set; }

        public short StatusId { get; set; }

        public bool IsTemp { get; set; }

        /// <summary>
        /// Kept out of JSON because it is derived entirely from ServerStatus and IsTemp.
        /// </summary>
        [JsonIgnore]
        public int StatusForOrdering
        {
            get
            {
                // Ranks are ErrorInSend 1, NotReceived 2, NotSent 5, Sent or Received 7 and
                // PermanentError 10, so an ascending sort lists send errors first and permanent
                // errors last.
                switch (this.ServerStatus)
                {
                    case ServerStatusForClient.NotSent:
                        return 5;
                    case ServerStatusForClient.Sent:
                    case ServerStatusForClient.Received:
                        return 7;
                    case ServerStatusForClient.ErrorInSend:
                        return 1;
                    case ServerStatusForClient.NotReceived:
                        return 2;
                    case ServerStatusForClient.PermanentError:
                        return 10;
                    default:
                        // Only statuses outside the listed cases reach here, so a temporary row
                        // with an unrecognised status ranks 3, just ahead of a non-temporary one
                        // at 4.
                        if (this.IsTemp)
                        {
                            return 3;
                        }

                        return 4;
                }
            }
        }

        public PacketParser.Entities.SanadType Type { get; set; }

        /// <summary>
        /// The text comes from GetDisplay on the enum value and is read fresh on each access.
        /// </summary>
        public string TypeString => Type.GetDisplay();
    }

}
