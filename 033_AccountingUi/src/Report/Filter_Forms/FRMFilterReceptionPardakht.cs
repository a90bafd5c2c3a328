/*
 * Filter dialog for receipt or payment reports. The constructor flag picks the mode, and
 * SetContext passes the context Guid to the filter controls before the form loads. On Load, the
 * mode method copies the current cashier's saved display flags into the context-menu checkboxes.
 * Redraw then shows each filter whose menu item is checked, stacks the visible filters vertically
 * and resizes the form. The report button opens frmKhazaneMain for the same document type and
 * copies its selected Guids into SelectedGuids, and a menu item writes the current checkbox states
 * back to the cashier settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using AccountingDal.Access.Interfaces;
using AccountingUi.Khazane;
using AccountingUi.Report.UC;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using Utilities = PacketParser.Utilities;
using ENNumberSelectionType = AccountingUi.Report.UC.ENNumberSelectionType;
using ENStringSearchPosition = AccountingUi.Report.UC.ENStringSearchPosition;

namespace AccountingUi.Report.Filter_Forms
{
    /// <summary>
    /// Each filter user control has its own context-menu toggle, and Redraw keeps the control's
    /// Visible equal to that toggle's Checked state.
    /// </summary>
    [DesignerGenerated()]
    public class FRMFilterReceptionPardakht : AccountingBaseForm
    {
        /// <summary>
        /// True for receipt mode and false for payment mode. It is set in both constructors before
        /// SetContext runs, because SetContext reads it to pick the document type for UcSource1.
        /// </summary>
        private bool _reception;
        /// <summary>
        /// When true, closing the report window also closes this dialog with OK (see
        /// Frm_FormClosed).
        /// </summary>
        private bool _selective;

        /// <summary>
        /// Customer preselected by the second constructor; it stays Guid.Empty when the first
        /// constructor is used. A non-empty value forces the account filter on in payment mode and
        /// fills UcHesab2 through UpdateCusUiAsync.
        /// </summary>
        private readonly Guid _CustGuid;

        /// <summary>
        ///     لیست انتخاب شده گردش حساب
        /// </summary>
        public List<Guid> SelectedGuids { get; set; }

        /// <summary>
        ///     لیست آی دی های انتخاب شده گردش حساب
        /// </summary>
        public List<int> SelectedIDs { get; set; }

        /// <summary>
        /// Prepares the form for receipts. Setting Checked in code does not raise the menu items'
        /// Click handlers, so this method only restores the flags; the caller must run Redraw
        /// afterwards for the flags to affect visibility.
        /// </summary>
        private async Task SetReceptionModeAsync()
        {
            try
            {
                // The person-cheque total is hidden in receipt mode, and mnuChequeM_Click and
                // Redraw both skip it while _reception is true.
                mnuChequeM.Visible = ucChequeM.Visible = false;
                UcDate1.SanadType = 1;
                 
                // Every flag below comes from the cashier's Reception* settings, which the
                // save-settings menu item writes.
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);

                Text = Utilities.GetTranslate("گزارش دریافت");

                if (CMSDate.Checked != cashier.Settings.OtherSettings.ReceptionDisplayDate)
                    CMSDate.Checked = cashier.Settings.OtherSettings.ReceptionDisplayDate;

                if (CMSDescription.Checked !=
                    cashier.Settings.OtherSettings.ReceptionDisplayDescription)
                    CMSDescription.Checked = cashier.Settings.OtherSettings.ReceptionDisplayDescription;

                if (CMSHesab.Checked != cashier.Settings.OtherSettings.ReceptionDisplayHesab)
                    CMSHesab.Checked = cashier.Settings.OtherSettings.ReceptionDisplayHesab;

                if (CMSNumber.Checked != cashier.Settings.OtherSettings.ReceptionDisplayNumber)
                    CMSNumber.Checked = cashier.Settings.OtherSettings.ReceptionDisplayNumber;

                if (CMSPrice.Checked != cashier.Settings.OtherSettings.ReceptionDisplayPrice)
                    CMSPrice.Checked = cashier.Settings.OtherSettings.ReceptionDisplayPrice;

                if (CMSUser.Checked != cashier.Settings.OtherSettings.ReceptionDisplayUser)
                    CMSUser.Checked = cashier.Settings.OtherSettings.ReceptionDisplayUser;

                if (CMSHesabGroup.Checked != cashier.Settings.OtherSettings.ReceptionDisplayHesabGroup)
                    CMSHesabGroup.Checked = cashier.Settings.OtherSettings.ReceptionDisplayHesabGroup;

                if (CMSSource.Checked != cashier.Settings.OtherSettings.ReceptionDisplaySource)
                    CMSSource.Checked = cashier.Settings.OtherSettings.ReceptionDisplaySource;

                if (mnuNaghd.Checked != cashier.Settings.OtherSettings.ReceptionDisplayNaghd)
                    mnuNaghd.Checked = cashier.Settings.OtherSettings.ReceptionDisplayNaghd;

                if (mnuHavale.Checked != cashier.Settings.OtherSettings.ReceptionDisplayHavale)
                    mnuHavale.Checked = cashier.Settings.OtherSettings.ReceptionDisplayHavale;

                // In receipt mode the single cheque flag is stored as ReceptionDisplayCheque and
                // drives mnuChequeSh.
                if (mnuChequeSh.Checked != cashier.Settings.OtherSettings.ReceptionDisplayCheque)
                    mnuChequeSh.Checked = cashier.Settings.OtherSettings.ReceptionDisplayCheque;

                 
            }
            catch (Exception ex)
            {
                // Failures are only logged, so the menu keeps its designer defaults and the form
                // still loads.
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Prepares the form for payments, restoring flags from the cashier's Pardakht* settings
        /// instead of the Reception* ones.
        /// </summary>
        private async Task SetPardakhtModeAsync()
        {
            try
            {
                UcHesab2.EnalbleControl = false;
                UcDate1.SanadType = 2;

                // A preselected customer makes the account filter mandatory, so it is turned on
                // before the saved settings are read.
                if (_CustGuid != Guid.Empty)
                {
                    CMSHesab.Checked = true;
                }

                Text = Utilities.GetTranslate("گزارش پرداخت");

                 

                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);

                if (CMSDate.Checked != cashier.Settings.OtherSettings.PardakhtDisplayDate)
                    CMSDate.Checked = cashier.Settings.OtherSettings.PardakhtDisplayDate;

                
                if (CMSDescription.Checked != cashier.Settings.OtherSettings.PardakhtDisplayDescription)
                    CMSDescription.Checked = cashier.Settings.OtherSettings.PardakhtDisplayDescription;

                // The saved account-visibility flag is applied only when no customer was
                // preselected. Otherwise it would hide the filter that UpdateCusUiAsync fills.
                if (_CustGuid == Guid.Empty && CMSHesab.Checked != cashier.Settings.OtherSettings.PardakhtDisplayHesab)
                    CMSHesab.Checked = cashier.Settings.OtherSettings.PardakhtDisplayHesab;

                if (CMSNumber.Checked != cashier.Settings.OtherSettings.PardakhtDisplayNumber)
                    CMSNumber.Checked = cashier.Settings.OtherSettings.PardakhtDisplayNumber;

                if (CMSPrice.Checked != cashier.Settings.OtherSettings.PardakhtDisplayPrice)
                    CMSPrice.Checked = cashier.Settings.OtherSettings.PardakhtDisplayPrice;

                if (CMSUser.Checked != cashier.Settings.OtherSettings.PardakhtDisplayUser)
                    CMSUser.Checked = cashier.Settings.OtherSettings.PardakhtDisplayUser;

                if (mnuNaghd.Checked != cashier.Settings.OtherSettings.PardakhtDisplayNaghd)
                    mnuNaghd.Checked = cashier.Settings.OtherSettings.PardakhtDisplayNaghd;

                if (mnuHavale.Checked != cashier.Settings.OtherSettings.PardakhtDisplayHavale)
                    mnuHavale.Checked = cashier.Settings.OtherSettings.PardakhtDisplayHavale;

                if (mnuChequeM.Checked != cashier.Settings.OtherSettings.PardakhtDisplayChequeM)
                    mnuChequeM.Checked = cashier.Settings.OtherSettings.PardakhtDisplayChequeM;

                if (mnuChequeSh.Checked != cashier.Settings.OtherSettings.PardakhtDisplayChequeSh)
                    mnuChequeSh.Checked = cashier.Settings.OtherSettings.PardakhtDisplayChequeSh;

                  
                if (CMSHesabGroup.Checked != cashier.Settings.OtherSettings.PardakhtDisplayHesabGroup)
                    CMSHesabGroup.Checked = cashier.Settings.OtherSettings.PardakhtDisplayHesabGroup;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Passes the context Guid to each filter control and the menu access to UcHesab2. Called
        /// from both constructors right after InitializeComponent.
        /// </summary>
        private void SetContext(string contextGuid, IMenuAccess menu)
        {
            try
            {
                Access = menu;
                UcDate1.ContextGuid = contextGuid;
                UcNumber1.ContextGuid = contextGuid;
                UcHesab2.ContextGuid = contextGuid;
                UcHesab2.Access = Access;
                UcDescription1.ContextGuid = contextGuid;
                UcCustGroup1.ContextGuid = contextGuid;
                UcPrice2.ContextGuid = contextGuid;
                UcUser1.ContextGuid = contextGuid;
                ucNaghd.ContextGuid = contextGuid;
                ucHavale.ContextGuid = contextGuid;
                ucChequeM.ContextGuid = contextGuid;
                ucChequeSh.ContextGuid = contextGuid;

                // UcSource1 is initialised on a thread-pool task that is not awaited, so this
                // method returns before the source list is loaded.
                if (_reception)
                    Task.Run(() => UcSource1.InitAsync(contextGuid, Document.Reception));
                else
                    Task.Run(() => UcSource1.InitAsync(contextGuid, Document.Payment));

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Does two passes. First it copies each menu item's Checked state into its control's
        /// Visible. Then it lays out the visible controls from top to bottom in a fixed order, with
        /// 6 pixels between them. Each control's VisibleChanged and Resize event is wired back to
        /// this method, so changing Visible here can call Redraw again from inside itself.
        /// </summary>
        private void Redraw()
        {
            try
            {
                if (UcDate1.Visible != CMSDate.Checked)
                    UcDate1.Visible = CMSDate.Checked;

                if (UcDescription1.Visible != CMSDescription.Checked)
                    UcDescription1.Visible = CMSDescription.Checked;

                if (UcHesab2.Visible != CMSHesab.Checked)
                    UcHesab2.Visible = CMSHesab.Checked;

                if (UcNumber1.Visible != CMSNumber.Checked)
                    UcNumber1.Visible = CMSNumber.Checked;

                if (UcPrice2.Visible != CMSPrice.Checked)
                    UcPrice2.Visible = CMSPrice.Checked;

                if (UcUser1.Visible != CMSUser.Checked)
                    UcUser1.Visible = CMSUser.Checked;

                if (UcCustGroup1.Visible != CMSHesabGroup.Checked)
                    UcCustGroup1.Visible = CMSHesabGroup.Checked;

                if (UcSource1.Visible != CMSSource.Checked)
                    UcSource1.Visible = CMSSource.Checked;

                if (ucNaghd.Visible != mnuNaghd.Checked)
                    ucNaghd.Visible = mnuNaghd.Checked;

                if (ucHavale.Visible != mnuHavale.Checked)
                    ucHavale.Visible = mnuHavale.Checked;

                if (ucChequeM.Visible != mnuChequeM.Checked)
                    ucChequeM.Visible = mnuChequeM.Checked;

                if (ucChequeSh.Visible != mnuChequeSh.Checked)
                    ucChequeSh.Visible = mnuChequeSh.Checked;

                // The running height starts at a 6-pixel top margin. Example with designer sizes,
                // showing only Number (60) and Date (181): Number.Top is 6 and the height becomes
                // 72; Date.Top is 72 and the height becomes 259; Panel1.Top is 259; adding its 41
                // gives 300, and the 40-pixel allowance makes the form height 340.
                var height = 6;

                if (UcNumber1.Visible)
                {
                    UcNumber1.Top = height;
                    height += UcNumber1.Height + 6;
                }

                if (UcDate1.Visible)
                {
                    UcDate1.Top = height;
                    height += UcDate1.Height + 6;
                }

                if (UcHesab2.Visible)
                {
                    UcHesab2.Top = height;
                    height += UcHesab2.Height + 6;
                }

                if (UcCustGroup1.Visible)
                {
                    UcCustGroup1.Top = height;
                    height += UcCustGroup1.Height + 6;
                }

                if (UcPrice2.Visible)
                {
                    UcPrice2.Top = height;
                    height += UcPrice2.Height + 6;
                }

                if (UcUser1.Visible)
                {
                    UcUser1.Top = height;
                    height += UcUser1.Height + 6;
                }


                if (UcDescription1.Visible)
                {
                    UcDescription1.Top = height;
                    height += UcDescription1.Height + 6;
                }


                if (UcSource1.Visible)
                {
                    UcSource1.Top = height;
                    height += UcSource1.Height + 6;
                }


                if (ucNaghd.Visible)
                {
                    ucNaghd.Top = height;
                    height += ucNaghd.Height + 6;
                }

                if (ucHavale.Visible)
                {
                    ucHavale.Top = height;
                    height += ucHavale.Height + 6;
                }

                if (ucChequeSh.Visible)
                {
                    ucChequeSh.Top = height;
                    height += ucChequeSh.Height + 6;
                }

                // The person-cheque filter takes space only in payment mode, even if its Visible
                // is true.
                if (ucChequeM.Visible && !_reception)
                {
                    ucChequeM.Top = height;
                    height += ucChequeM.Height + 6;
                }
 

                // The panel holding the report button always goes below the last visible filter.
                Panel1.Top = height;
                height += Panel1.Height;
                // The extra 40 pixels are room for the window border and caption on top of the
                // client area.
                height += 40;
                Height = height;
                
                AutoScroll = true;
                // Centers the form vertically on the primary screen. For example, a 1080-pixel
                // screen with a form height of 340 gives Top = 540 - 170 = 370.
                Top = (int)(Screen.PrimaryScreen.Bounds.Height / 2.0 - height / 2.0);
                Refresh();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Loads the preselected customer and puts it into UcHesab2. It is started from the
        /// constructor without being awaited, before the window handle exists, so it polls until
        /// the handle is created.
        /// </summary>
        private async Task UpdateCusUiAsync(CancellationToken token = default(CancellationToken))
        {
            try
            {
                // The lookup runs before the wait, so the data can arrive while the form is still
                // being created.
                var cus = await CusCompactBusiness.GetAsync(ContextGuid, system, _CustGuid);

                // BeginInvoke needs a window handle. The loop checks every 100 ms and stops
                // quietly if the token is cancelled or the form is disposed first.
                do
                {
                    await Task.Delay(100);

                    if (token.IsCancellationRequested || IsDisposed)
                        return;
                }
                while (!IsHandleCreated);

                // Marshals the UI updates to the form's thread, because this continuation may run
                // on another thread.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (_CustGuid != Guid.Empty)
                        {
                            UcHesab2.HGuid = _CustGuid;
                            // HType 1 with RBCustomers and RBSpecial checked selects a single
                            // customer account, matching the Guid set just above.
                            UcHesab2.HType = 1;
                            // If the lookup returned null, the name label is left blank.
                            UcHesab2.LBLHesabName.Text = cus?.FullName ?? "";

                            UcHesab2.RBCustomers.Checked = true;
                            UcHesab2.RBSpecial.Checked = true;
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

        /// <summary>
        /// Plain constructor: sets the mode, then the context. No customer is preselected, and the
        /// dialog stays open after the report window closes.
        /// </summary>
        public FRMFilterReceptionPardakht(string contextGuid, bool reception, IMenuAccess menu) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                _reception = reception;
                SetContext(contextGuid, menu);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Constructor for a preselected customer. _CustGuid is assigned before UpdateCusUiAsync
        /// starts, and UpdateCusUiAsync's UI work waits until the handle exists, so it sees the
        /// Guid.
        /// </summary>
        public FRMFilterReceptionPardakht(string contextGuid, bool selective, Guid custGuid, bool isReception, IMenuAccess menu) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                _reception = isReception;
                SetContext(contextGuid, menu);
                _selective = selective;
                _CustGuid = custGuid;
                UpdateCusUiAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Wired to the Resize event of every filter control, so a filter that grows or shrinks
        /// moves the ones below it.
        /// </summary>
        public void UcDate1_Resize(object sender, EventArgs e)
        {
            Redraw();
        }

        /// <summary>
        /// Wired to the VisibleChanged event of every filter control, not just UcNumber1.
        /// </summary>
        public void UcNumber1_VisibleChanged(object sender, EventArgs e)
        {
            Redraw();
        }

        /// <summary>
        /// KeyPreview is on, so the form sees keys before the focused control does.
        /// </summary>
        public void FRMFilterReceptionPardakht_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Function keys are consumed here. If the date filter is hidden, PerformClick
                // toggles it on through CheckOnClick and runs CMSDate_Click.
                if ((int)e.KeyCode >= (int)Keys.F1 && (int)e.KeyCode <= (int)Keys.F12)
                {
                    e.Handled = true;
                    e.SuppressKeyPress = true;

                    if (!CMSDate.Checked)
                        CMSDate.PerformClick();

                }

                // Every key, including F1 to F12, is passed to the date control, and then the
                // layout is refreshed.
                UcDate1.GotoMonth(e);
                Redraw();

                // Escape closes the dialog with Cancel; all other keys stop here.
                if (e.KeyCode != Keys.Escape)
                    return;

                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The mode method is awaited so the cashier's flags are already in the menu items when
        /// Redraw turns them into visibility.
        /// </summary>
        public async void FRMFilterRecep_Load(object sender, EventArgs e)
        {
            try
            {
                if (_reception)
                    await SetReceptionModeAsync();
                else
                    await SetPardakhtModeAsync();

                Redraw();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// CheckOnClick has already toggled Checked by the time Click fires, so the new state is
        /// read directly.
        /// </summary>
        public void CMSNumber_Click(object sender, EventArgs e)
        {
            UcNumber1.Visible = CMSNumber.Checked;
            Redraw();
        }

        public void CMSDate_Click(object sender, EventArgs e)
        {
            UcDate1.Visible = CMSDate.Checked;
            Redraw();
        }

        /// <summary>
        /// Hiding the account filter also disables it, so it no longer affects the query while
        /// hidden.
        /// </summary>
        public void CMSHesab_Click(object sender, EventArgs e)
        {
            UcHesab2.Visible = CMSHesab.Checked;
            UcHesab2.EnalbleControl = UcHesab2.Visible;
            Redraw();
        }

        public void CMSPrice_Click(object sender, EventArgs e)
        {
            UcPrice2.Visible = CMSPrice.Checked;
            Redraw();
        }

        public void CMSUser_Click(object sender, EventArgs e)
        {
            UcUser1.Visible = CMSUser.Checked;
            Redraw();
        }

        public void CMSDescription_Click(object sender, EventArgs e)
        {
            UcDescription1.Visible = CMSDescription.Checked;
            Redraw();
        }

        /// <summary>
        /// Opens the report window for the same document type and Access, giving it this form's
        /// title. The report window is disposed when the method leaves the using scope.
        /// </summary>
        public async void BTNGozaresh_Click(object sender, EventArgs e)
        {
            try
            {
                using var frm = _reception ?
                                    new frmKhazaneMain(ContextGuid, Document.Reception, Access, true) :
                                    new frmKhazaneMain(ContextGuid, Document.Payment, Access, true);

                // The report window's result is reset to None, and a None result from ShowFrmAsync
                // is taken as the signal to accept its selection.
                frm.DialogResult = DialogResult.None;
                frm.FormClosed += Frm_FormClosed;
                frm.Text = Text;

                // On None, SelectedGuids is copied and DialogResult OK is set on this form; for a
                // modal dialog, setting DialogResult closes it.
                if (DialogResult.None == await frm.ShowFrmAsync())
                {
                    SelectedGuids = frm.SelectedGuidList;
                    DialogResult = DialogResult.OK;
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Runs once per report window: it unsubscribes itself, then always copies the report's
        /// selected Guids, whether or not the dialog closes.
        /// </summary>
        private void Frm_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                var frm = (frmKhazaneMain)sender;
                frm.FormClosed -= Frm_FormClosed;

                SelectedGuids = frm.SelectedGuidList;

                // In selective mode, closing the report window ends this dialog with OK, even
                // without the button path in BTNGozaresh_Click.
                if (_selective)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Writes the current menu states into the cashier's settings for the active mode and saves
        /// them. Errors from loading or saving are collected in res and reported in the finally
        /// block.
        /// </summary>
        public async void ذخیرهتنظیماتفرمToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();

            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);

                // The receipt branch stores the Source flag and one cheque flag, taken from
                // mnuChequeSh. The payment branch stores both cheque flags separately but not
                // Source.
                if (_reception)
                {
                    cashier.Settings.OtherSettings.ReceptionDisplayDate = CMSDate.Checked;
                    cashier.Settings.OtherSettings.ReceptionDisplayDescription = CMSDescription.Checked;
                    cashier.Settings.OtherSettings.ReceptionDisplayHesab = CMSHesab.Checked;
                    cashier.Settings.OtherSettings.ReceptionDisplayNumber = CMSNumber.Checked;
                    cashier.Settings.OtherSettings.ReceptionDisplayPrice = CMSPrice.Checked;
                    cashier.Settings.OtherSettings.ReceptionDisplayUser = CMSUser.Checked;
                    cashier.Settings.OtherSettings.ReceptionDisplayHesabGroup = CMSHesabGroup.Checked;
                    cashier.Settings.OtherSettings.ReceptionDisplaySource = CMSSource.Checked;

                    cashier.Settings.OtherSettings.ReceptionDisplayNaghd = mnuNaghd.Checked;
                    cashier.Settings.OtherSettings.ReceptionDisplayHavale = mnuHavale.Checked;
                    cashier.Settings.OtherSettings.ReceptionDisplayCheque = mnuChequeSh.Checked;

                 
                }
                else
                {
                    cashier.Settings.OtherSettings.PardakhtDisplayDate = CMSDate.Checked;
                    cashier.Settings.OtherSettings.PardakhtDisplayDescription = CMSDescription.Checked;
                    cashier.Settings.OtherSettings.PardakhtDisplayHesab = CMSHesab.Checked;
                    cashier.Settings.OtherSettings.PardakhtDisplayNumber = CMSNumber.Checked;
                    cashier.Settings.OtherSettings.PardakhtDisplayPrice = CMSPrice.Checked;
                    cashier.Settings.OtherSettings.PardakhtDisplayUser = CMSUser.Checked;

                    cashier.Settings.OtherSettings.PardakhtDisplayNaghd = mnuNaghd.Checked;
                    cashier.Settings.OtherSettings.PardakhtDisplayHavale = mnuHavale.Checked;
                    cashier.Settings.OtherSettings.PardakhtDisplayChequeSh = mnuChequeSh.Checked;
                    cashier.Settings.OtherSettings.PardakhtDisplayChequeM = mnuChequeM.Checked;

                    cashier.Settings.OtherSettings.PardakhtDisplayHesabGroup = CMSHesabGroup.Checked;
                    
                }

                // The save result is added to res, so a failed save reaches the error display
                // without throwing.
                res.AddReturnedValue(await cashier.SaveAsync(true, null, 0, this.system));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                // If there is an error, the collected details are shown; otherwise a translated
                // success message is shown.
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                else
                    this.ShowMessage(Utilities.GetTranslate("تنظیمات با موفقیت ثبت شد"));
            }
        }

        /// <summary>
        /// Toggles the account-group filter and re-lays out the form.
        /// </summary>
        public void CMSHesabGroup_Click(object sender, EventArgs e)
        {
            UcCustGroup1.Visible = CMSHesabGroup.Checked;
            Redraw();
        }

        private void mnuNaghd_Click(object sender, EventArgs e)
        {
            ucNaghd.Visible = mnuNaghd.Checked;
            Redraw();
        }

        private void mnuHavale_Click(object sender, EventArgs e)
        {
            ucHavale.Visible = mnuHavale.Checked;
            Redraw();
        }

        private void mnuChequeSh_Click(object sender, EventArgs e)
        {
            ucChequeSh.Visible = mnuChequeSh.Checked;
            Redraw();
        }

        /// <summary>
        /// In receipt mode the click is ignored, so the person-cheque filter never appears even if
        /// the menu item becomes checked.
        /// </summary>
        private void mnuChequeM_Click(object sender, EventArgs e)
        {
            if (_reception)
                return;

            ucChequeM.Visible = mnuChequeM.Checked;
            Redraw();
        }

        public void CMSSource_Click(object sender, EventArgs e)
        {
            UcSource1.Visible = CMSSource.Checked;
            Redraw();
        }

        /// <summary>
        /// Disposes the designer container before the base form is disposed, and the finally block
        /// makes sure the base disposal runs even if that throws.
        /// </summary>
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (components is not null)
                    components.Dispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Builds the designer controls. Most filters start hidden, and every filter's
        /// VisibleChanged and Resize events are routed back to Redraw. Redraw replaces the designer
        /// Location values with computed Top positions.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            components = new Container();
            BTNGozaresh = new Button();
            ContextMenuStrip1 = new ContextMenuStrip(components);
            CMSNumber = new ToolStripMenuItem();
            CMSDate = new ToolStripMenuItem();
            CMSHesab = new ToolStripMenuItem();
            CMSHesabGroup = new ToolStripMenuItem();
            CMSPrice = new ToolStripMenuItem();
            CMSDescription = new ToolStripMenuItem();
            CMSSource = new ToolStripMenuItem();
            mnuNaghd = new ToolStripMenuItem();
            mnuHavale = new ToolStripMenuItem();
            mnuChequeSh = new ToolStripMenuItem();
            mnuChequeM = new ToolStripMenuItem();
            ToolStripSeparator1 = new ToolStripSeparator();
            CMSUser = new ToolStripMenuItem();
            ذخیرهتنظیماتفرمToolStripMenuItem = new ToolStripMenuItem();
            Panel1 = new Panel();
            UcUser1 = new UCUser();
            UcPrice2 = new UCPrice();
            UcCustGroup1 = new UCCustGroup();
            UcDescription1 = new UCDescription();
            UcHesab2 = new UCHesab();
            UcNumber1 = new UCNumber();
            UcDate1 = new UCDate();
            UcSource1 = new UCSource();
            ucNaghd = new UCPrice();
            ucHavale = new UCPrice();
            ucChequeSh = new UCPrice();
            ucChequeM = new UCPrice();
            ContextMenuStrip1.SuspendLayout();
            Panel1.SuspendLayout();
            SuspendLayout();
            // 
            // BTNGozaresh
            // 
            BTNGozaresh.ContextMenuStrip = ContextMenuStrip1;
            BTNGozaresh.Location = new System.Drawing.Point(0, 3);
            BTNGozaresh.Name = "BTNGozaresh";
            BTNGozaresh.Size = new System.Drawing.Size(513, 37);
            BTNGozaresh.TabIndex = 0;
            BTNGozaresh.Text = "[تهیه گزارش]";
            BTNGozaresh.UseVisualStyleBackColor = true;
            BTNGozaresh.Click += new EventHandler(BTNGozaresh_Click);
            // 
            // ContextMenuStrip1
            // 
            ContextMenuStrip1.Items.AddRange(new ToolStripItem[] { CMSNumber, CMSDate, CMSHesab, CMSHesabGroup, CMSPrice, CMSDescription, CMSSource, mnuNaghd, mnuHavale, mnuChequeSh, mnuChequeM, ToolStripSeparator1, CMSUser, ذخیرهتنظیماتفرمToolStripMenuItem });
            ContextMenuStrip1.Name = "ContextMenuStrip1";
            ContextMenuStrip1.RightToLeft = RightToLeft.Yes;
            ContextMenuStrip1.Size = new System.Drawing.Size(195, 296);
            // 
            // CMSNumber
            // 
            CMSNumber.CheckOnClick = true;
            CMSNumber.Name = "CMSNumber";
            CMSNumber.Size = new System.Drawing.Size(194, 22);
            CMSNumber.Text = "[نمایش شماره]";
            CMSNumber.Click += new EventHandler(CMSNumber_Click);
            // 
            // CMSDate
            // 
            CMSDate.CheckOnClick = true;
            CMSDate.Name = "CMSDate";
            CMSDate.Size = new System.Drawing.Size(194, 22);
            CMSDate.Text = "[نمایش تاریخ]";
            CMSDate.Click += new EventHandler(CMSDate_Click);
            // 
            // CMSHesab
            // 
            CMSHesab.CheckOnClick = true;
            CMSHesab.Name = "CMSHesab";
            CMSHesab.Size = new System.Drawing.Size(194, 22);
            CMSHesab.Text = "[نمایش طرف حساب]";
            CMSHesab.Click += new EventHandler(CMSHesab_Click);
            // 
            // CMSHesabGroup
            // 
            CMSHesabGroup.CheckOnClick = true;
            CMSHesabGroup.Name = "CMSHesabGroup";
            CMSHesabGroup.Size = new System.Drawing.Size(194, 22);
            CMSHesabGroup.Text = "[نمایش گروه طرف حساب]";
            CMSHesabGroup.Click += new EventHandler(CMSHesabGroup_Click);
            // 
            // CMSPrice
            // 
            CMSPrice.CheckOnClick = true;
            CMSPrice.Name = "CMSPrice";
            CMSPrice.Size = new System.Drawing.Size(194, 22);
            CMSPrice.Text = "[نمایش مبلغ]";
            CMSPrice.Click += new EventHandler(CMSPrice_Click);
            // 
            // CMSDescription
            // 
            CMSDescription.CheckOnClick = true;
            CMSDescription.Name = "CMSDescription";
            CMSDescription.Size = new System.Drawing.Size(194, 22);
            CMSDescription.Text = "[نمایش شرح]";
            CMSDescription.Click += new EventHandler(CMSDescription_Click);
            // 
            // CMSSource
            // 
            CMSSource.CheckOnClick = true;
            CMSSource.Name = "CMSSource";
            CMSSource.Size = new System.Drawing.Size(194, 22);
            CMSSource.Text = "[منبع صادر کننده]";
            CMSSource.Click += new EventHandler(CMSSource_Click);
            // 
            // mnuNaghd
            // 
            mnuNaghd.CheckOnClick = true;
            mnuNaghd.Name = "mnuNaghd";
            mnuNaghd.Size = new System.Drawing.Size(194, 22);
            mnuNaghd.Text = "[نمایش جمع نقدی]";
            mnuNaghd.Click += new EventHandler(mnuNaghd_Click);
            // 
            // mnuHavale
            // 
            mnuHavale.CheckOnClick = true;
            mnuHavale.Name = "mnuHavale";
            mnuHavale.Size = new System.Drawing.Size(194, 22);
            mnuHavale.Text = "[نمایش جمع حواله]";
            mnuHavale.Click += new EventHandler(mnuHavale_Click);
            // 
            // mnuChequeSh
            // 
            mnuChequeSh.CheckOnClick = true;
            mnuChequeSh.Name = "mnuChequeSh";
            mnuChequeSh.Size = new System.Drawing.Size(194, 22);
            mnuChequeSh.Text = "[نمایش جمع چک]";
            mnuChequeSh.Click += new EventHandler(mnuChequeSh_Click);
            // 
            // mnuChequeM
            // 
            mnuChequeM.CheckOnClick = true;
            mnuChequeM.Name = "mnuChequeM";
            mnuChequeM.Size = new System.Drawing.Size(194, 22);
            mnuChequeM.Text = "[نمایش جمع چک اشخاص]";
            mnuChequeM.Click += new EventHandler(mnuChequeM_Click);
            // 
            // ToolStripSeparator1
            // 
            ToolStripSeparator1.Name = "ToolStripSeparator1";
            ToolStripSeparator1.Size = new System.Drawing.Size(191, 6);
            // 
            // CMSUser
            // 
            CMSUser.CheckOnClick = true;
            CMSUser.Name = "CMSUser";
            CMSUser.Size = new System.Drawing.Size(194, 22);
            CMSUser.Text = "[نمایش کاربر]";
            CMSUser.Click += new EventHandler(CMSUser_Click);
            // 
            // ذخیرهتنظیماتفرمToolStripMenuItem
            // 
            ذخیرهتنظیماتفرمToolStripMenuItem.Name = "ذخیرهتنظیماتفرمToolStripMenuItem";
            ذخیرهتنظیماتفرمToolStripMenuItem.Size = new System.Drawing.Size(194, 22);
            ذخیرهتنظیماتفرمToolStripMenuItem.Text = "[ذخیره تنظیمات فرم]";
            ذخیرهتنظیماتفرمToolStripMenuItem.Click += new EventHandler(ذخیرهتنظیماتفرمToolStripMenuItem_Click);
            // 
            // Panel1
            // 
            Panel1.Controls.Add(BTNGozaresh);
            Panel1.Location = new System.Drawing.Point(12, 438);
            Panel1.Name = "Panel1";
            Panel1.Size = new System.Drawing.Size(513, 41);
            Panel1.TabIndex = 6;
            // 
            // UcUser1
            // 
            UcUser1.ContextGuid = null;
            UcUser1.ContextMenuStrip = ContextMenuStrip1;
            UcUser1.Enable = true;
            UcUser1.Location = new System.Drawing.Point(12, 133);
            UcUser1.Name = "UcUser1";
            UcUser1.RightToLeft = RightToLeft.Yes;
            UcUser1.Size = new System.Drawing.Size(513, 62);
            UcUser1.TabIndex = 3;
            UcUser1.Visible = false;
            UcUser1.VisibleChanged += new EventHandler(UcNumber1_VisibleChanged);
            UcUser1.Resize += new EventHandler(UcDate1_Resize);
            // 
            // UcPrice2
            // 
            UcPrice2.ContextGuid = null;
            UcPrice2.Enable = true;
            UcPrice2.HeaderText = "[مبلغ]";
            UcPrice2.Location = new System.Drawing.Point(12, 175);
            UcPrice2.Name = "UcPrice2";
            UcPrice2.Price1 = new decimal(new int[] { 1, 0, 0, int.MinValue });
            UcPrice2.Price2 = new decimal(new int[] { 276447231, 23283, 0, 0 });
            UcPrice2.RightToLeft = RightToLeft.Yes;
            UcPrice2.SearchType = ENNumberSelectionType.MoreThan;
            UcPrice2.Size = new System.Drawing.Size(513, 61);
            UcPrice2.TabIndex = 4;
            UcPrice2.Visible = false;
            UcPrice2.VisibleChanged += new EventHandler(UcNumber1_VisibleChanged);
            UcPrice2.Resize += new EventHandler(UcDate1_Resize);
            // 
            // UcCustGroup1
            // 
            UcCustGroup1.ContextGuid = null;
            UcCustGroup1.Enable = true;
            UcCustGroup1.Location = new System.Drawing.Point(12, 232);
            UcCustGroup1.Name = "UcCustGroup1";
            UcCustGroup1.RightToLeft = RightToLeft.Yes;
            UcCustGroup1.Size = new System.Drawing.Size(513, 62);
            UcCustGroup1.TabIndex = 7;
            UcCustGroup1.VisibleChanged += new EventHandler(UcNumber1_VisibleChanged);
            UcCustGroup1.Resize += new EventHandler(UcDate1_Resize);
            // 
            // UcDescription1
            // 
            UcDescription1.ContextGuid = null;
            UcDescription1.Description = "%%";
            UcDescription1.Enable = true;
            UcDescription1.Location = new System.Drawing.Point(12, 217);
            UcDescription1.Name = "UcDescription1";
            UcDescription1.RightToLeft = RightToLeft.Yes;
            UcDescription1.SearchType = ENStringSearchPosition.Contain;
            UcDescription1.Size = new System.Drawing.Size(513, 59);
            UcDescription1.TabIndex = 5;
            UcDescription1.Title = "[شرح سند]";
            UcDescription1.Visible = false;
            UcDescription1.VisibleChanged += new EventHandler(UcNumber1_VisibleChanged);
            UcDescription1.Resize += new EventHandler(UcDate1_Resize);
            // 
            // UcHesab2
            // 
            UcHesab2.Access = null;
            UcHesab2.ContextGuid = null;
            UcHesab2.EnalbleControl = true;
            UcHesab2.HeaderText = "[طرف حساب]";
            UcHesab2.HGuid = new Guid("00000000-0000-0000-0000-000000000000");
            UcHesab2.HType = 1;
            UcHesab2.Location = new System.Drawing.Point(12, 91);
            UcHesab2.Name = "UcHesab2";
            UcHesab2.RightToLeft = RightToLeft.Yes;
            UcHesab2.Size = new System.Drawing.Size(513, 115);
            UcHesab2.TabIndex = 2;
            UcHesab2.Visible = false;
            UcHesab2.VisibleChanged += new EventHandler(UcNumber1_VisibleChanged);
            UcHesab2.Resize += new EventHandler(UcDate1_Resize);
            // 
            // UcNumber1
            // 
            UcNumber1.ContextGuid = null;
            UcNumber1.ContextMenuStrip = ContextMenuStrip1;
            UcNumber1.Enable = true;
            UcNumber1.Location = new System.Drawing.Point(12, 12);
            UcNumber1.Name = "UcNumber1";
            UcNumber1.Number1 = -1;
            UcNumber1.Number2 = int.MaxValue;
            UcNumber1.RightToLeft = RightToLeft.Yes;
            UcNumber1.SearchType = ENNumberSelectionType.Equel;
            UcNumber1.Size = new System.Drawing.Size(513, 60);
            UcNumber1.TabIndex = 0;
            UcNumber1.Visible = false;
            UcNumber1.VisibleChanged += new EventHandler(UcNumber1_VisibleChanged);
            UcNumber1.Resize += new EventHandler(UcDate1_Resize);
            // 
            // UcDate1
            // 
            UcDate1.AllowCollapse = true;
            UcDate1.ContextGuid = null;
            UcDate1.ContextMenuStrip = ContextMenuStrip1;
            UcDate1.Date1 = new DateTime(2024, 3, 2, 0, 0, 0, 0);
            UcDate1.Date2 = new DateTime(2024, 3, 2, 23, 59, 59, 0);
            UcDate1.Enable = true;
            UcDate1.EnableDate = true;
            UcDate1.EnableLast30 = true;
            UcDate1.Location = new System.Drawing.Point(12, 54);
            UcDate1.Name = "UcDate1";
            UcDate1.RightToLeft = RightToLeft.Yes;
            UcDate1.SanadType = 0;
            UcDate1.SelectionType = GardeshHesab.All;
            UcDate1.Size = new System.Drawing.Size(513, 181);
            UcDate1.TabIndex = 1;
            UcDate1.VisibleChanged += new EventHandler(UcNumber1_VisibleChanged);
            UcDate1.Resize += new EventHandler(UcDate1_Resize);
            // 
            // UcSource1
            // 
            UcSource1.Enable = true;
            UcSource1.ErjaSTR = "";
            UcSource1.Location = new System.Drawing.Point(12, 282);
            UcSource1.Name = "UcSource1";
            UcSource1.RightToLeft = RightToLeft.Yes;
            UcSource1.Size = new System.Drawing.Size(513, 92);
            UcSource1.TabIndex = 8;
            UcSource1.Title = "[منبع صادر کننده]";
            UcSource1.VisibleChanged += new EventHandler(UcNumber1_VisibleChanged);
            UcSource1.Resize += new EventHandler(UcDate1_Resize);
            // 
            // ucNaghd
            // 
            ucNaghd.ContextGuid = null;
            ucNaghd.Enable = true;
            ucNaghd.HeaderText = "[نقد]";
            ucNaghd.Location = new System.Drawing.Point(12, 316);
            ucNaghd.Name = "ucNaghd";
            ucNaghd.Price1 = new decimal(new int[] { 1, 0, 0, int.MinValue });
            ucNaghd.Price2 = new decimal(new int[] { 276447231, 23283, 0, 0 });
            ucNaghd.RightToLeft = RightToLeft.Yes;
            ucNaghd.SearchType = ENNumberSelectionType.MoreThan;
            ucNaghd.Size = new System.Drawing.Size(513, 61);
            ucNaghd.TabIndex = 9;
            ucNaghd.Visible = false;
            ucNaghd.VisibleChanged += new EventHandler(UcNumber1_VisibleChanged);
            ucNaghd.Resize += new EventHandler(UcDate1_Resize);
            // 
            // ucHavale
            // 
            ucHavale.ContextGuid = null;
            ucHavale.Enable = true;
            ucHavale.HeaderText = "[حواله]";
            ucHavale.Location = new System.Drawing.Point(12, 346);
            ucHavale.Name = "ucHavale";
            ucHavale.Price1 = new decimal(new int[] { 1, 0, 0, int.MinValue });
            ucHavale.Price2 = new decimal(new int[] { 276447231, 23283, 0, 0 });
            ucHavale.RightToLeft = RightToLeft.Yes;
            ucHavale.SearchType = ENNumberSelectionType.MoreThan;
            ucHavale.Size = new System.Drawing.Size(513, 61);
            ucHavale.TabIndex = 9;
            ucHavale.Visible = false;
            ucHavale.VisibleChanged += new EventHandler(UcNumber1_VisibleChanged);
            ucHavale.Resize += new EventHandler(UcDate1_Resize);
            // 
            // ucChequeSh
            // 
            ucChequeSh.ContextGuid = null;
            ucChequeSh.Enable = true;
            ucChequeSh.HeaderText = "[چک]";
            ucChequeSh.Location = new System.Drawing.Point(12, 379);
            ucChequeSh.Name = "ucChequeSh";
            ucChequeSh.Price1 = new decimal(new int[] { 1, 0, 0, int.MinValue });
            ucChequeSh.Price2 = new decimal(new int[] { 276447231, 23283, 0, 0 });
            ucChequeSh.RightToLeft = RightToLeft.Yes;
            ucChequeSh.SearchType = ENNumberSelectionType.MoreThan;
            ucChequeSh.Size = new System.Drawing.Size(513, 61);
            ucChequeSh.TabIndex = 9;
            ucChequeSh.Visible = false;
            ucChequeSh.VisibleChanged += new EventHandler(UcNumber1_VisibleChanged);
            ucChequeSh.Resize += new EventHandler(UcDate1_Resize);
            // 
            // ucChequeM
            // 
            ucChequeM.ContextGuid = null;
            ucChequeM.Enable = true;
            ucChequeM.HeaderText = "[چک اشخاص]";
            ucChequeM.Location = new System.Drawing.Point(12, 411);
            ucChequeM.Name = "ucChequeM";
            ucChequeM.Price1 = new decimal(new int[] { 1, 0, 0, int.MinValue });
            ucChequeM.Price2 = new decimal(new int[] { 276447231, 23283, 0, 0 });
            ucChequeM.RightToLeft = RightToLeft.Yes;
            ucChequeM.SearchType = ENNumberSelectionType.MoreThan;
            ucChequeM.Size = new System.Drawing.Size(513, 61);
            ucChequeM.TabIndex = 9;
            ucChequeM.Visible = false;
            ucChequeM.VisibleChanged += new EventHandler(UcNumber1_VisibleChanged);
            ucChequeM.Resize += new EventHandler(UcDate1_Resize);
            // 
            // FRMFilterReceptionPardakht
            // 
            AcceptButton = BTNGozaresh;
            AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
            AutoScaleMode = AutoScaleMode.Font;
            AutoScroll = true;
            ClientSize = new System.Drawing.Size(537, 482);
            ContextMenuStrip = ContextMenuStrip1;
            Controls.Add(ucChequeM);
            Controls.Add(ucChequeSh);
            Controls.Add(ucHavale);
            Controls.Add(ucNaghd);
            Controls.Add(UcUser1);
            Controls.Add(UcPrice2);
            Controls.Add(UcDescription1);
            Controls.Add(UcHesab2);
            Controls.Add(UcSource1);
            Controls.Add(UcCustGroup1);
            Controls.Add(Panel1);
            Controls.Add(UcNumber1);
            Controls.Add(UcDate1);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FRMFilterReceptionPardakht";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "[اسناد دریافت]";
            Load += new EventHandler(FRMFilterRecep_Load);
            KeyDown += new KeyEventHandler(FRMFilterReceptionPardakht_KeyDown);
            ContextMenuStrip1.ResumeLayout(false);
            Panel1.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Designer-created controls. Each filter control has a matching menu item, and Redraw
        /// pairs them.
        /// </summary>
        internal Button BTNGozaresh;
        internal UCDate UcDate1;
        internal UCDescription UcDescription1;
        internal UCNumber UcNumber1;
        internal UCUser UcUser1;
        internal Panel Panel1;
        internal ContextMenuStrip ContextMenuStrip1;
        internal ToolStripMenuItem CMSNumber;
        internal ToolStripMenuItem CMSDate;
        internal ToolStripMenuItem CMSHesab;
        internal ToolStripMenuItem CMSPrice;
        internal ToolStripMenuItem CMSUser;
        internal ToolStripMenuItem CMSDescription;
        internal ToolStripSeparator ToolStripSeparator1;
        internal ToolStripMenuItem ذخیرهتنظیماتفرمToolStripMenuItem;
        internal UCHesab UcHesab2;
        internal UCPrice UcPrice2;
        /// <summary>
        /// Container that owns ContextMenuStrip1, and is disposed in Dispose.
        /// </summary>
        private IContainer components;
        internal UCCustGroup UcCustGroup1;
        internal ToolStripMenuItem CMSHesabGroup;
        internal UCSource UcSource1;
        internal ToolStripMenuItem CMSSource;
        /// <summary>
        /// Four UCPrice controls used as amount filters per payment kind: cash, transfer, cheque
        /// and person cheque. ucChequeM is used only in payment mode.
        /// </summary>
        internal UCPrice ucNaghd;
        internal UCPrice ucHavale;
        internal UCPrice ucChequeSh;
        internal UCPrice ucChequeM;
        /// <summary>
        /// Toggles for the four amount filters. Unlike the CMS items, they are private to the form.
        /// </summary>
        private ToolStripMenuItem mnuNaghd;
        private ToolStripMenuItem mnuHavale;
        private ToolStripMenuItem mnuChequeSh;
        private ToolStripMenuItem mnuChequeM;

        /// <summary>
        /// دسترسی به منو های برنامه
        /// </summary>
        public IMenuAccess Access { get; private set; }
    }
}
