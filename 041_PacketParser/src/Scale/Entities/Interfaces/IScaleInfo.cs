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
    }
}
