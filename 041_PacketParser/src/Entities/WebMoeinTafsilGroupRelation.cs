/*
 * Plain data holder linking a moein GUID to a tafsil group GUID at a given
 * EnMoeinTafsilRelationLevel, with no behavior of its own.
 */
using System;
using Entities.Interfaces.Accounting;
using PacketParser.Entities.Interfaces.Accounting;

namespace PacketParser.Entities
{
    public class WebMoeinTafsilGroupRelation :
        IMoeinTafsilGroupRelations
    {
        public EnMoeinTafsilRelationLevel Level { get; set; }
        public System.Guid MoeinGuid
        {
            get; set;
        }

        public System.Guid TafsilGroupGuid
        {
            get; set;
        }
    }
}
