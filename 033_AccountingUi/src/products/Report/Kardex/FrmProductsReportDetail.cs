using System;
using AccountingDal.Access.Interfaces;

namespace AccountingUi.Products.Report.Kardex
{
    /// <summary>
    /// The kardex of one product in one depot, as the data check of parent products (frmMoghayerat60) opens it:
    /// the product kardex window with that product shown and only that depot's rows.
    /// </summary>
    public class FrmProductsReportDetail : FRMProductsReport
    {
        public FrmProductsReportDetail(string contextGuid, IMenuAccess access, Guid productGuid, Guid depotGuid)
            : base(contextGuid, KardexType.Both, access)
        {
            ProductGuid = productGuid;
            DepotGuid = depotGuid;
        }
    }
}
