/*
 * Plain settings holder for a report run: the report object, a show flag, date, number and price
 * ranges, free-text Numbers and Description, and Guid and name pairs for product, customer, group,
 * area, depot and cashier.
 */
using System;

namespace AccountingDal.Confings.ReportGenerator
{
    /// <summary>
    /// Every Guid property starts as Guid.Empty and every string as empty, so none of them is null
    /// on a new instance. Report has no initializer and stays null until set, while the dates start
    /// at DateTime.MinValue and the numeric ranges at zero.
    /// </summary>
    public class ReportGeneratorConfig
    {
        public EntityCache.Business.Accounting.ReportGeneratorBusiness Report { get; set; }
        public bool IsShowReport { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public string Numbers { get; set; } = "";
        public string Description { get; set; } = "";

        public int NumberFrom { get; set; }
        public int NumberTo { get; set; }

        public decimal PriceFrom { get; set; }
        public decimal PriceTo { get; set; }

        public Guid ProductGuid { get; set; } = Guid.Empty;
        public string ProductName { get; set; }  = "";
        public Guid ProductGroupGuid { get; set; } = Guid.Empty;
        public string ProductGroupName { get; set; } = "";
        public Guid ProductSelectedGuid { get; set; } = Guid.Empty;
        public string ProductSelectedName { get; set; } = "";
        public Guid CustomerGuid { get; set; } = Guid.Empty;
        public string CustomerName { get; set; } = "";
        public Guid CustomerSelectedGuid { get; set; } = Guid.Empty;
        public string CustomerSelectedName { get; set; } = "";
        public Guid CustomerGroupGuid { get; set; } = Guid.Empty;
        public string CustomerGroupName { get; set; } = "";
        public Guid AreaGuid { get; set; } = Guid.Empty;
        public string AreaName { get; set; } = "";
        public Guid DepotGuid { get; set; } = Guid.Empty;
        public string DepotName { get; set; } = "";
        public Guid CashierGuid { get; set; } = Guid.Empty;
        public string CashierName { get; set; } = "";
    }
}
