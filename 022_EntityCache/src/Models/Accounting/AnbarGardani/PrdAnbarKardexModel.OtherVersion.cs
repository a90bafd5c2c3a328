/*
 * Flattens one product-in-depot row for display: product, unit, group and depot identities with
 * their names, the Amount and RealAmount quantities, unit price, and the Kasr and Ezafe figures.
 */
using System;

namespace EntityCache.Models.Accounting.AnbarGardani
{
    public class PrdAnbarKardexModel
    {

        public Guid PRDGuid { get; set; }
        public string PRDCode { get; set; }
        public string PRDName { get; set; }
        public string VahedName { get; set; }
        public Guid GuidGroup { get; set; }
        public string GroupName { get; set; }
        public Guid DPTGuid { get; set; }
        public string DPTName { get; set; }
        public float Amount { get; set; }
        public Decimal UnitPrice { get; set; }
        public decimal RealAmount { get; set; }
        public float Kasr { get; set; }
        public float Ezafe { get; set; }

        public bool ISAnbargardani { get; set; }
        /// <summary>
        /// Nullable, so a row may carry no Guid of its own, unlike the non-nullable product, group
        /// and depot Guids above.
        /// </summary>
        public Guid? Guid { get; set; }
    }
}
