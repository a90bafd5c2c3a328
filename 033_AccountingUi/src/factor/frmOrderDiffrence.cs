using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business;
using FormCustom;
using FormCustom.Cache;
using PacketParser.BusinessLayer.Models.Order;

namespace AccountingUi.factor
{
    /// <summary>
    /// The lines whose quantity went down when an order was turned into an invoice: per product
    /// the order's quantity, the invoice's and the shortfall. The original order is kept.
    /// </summary>
    public class frmOrderDiffrence : CacheBaseForm
    {
        private readonly DataGridView DGrid;

        public frmOrderDiffrence(string contextGuid, OrderBusiness order, List<OrderDetailBusiness> newList,
            List<OrderDetailDiffrenceModel> diffrences) : base(contextGuid)
        {
            DGrid = ListFormParts.NewGrid(false);
            DGrid.AddBoundColumn(nameof(OrderDetailDiffrenceModel.ProductCode), "کد کالا");
            DGrid.AddBoundColumn(nameof(OrderDetailDiffrenceModel.ProductName), "نام کالا");
            DGrid.AddBoundColumn(nameof(OrderDetailDiffrenceModel.ProductVahedName), "واحد");
            DGrid.AddBoundColumn(nameof(OrderDetailDiffrenceModel.OldQuantity), "مقدار سفارش");
            DGrid.AddBoundColumn(nameof(OrderDetailDiffrenceModel.NewQuantity), "مقدار فاکتور");
            DGrid.AddBoundColumn(nameof(OrderDetailDiffrenceModel.Diffrence), "کسری");
            Controls.Add(DGrid);
            ListFormParts.SetLook(this, "مغایرت سفارش و فاکتور", 720, 420);
            DGrid.DataSource = (diffrences ?? new List<OrderDetailDiffrenceModel>()).ToSortableBindingList();
        }
    }
}
