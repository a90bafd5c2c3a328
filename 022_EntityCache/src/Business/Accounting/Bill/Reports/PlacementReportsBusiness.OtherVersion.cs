/*
 * Flat report row for one placement, returned by PlacementBusiness.GetAllAsync, holding the group
 * name, MasterGuid as a string and an already summed price.
 */
using System;

namespace EntityCache.Business.Accounting.Bill.Reports
{
   public class PlacementReportsBusiness
    {
        public Guid Guid { get; set; }

        public string PlacementGroupName { get; set; }
        public int Number { get; set; }

        public int ItemCount { get; set; }

        public bool IsChecked { get; set; }

        public bool Status { get; set; }

        public string MasterGuid { get; set; }

        public decimal SumPrice { get; set; }

        public decimal ExtraPrice { get; set; }
    }
}
