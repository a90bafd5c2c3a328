/*
 * Runs an editing form for the PrdAnbarGardaniBusiness document held in _cls. The constructor sets
 * the title, may ask for a date, and then starts background loads; the handlers below edit _cls
 * and the grid. Every action that changes what the grid should show works the same way: it cancels
 * the CancellationTokenSource in the matching field, makes a new one with a timeout, and starts
 * LoadDetailsAsync, SearchAsync or RefreshLablesAsync. That way only the newest request holds a
 * live token. Handlers that change _cls set Modified, which FormClosing reads to decide whether to
 * offer a save.
 */
using DevComponents.Editors;
using EntityCache.Business.Accounting;
using PacketParser;
using AccountingDal.Access.Interfaces;
using PacketParser.Assistance.MultiLingual;
using PacketParser.Entities;
using EntityCache.Business.Accounting;
using AccountingUi.Factor;
using AccountingUi.Factor.Assistance;
using AccountingUi.Factor.Assistance.ChangeNumberAndDate;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using System.Windows.Forms;
using FormCustom.Waiting;
namespace AccountingUi.Products.AnbarGardani.NewForms
{
    public partial class frmAnbarGardaniDetailNew : FormCustom.AccountingBaseForm
    {
        #region Vars
        /// <summary>
        /// Initial and maximum count are both 1, so code that waits on it runs cell-edit work one
        /// caller at a time.
        /// </summary>
        private SemaphoreSlim _editCellSemaphore = new SemaphoreSlim(1, 1);

        #endregion

        #region Ctor

        /// <summary>
        /// Taken from the constructor's isLoadDet argument and passed unchanged to every
        /// LoadDetailsAsync call in this file.
        /// </summary>
        private bool isLoadDetails = true;

