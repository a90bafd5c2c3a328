using System;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Global;

namespace SharedAccEntityFramworkPersistence.Entities.Global
{
    /// <summary>
    /// A target (customer, product...) a card is given to (Global_CardTargetRelation); the key is
    /// (CardGuid, TargetGuid) (Global_ModelContext).
    /// </summary>
    [Table("Global_CardTargetRelation")]
    public class CardTargetRelation
    {
        public Guid CardGuid { get; set; }
        public Guid TargetGuid { get; set; }

        public Card CardItem { get; set; }
    }
}
