/*
 * Shows a small dialog that prints barcode labels for one saved discount coupon. The constructor
 * fills the count box from the caller's count, and the confirm handler turns that count into a
 * list of repeated coupon Guids. It saves that list through StimulQueryBusiness and opens
 * FRMGenericPrint with the saved result. Any failure is collected in one ReturnedSaveFuncInfo and
 * shown before the form closes; Escape and F5 route to the cancel and confirm buttons.
 */
using DevComponents.DotNetBar;
using EntityCache.Business.Global;
using FormCustom;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PrintV6.UI;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EntityCache.Business.Accounting.DiscountCoupon;
using FormCustom.Cache;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.DiscountCoupon.Coupon
{
    public partial class frmCouponPrintBarcode : AccountingBaseForm
    {
        /// <summary>
        /// Set on the first Dispose call so that later calls return at once instead of disposing
        /// components and the base form again.
        /// </summary>
        bool _isDisposed = false;

        /// <summary>
        /// Reports disposed if either this form's own flag or the base form's flag is set.
        /// </summary>
        public bool IsDisposed
        {
            get { return this._isDisposed || base.IsDisposed; }
        }

        protected override void Dispose(bool disposing)
        {
            // Any exception thrown during disposal is logged and swallowed, so the caller never
            // sees it.
            try
            {
                #region Check Disposed

                if (this._isDisposed) return;
                _isDisposed = true;

                #endregion

                if (components != null) components.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Counts of 32000 or more are replaced by 100. For example, 50000 shows 100 in the count
        /// box and 250 shows 250. A value outside the box's range, such as a negative count, makes
        /// the Value setter throw; the catch only logs it.
        /// </summary>
        public frmCouponPrintBarcode(String contextGuid, int count,CouponDiscountBusiness coupon) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                this.PrintCount = count;
                Coupon = coupon;
                if (this.PrintCount >= 32000) this.PrintCount = 100;
                txtCount.Value = PrintCount;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public int PrintCount { get; private set; }

        public CouponDiscountBusiness Coupon { get; private set; }

        private async void btnSabt_OnClick(object sender, EventArgs e)
        {
            Waiter waiter = null;
            var returnFuncInfo = new ReturnedSaveFuncInfo();
            try
            {
                #region Check Operation

                // The Guid being printed must already exist, so a null coupon or an empty Guid
                // stops the operation here and the error is shown at returnLine.
                if ((Coupon?.Guid??Guid.Empty) == Guid.Empty) returnFuncInfo.AddError(Utilities.GetTranslate("لطفا ابتدا کوپن تخفیف را ذخیره نمایید و سپس نسبت به چاپ بارکد اقدام نمایید"), "", "btnSabt_OnClick", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\DiscountCoupon\\Coupon\\frmCouponPrintBarcode.cs", 56);
                if (returnFuncInfo.HasError) goto returnLine;

                #endregion

                #region Do Operation

                waiter = new Waiter(Utilities.GetTranslate("درحال ایجاد فایل چاپ ..."), this);

                List<Guid> barcodeList = new List<Guid>();
                // Defaults to the 24 layout and is overridden by the 30 or 65 radio button,
                // whichever is checked.
                StiType reportTypeCode = StiType.CouponBarcode24;


                if (rbtn30.Checked) reportTypeCode = StiType.CouponBarcode30;


                if (rbtn65.Checked) reportTypeCode = StiType.CouponBarcode65;

                // Each label is one list entry, so a count of 3 produces three copies of the same
                // coupon Guid.
                for (int i = 0; i < txtCount.Value; i++)
                {
                    barcodeList.Add(Coupon.Guid);
                }

                // A count of zero jumps to returnLine with no error recorded, so the form closes
                // with OK and nothing is printed.
                if (barcodeList == null || !barcodeList.Any()) goto returnLine;
                // The saved result's value, not the Guid list, is what the print form receives
                // next.
                var saveResult = await StimulQueryBusiness.SaveAsync(this.ContextGuid, barcodeList);
                returnFuncInfo.AddReturnedValue(saveResult, ReturnedState.Error, "btnSabt_OnClick", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\DiscountCoupon\\Coupon\\frmCouponPrintBarcode.cs", 69);
                if (returnFuncInfo.HasError) goto returnLine;

                var f = new FRMGenericPrint(this.ContextGuid, reportTypeCode, null, saveResult.value);
                await f.ShowAsync(this);

                #endregion
            }
            catch (Exception exception)
            {
                #region Catch

                Log.Error(exception, "");
                // The exception is recorded rather than rethrown, so flow continues to returnLine
                // and the user sees it; the finally block closes the waiter first.
                returnFuncInfo.AddReturnedValue(exception,"", "btnSabt_OnClick", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\DiscountCoupon\\Coupon\\frmCouponPrintBarcode.cs", 78);

                #endregion
            }
            finally
            {
                //finally Code
                waiter?.Dispose();
            }
            returnLine:

            if (returnFuncInfo.HasError) await this.ShowReturnedSavedFuncInfoAsync(returnFuncInfo, "پیغام سیستم", "btnSabt_OnClick", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\DiscountCoupon\\Coupon\\frmCouponPrintBarcode.cs");
            else
            {
                #region Finaly

                // Reached after the print form has been shown, or after an empty count, and tells
                // the caller the dialog was confirmed.
                this.DialogResult = DialogResult.OK;
                this.Close();

                #endregion
            }
        }

        private void btn_cancel_OnClick(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void frmOrderExcessService_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Keys other than Escape and F5 are ignored here.
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        {
                            this.btn_cancel.PerformClick();
                            break;
                        }
                    case Keys.F5:
                        {
                            this.btnSabt.PerformClick();
                            break;
                        }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
    }
}
