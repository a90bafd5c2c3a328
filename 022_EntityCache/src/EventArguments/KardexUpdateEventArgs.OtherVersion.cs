/*
 * Event data that holds an optional product Guid and depot Guid, which are set only through the
 * constructor.
 */
using System;

namespace EntityCache.EventArguments
{
    public class KardexUpdateEventArgs 
    {
        /// <summary>
        /// Either argument may be null. The private setters stop handlers from changing the values
        /// after construction.
        /// </summary>
        public KardexUpdateEventArgs(Guid? productGuid, Guid? depotGuid)
        {
            ProductGuid = productGuid;
            DepotGuid = depotGuid;
        }
        public Guid? ProductGuid { get; private set; }
        public Guid? DepotGuid { get; private set; }


    }
}
