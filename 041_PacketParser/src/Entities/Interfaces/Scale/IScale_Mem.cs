/*
 * Declares a record that joins a scale Guid and a product Guid to a memory number and date,
 * holding on-scale price, code and name beside separate barcode, name and price fields.
 */
namespace PacketParser.Entities.Interfaces.Scale
{


    public interface IScale_Mem : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {


        System.Guid ScaleGuid { get; set; }
        System.Guid ProductGuid { get; set; }
        int MemoryNumber { get; set; }
        System.DateTime Date { get; set; }
        bool ISSaved { get; set; }
        decimal PriceOnScale { get; set; }
        string CodeOnScale { get; set; }
        string NameScale { get; set; }
        string BarCode { get; set; }
        string Name { get; set; }
        decimal Price { get; set; }
        bool Vazni { get; set; }


    }

}
