/*
 * Loads the product groups for the grid's group column, lets the user pick serials for a detail
 * row, and saves and optionally prints the current AnbarGardani sheet held in _cls. LoadGroupAsync
 * fetches the groups asynchronously, waits until the form has a window handle, and then hands the
 * column fill to the UI thread. btnSabt_OnClick collects the grid rows that carry a quantity or
 * status into _cls, asks about negative real quantities, checks the status range and validation,
 * saves, offers to print, and closes the form with OK when no error was recorded. Errors from each
 * step gather in one ReturnedSaveFuncInfo and are shown once in the finally block.
 */
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Models.Accounting.Prd;
using FormCustom;
using FormCustom.Cache;
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Filters;
using PacketParser.Models;
using PayamakDAL;
using PrintV6;
using AccountingUi.SanadStatusReport;
using System.Threading;
using FormCustom.Waiting;

using System.Windows.Forms;
using EntityCache.Models.Accounting;
using AccountingUi.SanadStatusReport;

namespace AccountingUi.Products.AnbarGardani.NewForms
{
    public partial class frmAnbarGardaniDetailNew : AccountingBaseForm
    {
        /// <summary>
        /// Asks the group business layer for active groups of product type, with full names and
        /// child groups included, and stores the list in _listGroup, which is null when the call
        /// returns null. Exceptions are logged and not rethrown.
        /// </summary>
        async Task LoadGroupAsync(CancellationToken token)
        {
            try
            {
                var letGroup = await PrdGroupBusiness.GetAllAsync(ContextGuid, new ProductGroupFilter()
                {
                    System = system,
                    FillFullGroupName = true,
                    LoadJustParents = false,
                    LoadParentWithGuidEmpty = true,
                    Status = true,
                    TypeList = new List<EnProductType>()
                    {
                        EnProductType.Product
                    }
                }, token);

                 _listGroup = letGroup?.List;
                // BeginInvoke needs a window handle, so this loop polls every 100 ms until the
                // handle exists. It leaves without touching the grid if the form is disposed or
                // the token is cancelled, checking both before and after each delay.
                do
                {
                    if (IsDisposed || token.IsCancellationRequested) { return; }
                    if (IsHandleCreated) { break; }
                    else
                    {
                        await Task.Delay(100);
                    }
                    if (IsDisposed || token.IsCancellationRequested) { return; }
                } while (true);
                // Queues the column fill on the UI thread without waiting for it to finish.
                BeginInvoke(new Action(() =>
                {
                    LoadGroupSetDataGroupColumn();
                }));
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp,
                        "", "LoadGroupAsync",
                        "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Products\\AnbarGardani\\frmAnbarGardaniDetailNew.cs",
                        143);
            }
        }

