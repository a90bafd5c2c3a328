/*
 * Declares a write-memory message that carries code, barcode, name, unit price and expiry date for
 * a memory number on a scale Guid, along with TryCount, MaxTryCount and NextTry counters and four
 * free string parameters.
 */
namespace PacketParser.Entities.Interfaces.Scale
{


    public interface IScale_Message_WriteMemory : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {

        string Code { get; set; }
        string Barcode { get; set; }
        string Name { get; set; }
        decimal UnitPrice { get; set; }
        System.DateTime DateM { get; set; }
        System.DateTime Expiredate { get; set; }
        short ST { get; set; }
        bool Vazni { get; set; }
        short NextTry { get; set; }
        System.Guid ScaleGuid { get; set; }
        short TryCount { get; set; }
        short MaxTryCount { get; set; }
        string Parametr1 { get; set; }
        string Parametr2 { get; set; }
        string Parametr3 { get; set; }
        string Parametr4 { get; set; }
        int MemoryNumber { get; set; }

    }

}
