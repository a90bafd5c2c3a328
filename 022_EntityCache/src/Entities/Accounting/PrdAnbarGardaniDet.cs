/*
 * SQLite-net detail row keyed by its own Guid and tied to a parent through MasterGuid. It holds a
 * product, a depot, Kasr and Ezafe quantities as decimal, a unit price and sums.
 */
using PacketParser.Entities.Interfaces.Accounting;
using System;

namespace EntityCache.Entities.Accounting
{
    public class PrdAnbarGardaniDet : IPrdAnbarGardaniDet, PacketParser.Entities.Interfaces.IHasMasterGuid
    {
        #region Base Region

        public Guid MasterGuid { get; set; }
        public Guid PrdGuid { get; set; }
        public Guid DptGuid { get; set; }
        public decimal QtKasr { get; set; }
        public decimal QtEzafe { get; set; }
        /// <summary>
        /// Explicit interface members convert between double and decimal: setting 2.5 stores 2.5m.
        /// A NaN, an infinity or a value beyond the decimal range throws OverflowException, and
        /// reading back as double can round.
        /// </summary>
        double IPrdAnbarGardaniDet.QtKasr { get => (double)QtKasr; set => QtKasr = (decimal)value; }
        double IPrdAnbarGardaniDet.QtEzafe { get => (double)QtEzafe; set => QtEzafe = (decimal)value; }
        public decimal UnitPrice { get; set; }

        [SQLite.PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public decimal KasrSum { get; set; }
        public decimal EzafeSum { get; set; }
        /// <summary>
        /// Status is not stored; its initializer makes every loaded row read true.
        /// </summary>
        [SQLite.Ignore]
        public bool Status { get; set; } = true;

        #endregion
    }
}
