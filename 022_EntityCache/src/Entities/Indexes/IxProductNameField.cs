/*
 * Rows pair a WordId with an EntityGuid. "pk" is unique across both columns together, so one word
 * may point at many Guids, but at each only once.
 */
using PacketParser.Entities.Interfaces;
using SQLite;
using System;

namespace EntityCache.Entities.Indexes
{
    public class IxProductNameField : IIndexEntity
    {

        #region Properties

        [Indexed(Name = "pk", Order = 1, Unique = true)]
        public int WordId { get; set; }



        [Indexed(Name = "pk", Order = 2, Unique = true)]
        public Guid EntityGuid { get; set; }

        #endregion Properties
    }
}
