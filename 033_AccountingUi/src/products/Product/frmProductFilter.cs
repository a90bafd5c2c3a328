/*
 * Edits a product filter object that the caller owns, in a dialog whose wording and enabled
 * sections depend on the product type. Load copies the filter's nullable flags, creation date and
 * kind list into the radio buttons, check boxes and Shamsi date spinners. The confirm button (or
 * F5) writes the controls back into the same object and closes with OK. Cancel (or Esc) closes
 * with Cancel and leaves the object untouched, so callers should check DialogResult before reading
 * Filter.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using FormCustom;
using Serilog;

namespace AccountingUi.Products.Product;

public partial class frmProductFilter : AccountingBaseForm
{
    private bool _isDisposed;
    /// <summary>
    /// Hides the base property so it also reports true once this class's Dispose has run, even if
    /// base disposal threw and was swallowed.
    /// </summary>
    public new bool IsDisposed => base.IsDisposed || _isDisposed;

    private EntityCache.Filters.ProductCompactFilter _filter;
    /// <summary>
    /// Returns the same instance passed to the constructor; btn_sabt_OnClick mutates it in place
    /// rather than building a new one.
    /// </summary>
    public EntityCache.Filters.ProductCompactFilter Filter => _filter;

    protected override void Dispose(bool disposing)
    {
        try
        {
            // FormClosed already calls Dispose(true), so a later Dispose from the owner must
            // return here instead of disposing components twice.
            if (_isDisposed)
                return;
            _isDisposed = true;

            components?.Dispose();
            base.Dispose(disposing);
        }
        catch (Exception ex)
        { Log.Error(ex, ""); }
    }

    public frmProductFilter(string contextGuid, EntityCache.Filters.ProductCompactFilter filter, PacketParser.Entities.EnProductType type) : base(contextGuid)
    {
        try
        {
            InitializeComponent();
            _filter = filter;

            // Only EnProductType.Product keeps the stock-amount panel, the order-point box and the
            // kind panel enabled; any other type gets service wording and has these disabled,
            // though their saved values are still written back on confirm.
            Text = type == PacketParser.Entities.EnProductType.Product ? PacketParser.Utilities.GetTranslate("جستجوی پیشرفته کالاها") : PacketParser.Utilities.GetTranslate("جستجوی پیشرفته خدمات");
            pnlAmount.Enabled = type == PacketParser.Entities.EnProductType.Product;
            chbOrderPoint.Enabled = type == PacketParser.Entities.EnProductType.Product;
            grpStatus.Title = type == PacketParser.Entities.EnProductType.Product ? PacketParser.Utilities.GetTranslate("وضعیت کالا") : PacketParser.Utilities.GetTranslate("وضعیت خدمات");
            chbIsTax.Text = type == PacketParser.Entities.EnProductType.Product ? PacketParser.Utilities.GetTranslate("مشاهده کالاهای مشمول مالیات") : PacketParser.Utilities.GetTranslate("مشاهده خدمات مشمول مالیات");
            rbtnAll.Text = type == PacketParser.Entities.EnProductType.Product ? PacketParser.Utilities.GetTranslate("همه کالاها") : PacketParser.Utilities.GetTranslate("همه خدمات");
            rbtnEnable.Text = type == PacketParser.Entities.EnProductType.Product ? PacketParser.Utilities.GetTranslate("مشاهده کالاهای فعال") : PacketParser.Utilities.GetTranslate("مشاهده خدمات فعال");
            rbtnDisable.Text = type == PacketParser.Entities.EnProductType.Product ? PacketParser.Utilities.GetTranslate("مشاهده کالاهای غیرفعال") : PacketParser.Utilities.GetTranslate("مشاهده خدمات غیرفعال");
            pnlKind.Enabled = type == PacketParser.Entities.EnProductType.Product;
            chbFilterDate.Text = type == PacketParser.Entities.EnProductType.Product ? PacketParser.Utilities.GetTranslate("فیلتر تاریخ ایجاد کالا فعال باشد") : PacketParser.Utilities.GetTranslate("فیلتر تاریخ ایجاد خدمات فعال باشد");
            chbMultiUnit.Text = type == PacketParser.Entities.EnProductType.Product ? PacketParser.Utilities.GetTranslate("مشاهده کالاهای چندواحدی") : PacketParser.Utilities.GetTranslate("مشاهده خدمات چندواحدی");
            chbHasDiscount.Text = type == PacketParser.Entities.EnProductType.Product ? PacketParser.Utilities.GetTranslate("مشاهده کالاهای دارای تخفیف") : PacketParser.Utilities.GetTranslate("مشاهده خدمات دارای تخفیف");
        }
        catch (Exception ex)
        { Log.Error(ex, ""); }
    }

    private void frmProductFilter_FormClosed(object sender, FormClosedEventArgs e)
    {
        Dispose(true);
    }

    private void frmProductFilter_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            // KeyPreview is set in the designer, so these keys reach the form even while a child
            // control has focus; both route through PerformClick so the shortcuts follow the same
            // path as clicking.
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    btn_cancel.PerformClick();
                    break;
                case Keys.F5:
                    btn_sabt.PerformClick();
                    break;
            }
        }
        catch (Exception ex)
        { Log.Error(ex, ""); }
    }

    private void btn_cancel_OnClick(object sender, EventArgs e)
    {
        try
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        catch (Exception ex)
        { Log.Error(ex, ""); }
    }

    private void frmProductFilter_Load(object sender, EventArgs e)
    {
        try
        {
            // Tri-state mapping that btn_sabt_OnClick reverses: null selects "all", true
            // "enabled", false "disabled". The same pattern follows for HasAmount.
            if (_filter.Status == null)
                rbtnAll.Checked = true;
            else if (_filter.Status == true)
                rbtnEnable.Checked = true;
            else
                rbtnDisable.Checked = true;

            if (_filter.HasAmount == null)
                rbtnAllAmount.Checked = true;
            else if (_filter.HasAmount == true)
                rbtnHasAmount.Checked = true;
            else
                rbtnHasNotAmount.Checked = true;

            chbOrderPoint.Checked = _filter?.UnderOrderPoint ?? false;
            chbIsTax.Checked = _filter?.IsTax ?? false;
            // The date box reflects only whether a creation date exists; the panel is enabled
            // directly because setting Checked to false when already false raises no
            // CheckedChanged.
            chbFilterDate.Checked = _filter?.CreationDate != null;
            pnlDate.Enabled = chbFilterDate.Checked;

            chbMultiUnit.Checked = _filter?.HasMultiVahed ?? false;
            chbHasDiscount.Checked = _filter?.HasDiscount ?? false;

            if (_filter == null || _filter.CreationDate == null)
            {
                // The substrings assume a yyyy/MM/dd Shamsi layout, e.g. "1402/07/15" gives year
                // 1402 and month 7; the day is reset to 1 so the default is the first of the
                // current month.
                string date = PacketParser.Calendar.MiladiToShamsi(DateTime.Now.Date);
                TXTDay.Value = 1;
                TXTMonth.Value = PacketParser.Utilities.ParseToDecimal(date.Substring(5, 2));
                // TXTYear only accepts 1387 to 1500, so a year outside that range makes the Value
                // setter throw, and the catch below then skips the remaining steps, including the
                // kind check boxes.
                TXTYear.Value = PacketParser.Utilities.ParseToDecimal(date.Substring(0, 4));
            }
            else
            {
                // The saved day is restored as well. Year and month come from the
                // same fixed string positions as above.
                string date = PacketParser.Calendar.MiladiToShamsi(_filter.CreationDate);
                TXTDay.Value = PacketParser.Utilities.ParseToDecimal(date.Substring(8, 2));
                TXTMonth.Value = PacketParser.Utilities.ParseToDecimal(date.Substring(5, 2));
                TXTYear.Value = PacketParser.Utilities.ParseToDecimal(date.Substring(0, 4));
            }

            //برای ویراش حالت چک باکس های نوع کالا نمایش داده می شوند
            if (_filter?.KindList?.Any() != true)
                return;

            // Only ever checks boxes; boxes start unchecked from the designer, so kinds absent
            // from the list stay unchecked.
            foreach (PacketParser.Entities.EnProductKind item in _filter.KindList)
            {
                switch (item)
                {
                    case PacketParser.Entities.EnProductKind.SimpleProduct:
                        chbSimpleProduct.Checked = true;
                        break;
                    case PacketParser.Entities.EnProductKind.Service:
                        chbService.Checked = true;
                        break;
                    case PacketParser.Entities.EnProductKind.CompositeProduct:
                        chbCompositeProduct.Checked = true;
                        break;
                    case PacketParser.Entities.EnProductKind.Variation:
                        chbVariation.Checked = true;
                        break;
                }
            }
        }
        catch (Exception ex)
        { Log.Error(ex, ""); }
    }

    private void btn_sabt_OnClick(object sender, EventArgs e)
    {
        try
        {
            if (rbtnAll.Checked)
                _filter.Status = null;
            else if (rbtnEnable.Checked)
                _filter.Status = true;
            else
                _filter.Status = false;

            if (rbtnAllAmount.Checked)
                _filter.HasAmount = null;
            else if (rbtnHasAmount.Checked)
                _filter.HasAmount = true;
            else
                _filter.HasAmount = false;

            // Order point and tax are stored as plain true/false, whereas multi-unit and discount
            // below store true or null, so an unchecked box there leaves that criterion unset
            // rather than false.
            _filter.UnderOrderPoint = chbOrderPoint.Checked;
            _filter.IsTax = chbIsTax.Checked;
            _filter.HasMultiVahed = chbMultiUnit.Checked ? true : null;
            _filter.HasDiscount = chbHasDiscount.Checked ? true : null;

            if (chbFilterDate.Checked)
            {
                // Decimal values format without padding, so year 1402, month 7, day 5 become
                // "1402/7/5" before conversion to a Gregorian date.
                string filterDate = $"{TXTYear.Value}/{TXTMonth.Value}/{TXTDay.Value}";
                _filter.CreationDate = PacketParser.Calendar.ShamsiToMiladi(filterDate);
            }
            else
                _filter.CreationDate = null;

            // With no kind checked the list is set to null rather than to an empty list.
            if (!chbSimpleProduct.Checked && !chbService.Checked && !chbCompositeProduct.Checked && !chbVariation.Checked)
            {
                _filter.KindList = null;
            }
            else
            {
                // A fresh list replaces the old one, and entries are added in this fixed order
                // (composite, service, variation, simple) regardless of the order the boxes were
                // checked.
                _filter.KindList = new();
                if (chbCompositeProduct.Checked)
                    _filter.KindList.Add(PacketParser.Entities.EnProductKind.CompositeProduct);

                if (chbService.Checked)
                    _filter.KindList.Add(PacketParser.Entities.EnProductKind.Service);

                if (chbVariation.Checked)
                    _filter.KindList.Add(PacketParser.Entities.EnProductKind.Variation);

                if (chbSimpleProduct.Checked)
                    _filter.KindList.Add(PacketParser.Entities.EnProductKind.SimpleProduct);
            }

            // Setting DialogResult before Close lets ShowDialog callers tell a confirmed edit from
            // a cancel.
            DialogResult = DialogResult.OK;
            Close();
        }
        catch (Exception ex)
        { Log.Error(ex, ""); }
    }

    private void chbFilterDate_CheckedChanged(object sender, EventArgs e)
    {
        // Also wired to the multi-unit and discount boxes; since it reads only chbFilterDate,
        // toggling those just reapplies the current date-panel state.
        pnlDate.Enabled = chbFilterDate.Checked;
    }
}
