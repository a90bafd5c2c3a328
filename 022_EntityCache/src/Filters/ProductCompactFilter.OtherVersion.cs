/*
 * Holds the criteria for a product query: search text, an order, group and kind lists, several
 * optional flags, a sort and a maximum count. Defaults favour parent items with an active status.
 */
using System;
using System.Collections.Generic;
using EntityCache.Business;
using PacketParser.Entities;

namespace EntityCache.Filters
{
    public class ProductCompactFilter
    {
        public string SearchText { get; set; } = "";
        public OrderBusiness Order { get; set; }
        public List<Guid> GroupGuids { get; set; }
        public SearchLocation? SearchLocation { get; set; }
        /// <summary>
        /// Backing field for ProductSearchOption. The property's getter and setter pass the value
        /// straight through, with no checks.
        /// </summary>
        private  ProductSearchOption? productSearchOption;

        public ProductSearchOption? ProductSearchOption
        {
            get { return productSearchOption; }
            set { productSearchOption = value;
            }
        }

        public ProductSort? Sort { get; set; }

        /// <summary>
        /// True by default, unlike the other flags.
        /// </summary>
        public bool LoadJustParents { get; set; } = true;

        public bool? HasAmount { get; set; }
        public bool? UnderOrderPoint { get; set; }
        public bool? IsTax { get; set; }
        /// <summary>
        /// Starts as true, while the other nullable flags start as null.
        /// </summary>
        public bool? Status { get; set; } = true;

        public Guid? MasterGuid { get; set; }
        public int? MaxCount { get; set; }
        public List<EnProductKind> KindList { get; set; }
        public DateTime? CreationDate { get; set; }

        public bool? HasMultiVahed { get; set; }
        public bool? HasDiscount { get; set; }
    }
}
