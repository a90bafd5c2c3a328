/*
 * Declares a memory history row that holds scale name, product code, barcode, product name and
 * unit price as plain values, with only the scale referenced by Guid.
 */
namespace PacketParser.Entities.Interfaces.Scale
{


    public interface IScale_MemoryHistory : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {


        System.Guid ScaleGuid { get; set; }
        string ScaleName { get; set; }
        string ProductCode { get; set; }
        string BarCode { get; set; }
        string ProductName { get; set; }
        int MemoryNumber { get; set; }        
        System.DateTime Date { get; set; }
        bool Vazni { get; set; }
        decimal UnitPrice { get; set; }

    }

}
