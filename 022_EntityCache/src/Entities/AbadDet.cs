/*
 * A SQLite row holding three decimal coordinates (X, Y, Z), a Count, a Shape value and its
 * ShapeInfo. It is keyed by its own Guid and also carries a MasterGuid.
 */
using Entities.Interfaces;
using PacketParser.Entities;
using System;
using PacketParser.Entities.Interfaces;
using SQLite;

namespace EntityCache.Entities
{
    public class AbadDet : IAbadDet, IHasGuid, IHasMasterGuid
    {
        public decimal X { get; set; }
        public decimal Y { get; set; }
        public decimal Z { get; set; }
        public decimal Count { get; set; }
        public Shape ShapeType { get; set; }

        public ShapeInfo ShapeInformation { get; set; }


        #region Implementation of IHasGuid

        [PrimaryKey]
        public Guid Guid { get; set; }

        #endregion

        #region Implementation of IHasModified

        public DateTime Modified { get; set; }

        #endregion

        #region Implementation of IHasStatus

        /// <summary>
        /// Defaults to true, so a newly constructed row counts as active until a caller or the
        /// loaded data sets it to false.
        /// </summary>
        public bool Status { get; set; } = true;

        #endregion

        #region Implementation of IHasMasterGuid

        //Guid ای که در جدول مستر 
        public Guid MasterGuid { get; set; }

        #endregion
    }
}
