using PacketParser.Entities;

namespace PacketParser.Scale.Entities.Interfaces
{
    /// <summary>
    /// One scale the accounting program talks to (033 ScaleUi_CSharp ScaleInfo and UiScaleInfo): its number, name,
    /// scale id and how it is connected.
    /// </summary>
    public interface IScaleInfo
    {
        int Id { get; set; }
        string Name { get; set; }
        short ScaleId { get; set; }
        ConnectionType ConnetcionType { get; set; }
        // The scale's settings row as the scale data layer (ScaleDal_CSharp's ClsScaleInfo) and ScaleService read it.
        int IpPortSerialSpeed { get; set; }
        int TimerInterval { get; set; }
        string IpSerialPortName { get; set; }
        string Description { get; set; }
        bool SellJamandeh { get; set; }
        string EndMessage { get; set; }
        string ShopName { get; set; }
        bool AccMemory { get; set; }
        bool AccDate { get; set; }
        bool AccDivision { get; set; }
        bool AccID { get; set; }
        bool AccIP { get; set; }
        bool MngLock { get; set; }
        short FactorNo { get; set; }
        string Model { get; set; }
        string Serial { get; set; }
        EnReadWeightType ReadWeightType { get; set; }
        string ReadWeightRequest { get; set; }
        string ReadWeightRegex { get; set; }
#if NETCOREAPP
        // The scale programs (net10.0) multiply each weight read by it; the accounting program's scale entities (net48) have none.
        decimal WeightZarib { get; set; }
#endif
        MicroScaleInfo ToMicroScaleInfo();
    }
}
