/*
 * Binds the coupon list the caller passes into a grid in a right-to-left dialog. Each coupon is
 * projected into an anonymous row whose property names match the grid columns' DataPropertyName.
 * In that row the type becomes display text and the dates become Shamsi strings. Nothing is loaded
 * or saved here, and Escape closes the dialog.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EntityCache.Business;
using EntityCache.Business.Accounting.DiscountCoupon;
using FormCustom.Cache;

namespace AccountingUi.DiscountCoupon
{
    /// <summary>
    /// کوپن های تخفیفی که فاکتور مشمولشان است (clsOrder.ManageCouponAsync): عنوان، نوع، بازه اعتبار و
    /// یک بار مصرف بودن هر کوپن، فقط خواندنی.
    /// </summary>
    public class frmDiscountCouponManager : CacheBaseForm
    {
        public frmDiscountCouponManager(string contextGuid, OrderBusiness order, List<CouponDiscountBusiness> coupons) : base(contextGuid)
        {
            Text = PacketParser.Utilities.GetTranslate("کوپن های تخفیف فاکتور");
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(700, 350);
            // AutoGenerateColumns is off, so only the five columns added below appear. Each column
            // binds by DataPropertyName to the same-named property of the projected rows, so
            // renaming one side alone leaves that column blank.
            var grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoGenerateColumns = false, RightToLeft = RightToLeft.Yes };
            grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "عنوان", DataPropertyName = "Title", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "نوع", DataPropertyName = "Type", Width = 120 });
            grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "از تاریخ", DataPropertyName = "DateFrom", Width = 110 });
            grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "تا تاریخ", DataPropertyName = "DateTo", Width = 110 });
            grid.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = "یک بار مصرف", DataPropertyName = "SingleUse", Width = 80 });
            // A null list shows an empty grid, and a missing date shows as empty text instead of
            // being converted. ToList is needed because DataGridView binds to a list, not to a
            // lazy Select.
            grid.DataSource = (coupons ?? new List<CouponDiscountBusiness>()).Select(q => new
            {
                q.Title,
                Type = PacketParser.Utilities.GetDisplay(q.Type),
                DateFrom = q.DateFrom == null ? "" : PacketParser.Calendar.MiladiToShamsi(q.DateFrom.Value),
                DateTo = q.DateTo == null ? "" : PacketParser.Calendar.MiladiToShamsi(q.DateTo.Value),
                q.SingleUse
            }).ToList();
            Controls.Add(grid);
            // KeyPreview lets the form see Escape before the focused grid does.
            KeyPreview = true;
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
        }
    }
}
