// ReSharper disable once CheckNamespace

namespace PacketParser.Entities
{
    /// <summary>
    /// Normal = 0 is the default. The other codes are fixed six-digit values and must match
    /// exactly.
    /// </summary>
    public enum EnBelrotorProcessingCode : int
    {
        Normal = 0,
        Bill = 170000, // Gas, Water, Electricity, Phone, Mobile and other utility bills
        FixedDuty = 220000, // Parking
        Inquired = 240000,
        Government = 270000, // Traffic fines, taxes, Univesity tuition, organizational fees, etc.
        MultiSaleIdGovernment = 280000,
    }
}
