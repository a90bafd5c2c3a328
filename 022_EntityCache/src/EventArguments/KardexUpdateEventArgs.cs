/*
 * Event data holding an optional product Guid and depot Guid. Either may be null, and only the
 * constructor assigns them.
 */
using System;

namespace EntityCache.EventArguments
{
    public class KardexUpdateEventArgs
    {
        public KardexUpdateEventArgs(Guid? productGuid, Guid? depotGuid)
        {
            ProductGuid = productGuid;
            DepotGuid = depotGuid;
        }

        public Guid? ProductGuid
        {
            get; private set;
        }
        public Guid? DepotGuid
        {
            get; private set;
        }
    }
}
