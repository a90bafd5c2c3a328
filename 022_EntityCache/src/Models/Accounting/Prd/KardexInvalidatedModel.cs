/*
 * Data contract naming one product and depot pair together with a ContextGuid string; the Guids
 * default to Guid.Empty and ContextGuid to null.
 */
using System;
using System.Runtime.Serialization;

namespace EntityCache.Models.Accounting.Prd
{
    [DataContract]
    public class KardexInvalidatedModel
    {
        [DataMember]
        public Guid ProductGuid { get; set; } = Guid.Empty;
        [DataMember]
        public Guid DepotGuid { get; set; } = Guid.Empty;
        [DataMember]
        public string ContextGuid { get; set; }
    }
}
