/*
 * Mavad row of a formula whose price is read from the last kardex row rather than stored.
 */
using EntityCache.Business.Accounting.Tolid.Base;
using PacketParser.Entities.Interfaces.Accounting.Tolid.Base;
using System;

namespace EntityCache.Business.Accounting.Tolid;
public class TolidFormulaMavadBusiness : BaseMavadBusiness, IBaseMavadBusiness
{
    /// <summary>
    /// Returns zero when the product or depot Guid is empty or no kardex row is loaded; otherwise
    /// returns that row's RemUnitPrice.
    /// </summary>
    public override decimal Price
    {
        get
        {
            if (GetProductGuid() == Guid.Empty || GetDepotGuid() == Guid.Empty)
                return 0;
            return _lastKardexRow?.RemUnitPrice ?? 0;
        }
    }
    public TolidFormulaMavadBusiness(string contextGuid) : base(contextGuid) { }
}
