/*
 * Mutable settings record for one scale, implementing IScaleInfo. It holds access flags,
 * connection type and address, shop and message text, timer interval, transmit and receive ports,
 * and weight-reading options. The metadata list is created empty in the constructor, so callers
 * can add to it without a null check. ToMicroScaleInfo reduces the record to the identity and
 * address fields. UiScaleInfo wraps an instance of it for display.
 */
using PacketParser.Entities;
using PacketParser.Scale;
using PacketParser.Scale.Entities.Interfaces;
using System.Collections.Generic;

namespace ScaleUi_CSharp.Entities
{
    public class ScaleInfo : IScaleInfo
    {
        public bool AccDate { get; set; }
        public bool AccDivision { get; set; }
        public bool AccID { get; set; }
        public bool AccIP { get; set; }
        public bool AccMemory { get; set; }
        public ConnectionType ConnetcionType { get; set; }
        public bool DeleteFlag { get; set; }
        public string Description { get; set; }
        public string EndMessage { get; set; }
        public short FactorNo { get; set; }
        public int Id { get; set; }
        public int IpPortSerialSpeed { get; set; }
        /// <summary>
        /// Becomes MicroScaleInfo.Ip in ToMicroScaleInfo, and IpPortSerialSpeed becomes Port.
        /// </summary>
        public string IpSerialPortName { get; set; }
        public bool IsChecked { get; set; }
        public bool MngLock { get; set; }
        public string Model { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Becomes ScaleNumber in MicroScaleInfo. UiScaleInfo compares it with the scale number
        /// carried by connection events.
        /// </summary>
        public short ScaleId { get; set; }
        public bool SellJamandeh { get; set; }
        public string Serial { get; set; }
        public string ShopName { get; set; }
        public int TimerInterval { get; set; }
        public string PcIp { get; set; }
        public int TxPort { get; set; }
        public int RxPort { get; set; }
        public EnReadWeightType ReadWeightType { get; set; }
        public string ReadWeightRequest { get; set; }
        public string ReadWeightRegex { get; set; }

        public event System.Action OnItemChanges;

        public List<ScaleInfoMetaData> ListMetaData { get; set; }

        public ScaleInfo()
        {
            ListMetaData = new List<ScaleInfoMetaData>();
        }

        /// <summary>
        /// Builds a new MicroScaleInfo from Id, address, port, scale number and connection type
        /// only. Access flags, messages, ports and weight-reading settings are not carried over.
        /// </summary>
        public MicroScaleInfo ToMicroScaleInfo()
        {
            return new MicroScaleInfo
            {
                Id = Id,
                Ip = IpSerialPortName,
                Port = IpPortSerialSpeed,
                ScaleNumber = ScaleId,
                Type = ConnetcionType
            };
        }
    }
}
