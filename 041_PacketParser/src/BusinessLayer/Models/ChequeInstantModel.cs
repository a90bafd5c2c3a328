/*
 * Snapshot of a cheque: a base with the cheque Guid, an optional operation Guid and a date. Two
 * subclasses each add a nullable status taken from a different enum.
 */
using System;

namespace PacketParser.BusinessLayer.Models
{
    public class ChequeInstantModel
    {
        public Guid ChequeGuid { get; set; }
        public Guid? OperationGuid { get; set; }
        public DateTime AvalDoreDate { get; set; }
    }

    public class ChequeMInstantModel : ChequeInstantModel
    {
        public Entities.ENUMCheck? Status { get; set; }
    }

    public class ChequeShInstantModel : ChequeInstantModel
    {
        public Entities.ENCheckSHStatus? Status { get; set; }
    }
}