        /// <summary>
        /// Opens the serial picker for a detail row whose product is serial-tracked; a null row and
        /// products without serials are left alone. The row's existing serials are passed in as the
        /// current ones, and the picked serials are added only when the dialog returns OK with at
        /// least one item.
        /// </summary>
        public async Task SetPrdSerialAsync(PrdAnbarGardaniDetBusiness _current, decimal count)
        {
            if (_current == null) { return; }
            try
            {
                var pp = await EntityCache.Business.ProductBusiness.GetAsync
                    (ContextGuid, _current.PrdGuid);
                if (pp?.IsSerial == true)
                {
                    var prdSer = await _current.GetSerialsAsync();
                    // Count is the absolute quantity truncated to int, so a count of -3.7 asks for
                    // 3 serials.
                    ProductSerialFilter prdSerialFilter = new ProductSerialFilter()
                    {
                        ProductGuid = _current.PrdGuid,
                        AsType = Document.Sell,
                        DetailGuid = _cls.Guid,
                        Count = (int)Math.Abs(count),
                        IsMojod = true,
                        AddNewSerialOnSell = true,
                        CurrentSerial = new List<IPrdSerial>(),
                    };
                    prdSerialFilter.CurrentSerial.AddRange(prdSer);

                    var frm = new Products.Serial.FRMSerial(
                         ContextGuid,
                         prdSerialFilter, Document.Sell, _current.Guid,
                         _cls.DateM, true);
                    FormCustom.Utilities.CheckVisibility(this);
                    if (frm.ShowDialog(this) == DialogResult.OK && frm.ListData?.Any() == true)
                    {
                        _current.AddRangeToSerialList(system, frm.ListData);
                    }
                }
            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp,
                        "", "SetPrdSerialAsync",
                        "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Products\\AnbarGardani\\frmAnbarGardaniDetailNew.cs",
                        394);
            }
        }

        /// <summary>
        /// Saves the sheet. The click does nothing when the button is disabled or hidden, and the
        /// button stays disabled until the finally block, so a second click cannot start another
        /// save while one is running.
        /// </summary>
        async void btnSabt_OnClick(object sender, EventArgs e)
        {
            var ReturnedInfo = new ReturnedSaveFuncInfo();
            bool silentExitOnCancelExist = true;
            Waiter waiterFrm = null;
            try
            {
                #region GetData

                if (btnSabt.Enabled && btnSabt.Visible)
                {
                    waiterFrm = new Waiter(
                               $"{"ذخیره برگه انبارگردانی...".GetTranslate()}\r\n{"لطفا کمی صبر کنید...".GetTranslate()}",
                               this);

                    btnSabt.Enabled = false;
                    DGrid.Focus();
                    // A row is kept when its real amount (read as 0 when null), its QtEzafe or its
                    // QtKasr is non-zero, or when Status is set, so untouched rows are not saved.
                    var getGrid = _listDetAll?
                        .Where(p => p.QtRealAmount.GetValueOrDefault() != 0 || p.QtEzafe != 0 || p.QtKasr != 0 || p.Status)?
                        .ToList();
                    if (getGrid?.Any() == true)
                    {
                        _cls.AddRangeToDetList(getGrid, true);
                        _cls.DateSabt =
                            DateTime.Now.Date;
                        // The sheet number is taken from the label text, parsed to int.
                        _cls.Number = (int)lblNumber.Text.ParseToInt();

                        // A sheet in the LockQuantity state moves to Ready on save; any other
                        // state is kept.
                        if (_cls.SanadSt == SanadSt.LockQuantity) { _cls.SanadSt = SanadSt.Ready; }
                        if (_cls.UserGuid == Guid.Empty)
                        {
                            _cls.UserGuid = CashierBusiness.GetCurrentCashierGuid(ContextGuid);
                        }

                        _cls.Description = txtDescription.Text;

                        // A new sheet gets its Guid here, before saving, so the print step can
                        // address it through SanadGuid.
                        if (_cls.Guid == Guid.Empty)
                        { _cls.Guid = Guid.NewGuid(); }

                        // The no-data error is recorded but does not return at once. The
                        // negative-quantity check and the status prompt still run, and the
                        // HasError check after them stops the save.
                        if (_cls.ListAnbarGardaniDet.Count <= 0)
                        { ReturnedInfo.AddError(system, "هیچ داده ای برای ثبت وجود ندارد".GetTranslate()); }

                        #region StatusId

                        string erroDetMain = "";
                        int i = 0;
                        // Scans every grid row for a negative real amount; an empty cell reads as
                        // 0 and passes. Only the first four such rows are described, so with 7
                        // negative rows four are listed and the message ends with 3 more items (7
                        // - 4).
                        for (int j = 0; j <= DGrid.RowCount - 1; j++)
                        {
                            if ((DGrid[DGRealAmount.Index, j]?.Value ?? 0).ToString().ParseToDecimal() < 0)
                            {
                                i++;
                                if (i < 5)
                                {
                                    erroDetMain += $"{DGrid[DG_PrdCode.Index, j].Value}-{DGrid[Dg_PrdName.Index, j].Value}\r\n" +
                                        $"{"در انبار".GetTranslate()} {DGrid[DG_PrdDepotName.Index, j].Value.ToString().Replace("انبار", "")}\r\n";
                                }
                            }
                        }
                        if (i >= 5)
                        {
                            erroDetMain += $"{"و".GetTranslate()}{$"{i - 4}".GetTranslate()}{"کالای دیگر...".GetTranslate()}";
                        }
                        if (!string.IsNullOrEmpty(erroDetMain))
                        {
                            string mess = $"{"مقدار واقعی کالاهای ذیل منفی می باشد، آیا مایل به ثبت برگه ی انبار گردانی هستید؟".GetTranslate()}\r\n{erroDetMain}";

                            var frmWarn = new FrmShowErrorMessage(ContextGuid,
                                    mess,
                                    "پیغام سیستم".GetTranslate(),
                                    MessageBoxButtons.YesNo, true);
                            // Answering No stops the save and clears the flag, so the form stays
                            // open.
                            if (frmWarn.ShowDialog(this) == DialogResult.No)
                            {
                                silentExitOnCancelExist = false;
                                return;
                            }
                        }

                        // The status chosen in the selector is set before the range check, which
                        // receives the sheet and its number and may cancel the save.
                        _cls.StatusId = ucSanadStatusReportSelect1.GetStatusId();
                        var confirmState = await clsSanadStatusReport.CheckId2InRangeAsync
                            (ContextGuid, _cls, _cls.Number, this);
                        if (confirmState == DialogResult.Cancel)
                        {
                            silentExitOnCancelExist = false;
                            return;
                        }
                        if (ReturnedInfo.HasError) { return; }
                        #endregion
                        // Validation results are merged into ReturnedInfo. Errors stop the save,
                        // while warnings or information are shown in the next dialog.
                        ReturnedInfo.AddReturnedValue(
                           await _cls.CheckValidationAsync(system, isDeleteAction: false,
                            0), ReturnedState.Code);
                        if (ReturnedInfo.HasError) { return; }


                        if (ReturnedInfo.HasWarning || ReturnedInfo.HasInformation)
                        {
                            var ShowWarningMessage = new FrmShowErrorMessage(ContextGuid,
                                  ReturnedInfo,
                                   "هشدار".GetTranslate(),
                                    MessageBoxButtons.OKCancel, visibleHaveException: false);
                            FormCustom.Utilities.CheckVisibility(this);
                            // The save continues only when the warning dialog returns Ignore; any
                            // other result clears the flag and keeps the form open.
                            if (ShowWarningMessage.ShowDialog(this) != DialogResult.Ignore)
                            {
                                silentExitOnCancelExist = false;
                                return;
                            }
                        }

                        // Only a save without errors reaches the print question, so the print
                        // always refers to a stored sheet.
                        ReturnedInfo.AddReturnedValue(
                             await _cls.SaveAsync(system),
                             ReturnedState.Code);
                        if (ReturnedInfo.HasError) { return; }


                        #region Print

                        string mesg = $"آیا مایل به چاپ انبارگردانی هستید؟".GetTranslate();
                        var warnFrm = new FrmShowErrorMessage(ContextGuid, 
                             mesg, "پیغام سیستم".GetTranslate(), MessageBoxButtons.YesNo,
                            true);

                        if (warnFrm.ShowDialog(this) == DialogResult.Yes)
                        {
                            // The report factory is created for this sheet type and pointed at the
                            // saved sheet's Guid, then prints with this form as the owner.
                            var st = await ReportGenerator.GetFactoryAsync(ContextGuid, stiType: StiType.AnbarGrdan);
                            st.SanadGuid = _cls.Guid;
                            await st.PrintAsync((CacheBaseForm)this);
                        }
                        #endregion
                    }
                    else
                    { ReturnedInfo.AddError(system, "هیچ داده ای برای ثبت وجود ندارد".GetTranslate()); }
                }
                #endregion

            }
            catch (Exception exp)
            {
                // The exception is logged and added to ReturnedInfo so the finally block reports
                // it, and Modified is set to true so the form still counts as changed.
                WebErrorLog.Instance.StartLog(exp, "");
                ReturnedInfo.AddReturnedValue(exp);
                Modified = true;
            }
            finally
            {
                // Runs on every exit path: the waiter is disposed, the button is enabled again,
                // and the form being hidden or disposed at this point is logged.
                waiterFrm?.Dispose();
                if (!Visible) { WebErrorLog.Instance.StartLog("frmAnbargardani is not visible!"); }
                if (IsDisposed) { WebErrorLog.Instance.StartLog("frmAnbargardani is disposed!"); }
                btnSabt.Enabled = true;
                if (ReturnedInfo.HasError)
                {
                    // Any recorded error, whether from validation, the save or an exception, is
                    // shown here, and the form stays open.
                    await this.ShowReturnedSavedFuncInfoAsync(ReturnedInfo, "خطا در ثبت برگه انبارگردانی".GetTranslate(),
                        "فرم انبار گردانی-فاینالی اش".GetTranslate());
                }
                else
                {
                    // This flag is cleared only when the negative-quantity question is declined,
                    // the status range check is cancelled or the warning dialog is not Ignore.
                    // Every other early return leaves it set, so a click on a disabled or hidden
                    // button still reaches this branch, and the form closes with an OK result
                    // whenever no error was recorded.
                    if (silentExitOnCancelExist)
                    {
                        Modified = false;
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                }

            }
        }

    }
}
