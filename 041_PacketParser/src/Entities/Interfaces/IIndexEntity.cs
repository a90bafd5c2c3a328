using System;

namespace PacketParser.Entities.Interfaces
{
    /// <summary>
    /// Join between a full-text word and the entity that contains it.
    /// </summary>
    public interface IIndexEntity
    {
        /// <summary>
        /// Full-Text Word Index Refrence
        /// </summary>
        int WordId { get; set; }
        /// <summary>
        /// Refrenced Entity Guid
        /// </summary>
        Guid EntityGuid { get; set; }
    }

}
