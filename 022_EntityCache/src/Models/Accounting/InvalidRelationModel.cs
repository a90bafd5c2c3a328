/*
 * Data holder that groups a DocumentDet type, a count and the matching list of sanad detail views,
 * with no logic.
 */
using System.Collections.Generic;
using PacketParser.Entities;
using EntityCache.Business.Accounting.Sanad;
namespace EntityCache.Models.Accounting
{
    public class InvalidRelationModel
    {
        public DocumentDet AsType { get; set; }
        public int Count { get; set; }
        public List<ViewSanadDetailCoverBusiness> SanadList { get; set; }
    }
}
