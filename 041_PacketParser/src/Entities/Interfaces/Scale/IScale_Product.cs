/*
 * Declares a product with a name, code, barcode and decimal price, linked through GroupGuid and
 * VahedGuid and flagged by IsWeight.
 */
namespace PacketParser.Entities.Interfaces.Scale
{


    public interface IScale_Product : IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasDescription
    {


        string Name { get; set; }        
        string Code { get; set; }
        System.Guid GroupGuid { get; set; }
        System.Guid VahedGuid { get; set; }        
        bool IsWeight { get; set; }
        decimal Price { get; set; }
        string Barcode { get; set; }
    }

}
