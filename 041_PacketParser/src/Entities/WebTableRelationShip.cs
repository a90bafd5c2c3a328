/*
 * Links a price and sum to a document identified by SanadGuid and its Document type, as plain
 * properties with no logic or defaults.
 */
using PacketParser.Entities.Interfaces;
using System;

namespace PacketParser.Entities
{
  public class WebTableRelationShip : ITableRelationShip
    {
        #region Implementation of IHasJustGuid

        /// <inheritdoc />
        public Guid Guid { get; set; }

        #endregion

        #region Implementation of ITableRelationShip

        /// <inheritdoc />
        public decimal Price { get; set; }

        /// <inheritdoc />
        public decimal Sum { get; set; }

        /// <inheritdoc />
        public Guid SanadGuid { get; set; }

        /// <inheritdoc />
        public Document SanadType { get; set; }

        #endregion
    }
}
