/*
 * Holds one order line as a SQLite row with product, quantity, prices, discount, tax and cost
 * amounts, tied to a master row through MasterGuid. The class has no logic of its own, only
 * settable properties. Every property becomes a column except Status, the only member marked
 * [Ignore].
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using SQLite;
using System;

namespace EntityCache.Entities.Details
{
    public class OrderDetail : IOrderDetail, IHasMasterGuid
    {
        #region IOrderDetail Members
        /// <summary>
        /// Each line has its own Guid key, separate from MasterGuid, so many lines can share one
        /// master.
        /// </summary>
        [PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public Boolean ChangeInQuantity { get; set; }
        public Guid ProductGuid { get; set; }
        public String ProductName { get; set; }
        public decimal Quantity { get; set; }
        public Decimal Price { get; set; }
        /// <summary>
        /// Price2, VGuid, V2Qt and DecimalGuid are nullable, so they can hold no value; the
        /// non-nullable amounts beside them default to zero instead.
        /// </summary>
        public decimal? Price2 { get; set; }
        public Guid DepotGuid { get; set; }
        public String Description { get; set; }
        public Decimal Discount { get; set; }
        public Guid? VGuid { get; set; }
        public decimal? V2Qt { get; set; }
        public String Serial { get; set; }
        public Decimal VisitorPrice1 { get; set; }
        public Decimal VisitorPrice2 { get; set; }
        public Decimal VisitorPrice3 { get; set; }
        public Decimal VisitorPrice4 { get; set; }
        public Decimal TotalVisitorPrice { get; set; }
        public Decimal TotalHazinePrice { get; set; }
        public Decimal Tax { get; set; }
        public Decimal Avarez { get; set; }
        public Decimal RowSum { get; set; }
        public Decimal V2Price { get; set; }
        public Decimal Hazine1Price { get; set; }
        public Decimal Hazine2Price { get; set; }
        public Decimal Hazine3Price { get; set; }
        public Decimal Hazine4Price { get; set; }
        public Decimal Hazine5Price { get; set; }
        public Guid? DecimalGuid { get; set; }
        public decimal DecimalQt { get; set; }
        public Decimal DecimalPrice { get; set; }
        public String DecimalName { get; set; }
        public Decimal DecimalSum { get; set; }
        public EnPriceType PriceType { get; set; }
        /// <summary>
        /// Indexed so that loading all lines of one master by MasterGuid does not need a full table
        /// scan.
        /// </summary>
        [Indexed]
        public Guid MasterGuid { get; set; }
        /// <summary>
        /// The enum is stored as a column like the other fields, so the line's change state is kept
        /// across a reload.
        /// </summary>
        public EntityChangeSt OrderDetState { get; set; }
        #endregion
        /// <summary>
        /// به هیچ وجه در سمت سرور آدرس داده نمی شود
        /// </summary>
        [Ignore]
        public bool Status { get; set; }
    }
}
