/*
 * Data contract tying a SanadDetailGuid to an attached item named by AsGuid, with AsType holding
 * its Document value; both Guids default to Guid.Empty.
 */
using PacketParser;
using PacketParser.Entities;
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace EntityCache.Models.Accounting
{
    [DataContract]
    public class SanadAttchmentModel
    {
        [DataMember]
        public Document AsType { get; set; }
        [DataMember]
        public Guid AsGuid { get; set; } = Guid.Empty;
        [DataMember]
        public Guid SanadDetailGuid { get; set; } = Guid.Empty;
    }
}
