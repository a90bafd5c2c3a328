/*
 * Data contract for one product-in-depot row. It holds the product's code, name and VahedName, its
 * group, the depot, quantity and price values, the ISAnbargardani flag and an optional Guid.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace EntityCache.Models.Accounting.AnbarGardani
{
    [DataContract]
    public class PrdAnbarKardexModel
    {
        /// <summary>
        /// The defaults spell out System.Guid.Empty in full because, inside this class, the simple
        /// name Guid also refers to the nullable Guid property declared last.
        /// </summary>
        [DataMember]
        public Guid PRDGuid { get; set; } = System.Guid.Empty;
        [DataMember]
        public string PRDCode { get; set; }
        [DataMember]
        public string PRDName { get; set; }
        [DataMember]
        public string VahedName { get; set; }
        [DataMember]
        public Guid GuidGroup { get; set; } = System.Guid.Empty;
        [DataMember]
        public string GroupName { get; set; }
        [DataMember]
        public Guid DPTGuid { get; set; } = System.Guid.Empty;
        [DataMember]
        public string DPTName { get; set; }
        /// <summary>
        /// Amount, Kasr and Ezafe are float while UnitPrice and RealAmount are decimal, so any
        /// arithmetic that mixes them needs an explicit cast.
        /// </summary>
        [DataMember]
        public float Amount { get; set; } = 0;
        [DataMember]
        public decimal UnitPrice { get; set; } = 0;
        [DataMember]
        public decimal RealAmount { get; set; } = 0;
        [DataMember]
        public float Kasr { get; set; } = 0;
        [DataMember]
        public float Ezafe { get; set; } = 0;
        [DataMember]
        public bool ISAnbargardani { get; set; }
        /// <summary>
        /// Nullable and null by default, unlike the other Guids here, which start as Guid.Empty.
        /// </summary>
        [DataMember]
        public Guid? Guid { get; set; } = null;
    }
}
