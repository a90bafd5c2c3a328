using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace EntityCache.Filters
{
    /// <summary>
    /// Receipt search criteria.
    /// </summary>
    public class ReceptionFilter
    {
        public DependencyType? Type { get; set; }

        /// <summary>
        /// Non-nullable bounds, so both default to 0.
        /// </summary>
        public decimal SumFrom { get; set; }

        public decimal SumTo { get; set; }

        public int Id2From { get; set; }

        public int Id2To { get; set; }

        /// <summary>
        /// Specific document numbers; null by default.
        /// </summary>
        public List<int> Id2 { get; set; }

        public DateTime? DateFrom { get; set; }

        public DateTime? DateTo { get; set; }

        public Guid? CashierGuid { get; set; }

        public Guid? TafsilGuid { get; set; }

        public Guid? CustomerGroupGuid { get; set; }

        public bool? Isdelivered { get; set; }

        public bool? IsSent { get; set; }

        public bool? IsTemp { get; set; }
        /// <summary>
        /// Text criteria default to empty, not null.
        /// </summary>
        public string Description { get; set; } = "";

        public string Source { get; set; } = "";

        /// <summary>
        /// فقط برای وب سرویس
        /// این فیلد فقط برای وب سرویس و فروشگاه در وب سرویس است که مشتریان بتوانند پیگیری سفارش کنند
        /// این فیلد در سمت کلاینت اغماض می شود
        /// </summary>
        public string CustomerFullName { get; set; }

        /// <summary>
        /// Empty by default.
        /// </summary>
        public string HostReferenceId { get; set; } = "";
    }
}
