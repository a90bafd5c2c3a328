/*
 * Filter values for product-level document listings. It holds a document type and pairs of values
 * numbered 1 and 2 for date, discount, sum, price, visitor price, number, tax and avarez. Optional
 * cashier, customer, product, group, tafsil, visitor, depot and area filters narrow the rows
 * further. The text fields default to empty strings and KardexAffective defaults to true, so a
 * fresh filter is not wide open on that flag.
 */
using System;
using System.Collections.Generic;

namespace PacketParser.Filters

{
    public class TajmieeProductFilter
    {
        #region Properties
        
        public Entities.Document Type { get; set; }

        public DateTime? Date1 { get; set; }

        public DateTime? Date2 { get; set; }

        public decimal Discount1 { get; set; }

        public decimal Discount2 { get; set; }

        public decimal Sum1 { get; set; }

        public decimal Sum2 { get; set; }

        public decimal Price1 { get; set; }

        public decimal Price2 { get; set; }

        public decimal VisitorPrice1 { get; set; }

        public decimal VisitorPrice2 { get; set; }

        public Guid? CashierGuid { get; set; }

        public int Number1 { get; set; }

        public int Number2 { get; set; }

        /// <summary>
        /// SelectedNumbers is a separate list alongside the Number1 and Number2 pair.
        /// </summary>
        public List<int> SelectedNumbers { get; set; }

        public Guid? CustomerSelectedListGuid { get; set; }

        public Guid? ProductSelectedListGuid { get; set; }

        public Guid? CustomerGroupGuid { get; set; }

        public Guid? ProductGroupGuid { get; set; }

        public decimal Tax1 { get; set; }

        public decimal Tax2 { get; set; }

        public decimal Avarez1 { get; set; }

        public decimal Avarez2 { get; set; }

        public Guid? TafsilGuid { get; set; }

        public Guid? VisitorGuid { get; set; }

        public int ShahrId { get; set; }

        public int NahiyeId { get; set; }

        public string RowDescription { get; set; } = "";

        public string Description { get; set; } = "";

        public string MasirAsli { get; set; } = "";

        public string MasirFaree { get; set; } = "";

        /// <summary>
        /// Nullable, so null is a third state apart from true and false; a new filter starts at
        /// true.
        /// </summary>
        public bool? KardexAffective { get; set; } = true;

        public Guid? DepotGuid { get; set; }

        /// <summary>
        /// Product groups and document types to keep; null or empty keeps them all.
        /// </summary>
        public List<Guid> ProductGroupGuidList { get; set; }

        /// <summary>
        /// Holds several document types, alongside the single Type property above.
        /// </summary>
        public List<Entities.Document> DocumentList { get; set; }

        #endregion
    }
}
