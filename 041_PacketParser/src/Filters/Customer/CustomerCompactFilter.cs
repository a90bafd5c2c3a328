using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace PacketParser.Filters.Customer
{
    /// <summary>
    /// A compact customer search as sent to the server's hub (GetAllByFilterAsync): the plain
    /// members of the desktop's filter. Null or empty members leave that criterion unset.
    /// </summary>
    public class CustomerCompactFilter
    {
        public bool Debit { get; set; }
        public bool Credit { get; set; }
        public bool Countless { get; set; }
        public bool? Status { get; set; }
        public bool ShowSumAghsat { get; set; }
        public bool ShowDebitCustomerWithoutInstallment { get; set; }
        public bool ShowCreditCustomersAfterInstallment { get; set; }
        public string SearchString { get; set; } = "";
        public string UserName { get; set; } = "";
        public string Password { get; set; } = "";
        public Guid? GroupGuid { get; set; }
        public CustomerSearchOption SearchOption { get; set; }
        /// <summary>Where in the field the search text must stand (the persons list's search place).</summary>
        public SearchLocation SearchLocation { get; set; }
        public int? TakeCount { get; set; }
        public List<Guid> AreaGuidList { get; set; }
        public List<Guid> MoeinGuidList { get; set; }
    }
}
