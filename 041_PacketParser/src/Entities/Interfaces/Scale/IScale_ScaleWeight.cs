/*
 * Declares one weight reading for a scale Guid at a date, with unit price, weight and total price
 * each stored both as a decimal and as text.
 */
namespace PacketParser.Entities.Interfaces.Scale
{


    public interface IScale_ScaleWeight : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {


        System.Guid ScaleGuid { get; set; }
        System.DateTime Date { get; set; }

        decimal UnitPrice { get; set; }

        string UnitPriceText { get; set; }

        decimal Weight { get; set; }

        string WeightText { get; set; }

        decimal Totalprice { get; set; }

        string TotalPriceText { get; set; }

    }

}
