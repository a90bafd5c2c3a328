/*
 * Data contract pairing a ProductGuid and a DepotGuid with the decimal values RemQT and
 * RemUnitPrice; both Guids start as Guid.Empty and both numbers as 0 until they are filled.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace EntityCache.Models.Accounting.AnbarGardani
{
    [DataContract]
    public class PrdAmountInDepotModel
    {
        [DataMember]
        public Guid ProductGuid { get; set; } = Guid.Empty;
        [DataMember]
        public Guid DepotGuid { get; set; } = Guid.Empty;
        [DataMember]
        public decimal RemQT { get; set; } = 0;
        [DataMember]
        public decimal RemUnitPrice { get; set; } = 0;
    }
}
