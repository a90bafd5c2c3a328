/*
 * Lists discount coupons in a grid, newest start date first, fetched through
 * CouponDiscountBusiness.GetAllAsync with the one filter object the form holds. The data loads
 * once in OnLoad and again each time the "only active" box changes. Before each of those reloads
 * the box's state is written into that filter.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business.Accounting.DiscountCoupon;
using EntityCache.Business.Accounting.DiscountCoupon.Reports;
using FormCustom.Cache;
using PacketParser.Filters.CouponDiscount;
using Serilog;

namespace AccountingUi.DiscountCoupon
{
    /// <summary>
    /// The discount coupons (کوپن های تخفیف): title, dates, type, mode, use counts and state, read by
    /// CouponDiscountBusiness.GetAllAsync; "only active" narrows it to the active ones (the filter's default). Opened
    /// from the coupon filter (frmCouponFilter) it lists what that filter gives, and showStatusFilter hides the box.
    /// </summary>
    public class frmListCoupon : CacheBaseForm
    {
        private readonly DataGridView DGrid;
        private readonly CheckBox CHBActive;
        /// <summary>
        /// Kept by reference, and CouponFilter is a class (its Status is assigned through a
        /// readonly field). So when a filter is passed in, the check box writes its Status into the
        /// caller's own object.
        /// </summary>
        private readonly CouponFilter _filter;

        public frmListCoupon(string contextGuid) : this(contextGuid, new CouponFilter(), true)
        {
        }

        public frmListCoupon(string contextGuid, CouponFilter filter, bool showStatusFilter) : base(contextGuid)
        {
            _filter = filter ?? new CouponFilter();
            var bar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34, FlowDirection = FlowDirection.RightToLeft };
            // Checked is set in the initializer, before the CheckedChanged handler is attached, so
            // opening the form triggers only the load in OnLoad and not a second one.
            CHBActive = new CheckBox { Text = PacketParser.Utilities.GetTranslate("فقط فعال"), Checked = _filter.Status == true, AutoSize = true, Visible = showStatusFilter };
            CHBActive.CheckedChanged += async (s, e) =>
            {
                // Unchecking sets Status to null rather than false, so the status no longer
                // narrows the query instead of asking for inactive coupons.
                _filter.Status = CHBActive.Checked ? true : (bool?)null;
                await LoadDataAsync();
            };
            bar.Controls.Add(CHBActive);
            DGrid = ListFormParts.NewGrid(false);
            DGrid.AddBoundColumn(nameof(CouponDiscountReportBusiness.Title), "عنوان");
            DGrid.AddBoundColumn(nameof(CouponDiscountReportBusiness.DateFromSh), "از تاریخ");
            DGrid.AddBoundColumn(nameof(CouponDiscountReportBusiness.DateToSh), "تا تاریخ");
            DGrid.AddBoundColumn(nameof(CouponDiscountReportBusiness.Type), "نوع");
            DGrid.AddBoundColumn(nameof(CouponDiscountReportBusiness.Mode), "حالت");
            DGrid.AddBoundColumn(nameof(CouponDiscountReportBusiness.CountCouponUse), "تعداد مجاز");
            DGrid.AddBoundColumn(nameof(CouponDiscountReportBusiness.UsedCount), "استفاده شده");
            DGrid.AddBoundColumn(nameof(CouponDiscountReportBusiness.IsExpired), "منقضی");
            DGrid.AddBoundColumn(nameof(CouponDiscountReportBusiness.UserName), "کاربر");
            Controls.Add(DGrid);
            // The bar is added after the fill-docked grid so that it docks first and takes the top
            // strip. Added in the other order, the grid would fill the whole form underneath the
            // bar.
            Controls.Add(bar);
            ListFormParts.SetLook(this, "کوپن های تخفیف", 900, 500);
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
        }

        /// <summary>
        /// async void is the only form an event-style override can take here. Exceptions from the
        /// load are caught inside LoadDataAsync, so none escape to the message loop.
        /// </summary>
        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            await LoadDataAsync();
        }

        private async Task LoadDataAsync()
        {
            try
            {
                var list = await CouponDiscountBusiness.GetAllAsync(ContextGuid, _filter);
                // The user may close the form while the query is running, so the grid of a
                // disposed form is not touched.
                if (IsDisposed) return;
                // A null result clears the grid. Otherwise rows are sorted by DateFrom descending,
                // so the latest start date is on top.
                DGrid.DataSource = list?.OrderByDescending(q => q.DateFrom).ToList();
            }
            catch (Exception ex)
            {
                // A failed load is only logged, and the grid keeps whatever it showed before.
                Log.Error(ex, "");
            }
        }
    }
}
