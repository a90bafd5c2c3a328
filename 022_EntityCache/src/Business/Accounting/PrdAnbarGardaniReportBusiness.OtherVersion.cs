/*
 * A report row that holds a document's number, date, description, sums and quantities, plus a
 * server status. Its computed properties derive display text from the date and type, pick a status
 * image, and turn the status into a number for ordering. None of the computed properties store
 * anything, so each read re-derives its value from the current settable properties.
 */
using EntityCache.Utilities;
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
        /// Recomputed from DateM through the MiladiToShamsi extension on every read, so it always
        /// follows the latest DateM.
        /// </summary>
        public string DateSh => DateM.MiladiToShamsi();
        /// <summary>
        /// ToShortTimeString formats with the current culture, so the text differs between machines
        /// with different culture settings.
        /// </summary>
        public string Time => DateM.ToShortTimeString();
        public string Description { get; set; }
        public decimal KasrSum { get; set; }
        public decimal EzafeSum { get; set; }
        public decimal KasrQt { get; set; }
        public decimal EzafeQt { get; set; }
        /// <summary>
        /// Every new instance starts with this fixed text until it is overwritten.
        /// </summary>
        public string DeliveryShortMessageForAndroid { get; set; } = "جای خالی را با بیل پر کنید";


        public ServerStatusForClient ServerStatus { get; set; }
        public byte[] ServerStatusImage
        {
            get
            {
                // Delivered and Received share one image; checks run in order and stop at the
                // first match.
                if (ServerStatus == ServerStatusForClient.Delivered || ServerStatus == ServerStatusForClient.Received)
                    return ImageResourceManager.ServerStatusDelivered;
                if (ServerStatus == ServerStatusForClient.DeliveryFailed)
                    return ImageResourceManager.ServerStatusDeliveryFailed;
                if (ServerStatus == ServerStatusForClient.Sent)
                    return ImageResourceManager.ServerStatusSent;
                if (ServerStatus == ServerStatusForClient.SentError)
                    return ImageResourceManager.ServerStatusSentError;
                // Any status not tested above, including ReceivedWithError, gets the None image.
                return ImageResourceManager.ServerStatusNone;
            }
        }
        public string UserName { get; set; }
        public short StatusId { get; set; }
        public bool IsTemp { get; set; }
        /// <summary>
        /// Json.NET skips this property, so it exists only for ordering in memory and is never
        /// serialized.
        /// </summary>
        [JsonIgnore]
        public int StatusForOrdering
        {
            get
            {
                // internal status code
                // 1 = SentError
                // 2 = DeliveryFailed
                // 3 = Temporary
                // 4 = Normal
                // 5 = Sent
                // 7 = Delivered
                // 10 = ReceivedWithError

                switch (this.ServerStatus)
                {
                    case ServerStatusForClient.Sent:
                        return 5;
                    case ServerStatusForClient.Delivered:
                    case ServerStatusForClient.Received:
                        return 7;
                    case ServerStatusForClient.SentError:
                        return 1;
                    case ServerStatusForClient.DeliveryFailed:
                        return 2;
                    case ServerStatusForClient.ReceivedWithError:
                        return 10;
                    default:
                        // Every status not listed above reaches this branch. For example, a row
                        // with IsTemp true gives 3 and sorts just after DeliveryFailed, while
                        // IsTemp false gives 4.
                        return this.IsTemp ? 3 : 4;
                }
            }
        }
        public SanadType Type { get; set; }
        /// <summary>
        /// Recomputed from Type through the GetDisplay extension on every read.
        /// </summary>
        public string TypeString => Type.GetDisplay();
    }
}
