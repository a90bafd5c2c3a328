/*
 * Holds the criteria for a customer query: flags, search text and option, group, area and moein
 * Guid lists, and an optional result cap. Callers fill in only the properties they need.
 */
using System;
using System.Collections.Generic;
using EntityCache.Business.Accounting;
using PacketParser.Entities;

namespace EntityCache.Filters
{
    public class CustomerCompactFilter
    {
        /// <summary>
        /// Defaults to CancellationToken.None, which can never be cancelled.
        /// </summary>
        public System.Threading.CancellationToken Token { get; set; }


        public bool Debit { get; set; }

        public bool Credit { get; set; } = false;

        public bool Countless { get; set; }

        public bool? Status { get; set; }

        /// <summary>
        /// Left null by default; it is never initialised to an empty list.
        /// </summary>
        public List<TafsilSelectedBusiness> SelectedCustomers { get; set; }

        public bool ShowSumAghsat { get; set; }

        public bool ShowDebitCustomerWithoutInstallment { get; set; }
        public bool ShowCreditCustomersAfterInstallment { get; set; }

        /// <summary>
        /// The string properties start as empty strings, so they are never null unless a caller
        /// sets them to null.
        /// </summary>
        public string SearchString { get; set; } = "";


        public string UserName { get; set; } = "";
        public string Password { get; set; } = "";

        public Guid? GroupGuid { get; set; }

        public CustomerSearchOption SearchOption { get; set; }

        public int? TakeCount { get; set; }

        /// <summary>
        /// Both Guid lists start out null, like SelectedCustomers.
        /// </summary>
        public List<Guid> AreaGuidList { get; set; }
        public List<Guid> MoeinGuidList { get; set; }

    }
}
