/*
 * Declares a record tying a product Guid to a short memory number on a scale Guid, with that
 * memory's name and price, a date, two flags, and decimal quantity and price totals.
 */
namespace PacketParser.Entities.Interfaces.Scale
{


    public interface IScale_Memory : IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasDescription

    {

        System.Guid ScaleGuid { get; set; }
        int MyProperty { get; set; }
        System.Guid ProductGuid { get; set; }
        short MemoryNumber { get; set; }
        string MemoryName { get; set; }
        decimal MemoryPrice { get; set; }
        System.DateTime Date { get; set; }
        bool Taeed { get; set; }
        bool Vazni { get; set; }
        decimal TotalQT { get; set; }
        decimal TotalPrice { get; set; }


    }

}