        public frmAnbarGardaniDetailNew(string contextGuid, PrdAnbarGardaniBusiness anbarGardani,
            bool selectDate, IMenuAccess menu, Guid? depotGuid = null,bool isLoadDet= true,
            bool isViewMode = false) : base(contextGuid)
        {
            // Construction never throws. Any failure is only logged, and the form keeps whatever
            // state was set before the exception.
            try
            {
                InitializeComponent();
                StartCaptureChanges = false;
                _cls = anbarGardani;
                // A new document gets a creation title; an existing one gets an edit title
                // followed by its number.
                if (_cls.ChangeStatus == EntityChangeSt.New)
                {
                    this.Text = Utilities.GetTranslate("صدور برگه انبارگردانی");
                }
                else
                {
                    this.Text = Utilities.GetTranslate("ویرایش برگه انبارگردانی") + " " +
                                Utilities.GetTranslate($"{anbarGardani.Number}");
                }
               

                // The non-short-circuit & still evaluates like && here because both sides are
                // plain bools. The date dialog appears only for a new document when selectDate is
                // true, and cancelling it leaves _cls.DateM as it was.
                if (_cls.ChangeStatus == EntityChangeSt.New & selectDate)
                {
                    frmAnbargardaniSelectDate frm = new frmAnbargardaniSelectDate(this.ContextGuid);
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        _cls.DateM = frm.DateM;
                    }
                }
                // This task is not awaited, so an exception inside it never reaches the catch
                // below.
                Task.Run(async () =>
                {
                    await loadAnbargardaniTypeItemAsync();
                });
                ucSanadStatusReportSelect1.OnId2Changed += UcSanadStatusReportSelect1_OnId2Changed;
                Access = menu;
                DGrid.Font = AccountingDal.Settings.ApllicationSettings.APPSettings.Font;
                DepotGuid = depotGuid;
                isLoadDetails = isLoadDet;
                IsViewMode= isViewMode;
                #region Set Data
                // The token cancels itself after 60000 ms (one minute), so SetDataAsync is bounded
                // even if nothing else cancels it.
                _setDataToken = new CancellationTokenSource(60000);
                var tokenSetData = _setDataToken.Token;
                Task.Run(() => SetDataAsync(tokenSetData));
                #endregion
                #region Load Details
                // Detail loading gets a 600000 ms (ten-minute) timeout. Unlike the reloads in the
                // handlers, LoadDetailsAsync is called directly here, so it runs on the
                // constructing thread until its first await.
                _loadDetailsToken = new CancellationTokenSource(600000);
                var tokenLoadDetails = _loadDetailsToken.Token;
                new Waiter("درحال واکشی اطلاعات ...",this,LoadDetailsAsync(isLoadDetails, tokenLoadDetails));
                #endregion
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion

        #region Events
        private void DGrid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            try
            {
                // A null cell value becomes an empty string before editing starts, so the editor
                // starts from a string rather than null.
                if (DGrid[e.ColumnIndex, e.RowIndex].Value==null)
                {
                    DGrid[e.ColumnIndex, e.RowIndex].Value = "";
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        private void chbNoAnbar_OnCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Nothing happens until _isLoad is true, so check states set during setup do not
                // start a search.
                if (!_isLoad)
                {
                    return;
                }
                // All four check states are copied together, so whichever box changed, SearchAsync
                // sees the complete filter set.
                Ezafat = chbEzafe.Checked;
                Kosoorat = chbKasr.Checked;
                AnbarGardaniNashode = chbNoAnbar.Checked;
                MotabeqatMojodi = chbTatbiq.Checked;
                // Cancelling first means a search still running from an earlier click sees its
                // token cancelled while the new one starts.
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource(60000);
                var tokenSearch = _searchToken.Token;
                Task.Run(() => SearchAsync(tokenSearch));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        private void mnuFromExcel_Click(object sender, EventArgs e)
        {
            try
            {
                FrmAnbargardaniAddExcel frm = new FrmAnbargardaniAddExcel(this.ContextGuid, _cls);
                FormCustom.Utilities.CheckVisibility(this, "mnuFromExcel_Click");
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    // Only rows without errors, with a value and a non-zero QtRealAmount are kept.
                    // For example, from rows with amounts 5 and 0 plus one error row, only the row
                    // with 5 is added. If LstAnbargardani is null, newDetList is null and the
                    // check below returns.
                    var newDetList = frm.LstAnbargardani?.Where(p => !p.HasError && p.value != null && p.value.QtRealAmount!=0).Select(p => p.value).ToList();
                    if (!(newDetList?.Any()??false))
                    {
                        return;
                    }
                    _cls.AddRangeToDetList(newDetList,true);
                    #region Load Details
                    _loadDetailsToken?.Cancel();
                    _loadDetailsToken = new CancellationTokenSource(600000);
                    var tokenLoadDetails = _loadDetailsToken.Token;
                    // Unlike the other reloads, this one passes the newly added rows as a third
                    // argument.
                    Task.Run(() => LoadDetailsAsync(isLoadDetails, tokenLoadDetails, newDetList));
                    #endregion
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        private async void lblDate_Click(object sender, EventArgs e)
        {
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                // A missing cashier or user throws into the catch below and is only logged. A user
                // without Sell_EditDate simply gets no dialog.
                if (cashier==null)
                {
                    throw new NullReferenceException("cashier");
                }
                var user = await cashier.GetUserAsync();
                if (user == null)
                {
                    throw new NullReferenceException("user");
                }

                if (!user.UserAccess.Sell.Sell_EditDate)
                {
                    return;
                }
                // ForceDisableDate receives the form's Modified flag, so the dialog knows whether
                // there are unsaved changes.
                ChangeNumberAndDateRecord args = new ChangeNumberAndDateRecord
                {
                    AsGuid = _cls.Guid,
                    Id2 = _cls.Number,
                    SanadNo = await _cls.GetSanadNumberAsync(),
                    AsType = Document.AnbarGardani,
                    DateM = _cls.DateM,
                    StatusId = _cls.StatusId,
                    ForceDisableDate = this.Modified
                };
                var frm = new frmChangeNumberAndDate(ContextGuid, args);
                FormCustom.Utilities.CheckVisibility(this, "lblDate_Click");
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    _cls.DateM = frm.DateM;
                    _cls.Number = frm.Id2;
                    lblNumber.Text = frm.Id2.ToString();
                    _cls.SanadNo = frm.SanadNo;
                    // A positive SanadNo shows the number read back through GetSanadNumberAsync;
                    // zero or a negative value clears the box. The assignment happens while the
                    // box is unfocused, so txtSanadNo_TextChanged ignores it.
                    if (frm.SanadNo>0)
                    {
                        txtSanadNo.Text = (await _cls.GetSanadNumberAsync()).ToString();
                    }
                    else
                    {
                        txtSanadNo.Text = "";
                    }
                    
                    
                    lblDate.Text = frm.DateM.MiladiToCalture();
                    #region Load Details
                    // The grid is reloaded for the new date, cancelling any detail load still
                    // running.
                    _loadDetailsToken?.Cancel();
                    _loadDetailsToken = new CancellationTokenSource(600000);
                    var tokenLoadDetails = _loadDetailsToken.Token;
                    Task.Run(() => LoadDetailsAsync(isLoadDetails, tokenLoadDetails));
                    #endregion
                    Modified = true;
                    #region Lart Kardex

                    // This check applies only to SanadType.AnbarGardani documents. A warning shows
                    // both dates when the last kardex record is later than the new document date;
                    // for example, a last record on the 10th against a document dated the 8th
                    // warns. A null lastDate skips the check.
                    if (_cls.Type == SanadType.AnbarGardani)
                    {
                        var lastDate = await KardexBusiness.GetLastRecordDateAsync(ContextGuid, true);
                        if (lastDate != null)
                        {
                            if (lastDate > _cls.DateM)
                            {
                                await this.ShowWarningAsync(
                                    Utilities.GetTranslate(
                                        "کاربر گرامی تاریخ آخرین رکورد در کاردکس")
                                    + " " + lastDate.Value.MiladiToCalture() + " " +
                                    Utilities.GetTranslate(" و تاریخ برگه") + "  " + _cls.DateSh + " " +
                                    Utilities.GetTranslate("می باشد"), "هشدار");
                            }
                        }
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        private void lblDate_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                ((Label)sender).ForeColor = Color.Red;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        private void lblDate_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                ((Label)sender).ForeColor = Color.FromArgb(98, 116, 125);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        private async void picPrint_Click(object sender, EventArgs e)
        {
            try
            {
                DGrid.Focus();
                var report =
                    await PrintV6.ReportGenerator.GetFactoryAsync(this.ContextGuid, StiType.AnbarGardani);
                // The report is pointed at this document's Guid before printing.
                report.SanadGuid = _cls.Guid;
                await report.PrintAsync(this);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        private void mnuZeroNegativeAmounts_Click(object sender, EventArgs e)
        {
            using (new Waiter("درحال صفرکردن مقادیر منفی", this, null, true))
            {
                try
                {
                    // With no filtered rows there is nothing to change, and the using block still
                    // disposes the Waiter.
                    if (_filteredList == null || !_filteredList.Any())
                    {
                        return;
                    }

                    // Only rows in _filteredList are touched, not the whole detail list. A row
                    // whose Amount is -3 gets QtRealAmount 0; Amount itself is not assigned here.
                    foreach (var det in _filteredList)
                    {
                        if (det.Amount<0)
                        {
                            det.QtRealAmount = default(decimal);
                        }
                    }
                    #region Refresh Labels
                    // The labels are recomputed in the background after the amounts change,
                    // replacing any refresh still in progress.
                    _refreshLableToken?.Cancel();
                    _refreshLableToken = new CancellationTokenSource(60000);
                    var tokenRefresh = _refreshLableToken.Token;
                    Task.Run(() => RefreshLablesAsync(tokenRefresh));
                    #endregion
                    Modified = true;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
            }
        }
        private async void mnuExportExcel_Click(object sender, EventArgs e)
        {
            try
            {
                // Yes exports _listDetAll and returns. No falls through to export only
                // _cls.ListAnbarGardaniDet, which must hold at least one row.
                if (MessageBox.Show(
                    Utilities.GetTranslate("آیا مایل به ارسال تمامی کالاها به فایل اکسل می باشید"),
                    Utilities.GetTranslate("پیغام سیستم"),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1,
                    MessageBoxOptions.RightAlign) == DialogResult.Yes)
                {
                    #region All Product
                    await Assistance.ExcelExport.ExportToExcelAsync(this, "ProductAnbarGardaniAllProduct", _listDetAll);
                    return;
                    #endregion
                }
                if (_cls.ListAnbarGardaniDet.Count <= 0)
                {
                    MessageBox.Show(Utilities.GetTranslate("ابتدا برگه انبار گردانی را ذخیره نمائید"));
                    return;
                }
                // The file name carries the document number, for example ProductAnbarGardaniNo12
                // for document 12.
                await Assistance.ExcelExport.ExportToExcelAsync(this, $"ProductAnbarGardaniNo{_cls.Number}", _cls.ListAnbarGardaniDet);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // A failure in either export is logged and also reported to the user, unlike the
                // other handlers, which only log.
                MessageBox.Show(Utilities.GetTranslate(" خطا در ارسال داده  به فایل اکسل"), Utilities.GetTranslate("خطا"), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
            }
        }
        private async void mnuImportFromSanad_Click(object sender, EventArgs e)
        {
           
            try
            {
                FRM_SelectNumberAnabrgardani frm = new FRM_SelectNumberAnabrgardani(this.ContextGuid);
                FormCustom.Utilities.CheckVisibility(this, "mnuImportFromSanad_Click");
                if (frm.ShowDialog(this)== DialogResult.OK)
                {
                    var obj = frm.AnbarGardaniObj;
                    // The chosen document is merged into _cls. The date label is then reread from
                    // _cls.DateSh, since the ChangeDate option is passed into the merge.
                    await _cls.AddFromAnotherTabAsync(obj, frm.MoveEzafatKosoorat,frm.ChangeDate,base.system);
                    lblDate.Text = _cls.DateSh;
                    #region Load Details
                    _loadDetailsToken?.Cancel();
                    _loadDetailsToken = new CancellationTokenSource(600000);
                    var tokenLoadDetails = _loadDetailsToken.Token;
                    Task.Run(() => LoadDetailsAsync(isLoadDetails, tokenLoadDetails));
                    #endregion
                    Modified = true;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        private void txtSanadNo_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Only text typed by the user counts. Text assigned in code while the box is
                // unfocused neither changes SanadNo nor marks the form modified.
                if (!txtSanadNo.Focused)
                {
                    return;
                }
                // Unparsable or empty text stores 0. For example, " 15 " becomes 15 after
                // trimming, while "12a" becomes 0.
                if (int.TryParse(txtSanadNo.Text.Trim(), out var no))
                {
                    _cls.SanadNo = no;
                }
                else
                {
                    _cls.SanadNo = default(int);
                }
                Modified = true;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        private void txtSearch_OnTextChanged(object sender, EventArgs e)
        {
            try
            {
                // Every text change starts a new search and cancels the previous one, so only the
                // latest search string keeps a live token.
                SearchString = txtSearch.Text;
                _searchToken?.Cancel();
                _searchToken = new CancellationTokenSource(60000);
                var tokenSearch = _searchToken.Token;
                Task.Run(() => SearchAsync(tokenSearch));

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void frmAnbarGardaniDetailNew_FormClosing(object sender, FormClosingEventArgs e)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // The form closes without asking when nothing changed, when the save button is
                    // disabled, or when the grid has no rows.
                    if (!Modified)
                    {
                        return;
                    }

                    if (!btnSabt.Enabled || DGrid.RowCount == 0)
                    {
                        return;
                    }
                    string txt = Utilities.GetTranslate("مایل به اعمال تغییرات هستید ؟");

                    var frm = new FormCustom.FrmShowErrorMessage(this.ContextGuid, txt, Utilities.GetTranslate( "هشدار سیستم"), MessageBoxButtons.YesNoCancel, true);
                    switch (frm.ShowDialog(this))
                    {
                        case DialogResult.Yes:
                        {
                            // Choosing Yes saves through the same button the user would click. The
                            // close is cancelled, as the save runs on after this handler returns; a
                            // successful save closes the form itself.
                            e.Cancel = true;
                            btnSabt.PerformClick();
                            frm.Dispose();
                            break;
                        }
                        // Cancel keeps the form open with the changes still pending.
                        case DialogResult.Cancel:
                        {
                            e.Cancel = true;
                            break;
                        }
                        // No, or any other result, lets the close go ahead and the changes are
                        // discarded.
                        default:
                        {
                            frm.Dispose();
                            break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
            }           
        }
        #endregion

    }
}
