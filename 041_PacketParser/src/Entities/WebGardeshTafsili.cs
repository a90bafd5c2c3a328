using Newtonsoft.Json;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace PacketParser.Entities
{
    /// <summary>
    /// One row of the movement of an account (a document line as a report shows it): the amounts on
    /// each side, the running balance (Rem), and for goods rows the product, quantities and prices.
    /// AsType is the document type as a number (Document).
    /// </summary>
    [Serializable]
    public class WebGardeshTafsili : Serializable<WebGardeshTafsili>, IGardeshTafsil, IReceiver
    {
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; }
        public int ASID { get; set; }
        public Guid? AsGuid { get; set; }
        public short AsType { get; set; }
        public DocumentDet AsTypeEnum { get; set; }
        public Document EnAsType { get; set; }
        public decimal Debit { get; set; }
        public decimal Credit { get; set; }
        /// <summary>
        /// Running balance (credit minus debit) up to and including this row.
        /// </summary>
        public decimal Rem { get; set; }
        public DateTime Date { get; set; }
        public string DateSh { get; set; }
        public DateTime DateMoaser { get; set; }
        public Guid? DecimalGuid { get; set; }
        public decimal DecimalPrice { get; set; }
        public double DecimalQt { get; set; }
        public Guid? DepotGuid { get; set; }
        public short DepotId { get; set; }
        public string Description { get; set; }
        public string SanadDesc { get; set; }
        public string RowDesc { get; set; }
        private string _descForDisplay;
        [JsonIgnore]
        public string DescForDisplay { get => _descForDisplay ?? (string.IsNullOrWhiteSpace(RowDesc) ? Description : RowDesc); set => _descForDisplay = value; }
        public Guid DetailGuid { get; set; }
        public int Id2 { get; set; }
        public Guid KolGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public Guid? TafsilGuid { get; set; }
        public Guid? PrdGuid { get; set; }
        public double QT { get; set; }
        public double QT2 { get; set; }
        public decimal Price { get; set; }
        public decimal Discount { get; set; }
        /// <summary>
        /// The visitor's (bazaryab) share of the row.
        /// </summary>
        public decimal Bazaryab { get; set; }
        public int RowIndex { get; set; }
        public int SanadNO { get; set; }
        public int SanadSt { get; set; }
        public string Serial { get; set; }
        public Guid UGuid { get; set; }
        public Guid? VGuid { get; set; }
        [DefaultValue(true)]
        public bool Status { get; set; } = true;

        #region Events

        public event Func<object, ConnectionEventArgs<WebGardeshTafsili>, Task> OnReadResponse;

        #endregion Events

        #region Generate

        /// <summary>
        /// Packets that carry the items to the other side; isSync marks them as part of a sync. A failure is logged and gives null.
        /// </summary>
        public static List<Packet> GenerateReadResponse(IEnumerable<WebGardeshTafsili> items, int partition = 0, bool isSync = false)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                return items.GeneratePackets(PacketType.GardeshTafsili, (short)GardeshTafsiliActions.ReadResponse, isSync: isSync, partitionId: partition);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        #endregion Generate

        public string GetPacketActionName(short action)
        {
            try
            {
                return Utilities.GetDisplay((GardeshTafsiliActions)action);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }

        public string GetPacketActionEnumName(short action)
        {
            try
            {
                // An undefined number gives the number itself as text.
                return ((GardeshTafsiliActions)action).ToString();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }

        /// <summary>
        /// Raises the event that matches the packet action; actions without an event are ignored.
        /// A disposed receiver refuses packets.
        /// </summary>
        public async Task DataReceived(Packet pack, string connectionUniqueId, ConnectionData connection)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                switch ((GardeshTafsiliActions)pack.PacketActions)
                {
                    case GardeshTafsiliActions.ReadResponse:
                        await Utilities.RaiseEvent(OnReadResponse, this, new ConnectionEventArgs<WebGardeshTafsili>(pack, connectionUniqueId, connection), connection.cancellationToken);
                        break;
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Drops every event handler, so a disposed receiver keeps no subscriber alive.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                OnReadResponse = null;
            }

            base.Dispose(disposing);
        }
    }
}
