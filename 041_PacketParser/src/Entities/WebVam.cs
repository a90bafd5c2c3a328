/*
 * A data holder whose members are plain auto-properties, except DateSh, which is recomputed from
 * DateM on every read. A new object starts with Status true and every other member at its type's
 * default.
 */
using PacketParser.Entities.Interfaces.Accounting;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// A loan (vam) paid to a detail account, with its instalment plan, guarantors and profit.
    /// </summary>
    public class WebVam : Serializable<WebVam>, IVam
    {
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public DateTime Date1 { get; set; }
        public DateTime Date2 { get; set; }
        public int Id2 { get; set; }
        public float Zarib { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// DateSh is computed from this value, so changing DateM is the only way to change the
        /// Shamsi date.
        /// </summary>
        public DateTime DateM { get; set; }
        /// <summary>
        /// DateM in the Shamsi calendar; setting it changes nothing.
        /// </summary>
        public string DateSh { get => Calendar.MiladiToShamsi(DateM); set { } }
        public Guid? PardakhtGuid { get; set; }
        public Guid VamMoeinGuid { get; set; }
        public Guid VamTafsilGuid { get; set; }
        public Guid SepordeTafsilGuid { get; set; }
        public Guid SepordeMoeinGuid { get; set; }
        public bool Status { get; set; } = true;
        /// <summary>
        /// Nullable, like PardakhtGuid and the four ZamenGuid members; the non-nullable Guid
        /// members read Guid.Empty when unset, not null.
        /// </summary>
        public Guid? AghsatGuid { get; set; }
        public decimal Sum { get; set; }
        public Guid? ZamenGuid1 { get; set; }
        public Guid? ZamenGuid2 { get; set; }
        public Guid? ZamenGuid3 { get; set; }
        public Guid? ZamenGuid4 { get; set; }
        public short Average { get; set; }
        public decimal AverageSum { get; set; }
        public ENMoadel AverageType { get; set; }
        public decimal ProfitPercent { get; set; }
    }
}
