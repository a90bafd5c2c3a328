/*
 * Declares a row for a short memory number with its name, price, Vazni flag and decimal quantity
 * and price totals, linked to a product Guid.
 */
namespace PacketParser.Entities.Interfaces.Scale
{


    public interface IScale_PRD : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {


        short MemoryNumber { get; set; }
        string MemoryName { get; set; }
        decimal MemoryPrice { get; set; }
        bool Vazni { get; set; }
        decimal TotalQT { get; set; }
        decimal TotalPrice { get; set; }
        System.Guid ProductGuid { get; set; }


    }

}
