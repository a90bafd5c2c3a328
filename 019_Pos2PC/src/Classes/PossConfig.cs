/*
 * Carries one POS device's configuration: the bank's identifier and name, the connection type,
 * endpoint values, and the amount plus the TextOnCustomerFish and TextOnStoreFish texts.
 */
using System;
using PacketParser.Entities;

namespace Pos2PC.Classes
{
    public class PossConfig
    {
        public Guid  BankTafsilGuid { get; set; }
        public string BankName { get; set; }

        public EnumConnectionType ConnectionType { get; set; }

        public string SerialPortNameIp { get; set; }

        public long BaudRateTcpPortNo { get; set; }


        public decimal Price { get; set; }
        public string  TextOnCustomerFish { get; set; }
        public string  TextOnStoreFish { get; set; }
    }
}
