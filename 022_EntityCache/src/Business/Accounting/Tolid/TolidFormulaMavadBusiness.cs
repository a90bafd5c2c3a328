/*
 * Mavad row of a formula; the only change from BaseMavadBusiness is a read-only price taken from
 * the last kardex row.
 */
using System;
using EntityCache.Business.Accounting.Tolid.Base;

namespace EntityCache.Business.Accounting.Tolid
{
    public class TolidFormulaMavadBusiness : BaseMavadBusiness
    {
        #region Properties

        /// <summary>
        /// Returns 0 if either the product Guid or the depot Guid is Guid.Empty; otherwise returns
        /// RemUnitPrice of _lastKardexRow, falling back to 0 when that row is null.
        /// </summary>
        public override decimal Price
        {
            get
            {
                if(GetProductGuid() == Guid.Empty || GetDepotGuid() == Guid.Empty) return decimal.Zero;
                return _lastKardexRow?.RemUnitPrice ?? decimal.Zero;
            }
        }
        
        #endregion

        #region Constructors

        public TolidFormulaMavadBusiness(string contextGuid) : base(contextGuid)
        {
        }

        #endregion
    }
}
