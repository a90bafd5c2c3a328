/*
 * Lets the user choose a wage definition, a debit moein/tafsil account and a wage amount for the
 * `IHasWage` object passed in, and writes those choices back onto that object. The constructor
 * wires the account selector's events and starts `SetDataAsync` on a pool thread. `SetDataAsync`
 * finds a default wage and, if none is found, opens the wage picker on the UI thread.
 * `btnStartNode_OnClick` runs that picker and fills the price. `btnSabt_OnClick` validates the
 * inputs, copies the wage Guid and price onto `Havale` and closes with OK; Cancel or Escape closes
 * with Cancel.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Hesab.Forms.UC.MoeinTafsilSelect;
using DevComponents.DotNetBar;
using EntityCache.Business;
using EntityCache.Business.Global;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Khazane;
using PacketParser.Filters.Khazane;
using PacketParser.Settings.Accounting;
using FormCustom.Cache;
using FormCustom.UC;
using PacketParser.BusinessLayer;
using Serilog;

namespace AccountingUi.Wage
{
    public partial class frmSelectWage : CacheBaseForm
    {
        /// <summary>
        /// Set at the start of `Dispose`, so `IsDisposed` turns true before base disposal finishes;
        /// the polling loop in `SetDataAsync` depends on this.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Declared with `new`, so only calls made through an `frmSelectWage`-typed reference see
        /// the extra flag.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;


        public IMenuAccess? Access { get; private set; }
        public IHasWage? Havale { get; private set; }
        public EnWageType WageType { get; private set; }

        /// <summary>
        /// The wage chosen in this dialog, with Guid.Empty meaning none; it is copied to
        /// `Havale.WageGuid` only when the user confirms.
        /// </summary>
        public Guid WageGuid { get; private set; }

        public frmSelectWage(string contextGuid, IHasWage _havale, EnWageType _type, IMenuAccess _menu) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Access = _menu;
                Havale = _havale;
                WageType = _type;
                UcDebitSelector.SetContextGuid(contextGuid, Access);
                UcDebitSelector.TafsilSelected += UcDebitSelector_TafsilSelected;
                UcDebitSelector.MoeinSelected += UcDebitSelector_MoeinSelected;
                // Fire-and-forget: `SetDataAsync` runs on a pool thread, which is why it reaches
                // controls only through `BeginInvoke`, and it catches its own exceptions.
                _ = Task.Run(() => SetDataAsync());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void UcDebitSelector_MoeinSelected(Guid obj)
        {
            try
            {
                // The selected account is written onto `Havale` at once, not on confirm, so
                // closing with Cancel leaves it set.
                Havale.WageMoeinGuid = obj;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void UcDebitSelector_TafsilSelected(Guid obj)
        {
            try
            {
                Havale.WageTafsilGuid = obj;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        private async Task SetDataAsync(CancellationToken token = default)
        {
            try
            {
                AccGlobalSettings setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);

                WageBusiness? wage = null;
                // A wage already stored on `Havale` takes priority over searching for one.
                if (Havale?.WageGuid is not null && Havale.WageGuid != Guid.Empty)
                {

                    wage = await WageBusiness.GetAsync(ContextGuid, Havale.WageGuid.Value);
                }
                else
                {
                    WageFilter filter = new WageFilter
                    {
                        Status = true,
                        Price = Havale.Price,
                        WageType = WageType
                    };
                    // For these three types the filter price becomes 0 instead of `Havale.Price`.
                    if (WageType is EnWageType.Print or EnWageType.SMS or EnWageType.Platom)
                    {
                        filter.Price = 0;
                    }

                    var wages = await WageBusiness.GetAllAsync(ContextGuid, filter);

                    // Picks the lowest `PriceOrPercent`; for example, matches of 5 and 2 give 2. A
                    // null or empty result leaves `wage` null, so `WageGuid` becomes Guid.Empty.
                    wage = wages?.OrderBy(q => q.PriceOrPercent).FirstOrDefault();
                }

                WageGuid = wage?.Guid ?? Guid.Empty;

                // `BeginInvoke` needs a window handle, so this polls every 100 ms until the handle
                // exists or the form is disposed. The default token never requests cancellation.
                while (this.IsDisposed == false && token.IsCancellationRequested == false && this.IsHandleCreated == false)
                {
                    await Task.Delay(100);
                }

                if (this.IsDisposed || token.IsCancellationRequested) return;


                this.BeginInvoke(new Action(delegate
                {
                    try
                    {
                        // No default was found, so the picker opens automatically once the form is
                        // shown.
                        if (WageGuid == Guid.Empty)
                        {
                            btnStartNode.PerformClick();
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));



            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void frmSelectWage_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                // `KeyPreview` is true on the form, so these keys reach this handler even when a
                // child control has focus.
                switch (e.KeyCode)
                {
                    case System.Windows.Forms.Keys.Escape:
                        btn_cancel.PerformClick();
                        break;
                    case System.Windows.Forms.Keys.F5:
                        btnSabt.PerformClick();
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        private void btn_cancel_OnClick(object sender, EventArgs e)
        {
            try
            {

                DialogResult = System.Windows.Forms.DialogResult.Cancel;
                Close();

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void frmSelectWage_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Any second call to `Dispose` becomes a no-op because of the `_isDisposed` guard.
            Dispose(true);
        }


        private void btnStartNode_OnClick(object sender, EventArgs e)
        {
            try
            {
                var find = new frmWageMain(ContextGuid, true);
                // A cancelled picker or an empty selection keeps the previous `WageGuid` and
                // price.
                if (find.ShowDialog(this) != System.Windows.Forms.DialogResult.OK || find.Current == null)
                    return;
                WageGuid = find.Current.Guid;
                lblTypeName.Text = find.Current?.Name ?? "";
                // Coordination uses `PriceOrPercent` as a fixed amount. Percent applies it to
                // `Havale.Price`; for example, 250000 × 2.5 / 100 = 6250, rounded to 3 decimals.
                // Any other method leaves `txtPrice` unchanged.
                if (find.Current.CalculationMethod == EnWageCalculationMethod.Coordination)
                {
                    txtPrice.Value = find.Current?.PriceOrPercent ?? 0;
                }
                else if (find.Current.CalculationMethod == EnWageCalculationMethod.Percent)
                {
                    txtPrice.Value = Math.Round((Havale.Price * find.Current.PriceOrPercent / 100), 3);
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void btnSabt_OnClick(object sender, EventArgs e)
        {
            ReturnedSaveFuncInfo returnedSave = new ReturnedSaveFuncInfo();

            try
            {
                // Every check runs before returning, so all validation errors are shown together.
                if (WageGuid == Guid.Empty)
                    returnedSave.AddError("لطفا نوع عملیات را انتخاب نمایید");

                if (Havale.WageMoeinGuid is null || Havale.WageMoeinGuid == Guid.Empty)
                    returnedSave.AddError("لطفا حساب معین بدهکار کارمزد را انتخاب نمایید");

                if (txtPrice.Value <= 0)
                    returnedSave.AddError("لطفا مبلغ کارمزد را وارد نمایید");

                // Returning here still runs `finally`, which displays the collected errors.
                if (returnedSave.HasError) return;

                Havale.WageGuid = WageGuid;
                Havale.WagePrice = txtPrice.Value;


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                returnedSave.AddReturnedValue(ex);
            }
            finally
            {
                // Both validation errors and caught exceptions end up here. Only an error-free run
                // sets OK and closes the form.
                if (returnedSave.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(returnedSave, "پیغام سیستم");
                }
                else
                {
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                    Close();


                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Guards against running twice, since `FormClosing` also calls `Dispose`.
                if (_isDisposed) return;
                _isDisposed = true;


                // The handlers are detached even when `disposing` is false.
                UcDebitSelector.TafsilSelected -= UcDebitSelector_TafsilSelected;
                UcDebitSelector.MoeinSelected -= UcDebitSelector_MoeinSelected;
                if (disposing)
                {
                    components?.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


    }
}
