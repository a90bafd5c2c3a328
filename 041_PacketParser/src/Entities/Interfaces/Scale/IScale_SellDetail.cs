/*
 * Declares a sell line keyed by port number, scale Guid, factor number and short memory number,
 * with quantity, unit price, row sum, dates, an IsRead flag, IP and computer name.
 */
namespace PacketParser.Entities.Interfaces.Scale
{


    public interface IScale_SellDetail : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {


        int PortNumber { get; set; }
        System.Guid ScaleGuid { get; set; }
        int FactorNumber { get; set; }
        short MemoryNumber { get; set; }
        decimal Quantity { get; set; }
        decimal UnitPrice { get; set; }
        bool Type_Weight { get; set; }
        System.DateTime DateM { get; set; }
        string DateSH_H { get; set; }
        System.DateTime DateUpdate { get; set; }
        string ComputerName { get; set; }
        bool IsRead { get; set; }
        short Ghorfe { get; set; }
        decimal RowSum { get; set; }
        int RInt1 { get; set; }
        int RInt2 { get; set; }
        string RText1 { get; set; }
        /// <summary>
        /// RText2 is an int, not a string, so it holds numbers only.
        /// </summary>
        int RText2 { get; set; }
        decimal RDbl1 { get; set; }
        decimal RDbl2 { get; set; }
        string IP { get; set; }
        System.Guid SC_Guid { get; set; }
    }

}
