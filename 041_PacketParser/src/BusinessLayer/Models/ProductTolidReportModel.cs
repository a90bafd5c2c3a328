/*
 * Report row for one product entry tied to a TolidFormulaGuid, with quantity, title and
 * EnProductTolidType. DateSh is DateM passed through Calendar.MiladiToCalture, and TypeForDisplay
 * is the translated type. Both are recomputed on each read.
 */
using System;
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models
{
    public class ProductTolidReportModel
    {
        public decimal Quantity { get; set; }
        public Guid ProductGuid { get; set; }
        public Guid TolidFormulaGuid { get; set; }
        public DateTime DateM { get; set; }
        public string DateSh { get { return PacketParser.Calendar.MiladiToCalture(DateM); } }
        public string Title { get; set; }
        public EnProductTolidType Type { get; set; }
        public string TypeForDisplay { get { return PacketParser.Utilities.GetTranslate(PacketParser.Utilities.GetDisplay(Type)); } }


    }
}
