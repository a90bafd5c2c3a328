using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Interfaces;
using FormCustom;
using PacketParser.BusinessLayer;
using PayamakUi;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Khazane
{
    /// <summary>
    /// Main piece of the receipt/payment window: it edits one treasury document (a receipt or a
    /// payment) through its business object. The lines are added by the line dialog
    /// (frmKhazaneDialog) and removed by BTNDelete; picOk saves, picDelete deletes the document.
    /// Written from the other pieces and the callers (the menus, the invoices, the instalments).
    /// </summary>
    public partial class frmKhazane : MessageSenderCacheBaseForm
    {
        /// <summary>The document the window edits; read back by the callers after OK.</summary>
        public IBaseKhazane KhazaneItem { get; private set; }

        public IMenuAccess Access { get; private set; }

        /// <summary>The sum of the invoice that opened the window; the lines are measured against it.</summary>
        public decimal FactorSum { get; set; }

        /// <summary>The amount the caller asks for (an instalment, an invoice rest); null when none.</summary>
        private decimal? Price { get; set; }

        /// <summary>The party's balance before this document (Load adds back the document's own sum when editing).</summary>
        private decimal Account { get; set; }

        private readonly bool _isFrmInherited;
        private readonly bool _inputFormVisible;
        private CancellationTokenSource _resetBindingToken = new CancellationTokenSource(60000);

        /// <summary>The selected line of the document.</summary>
        private BaseKhazaneDetail Current => DGrid.CurrentRow?.Tag as BaseKhazaneDetail;

        /// <summary>The document's date as the window shows it; written to the document on save.</summary>
        private DateTime DateM
        {
            get => dtpDate.Value;
            set => dtpDate.Value = value < dtpDate.MinDate ? DateTime.Now : value;
        }

        /// <param name="factorForm">The window is opened by an invoice: the description comes from the document and stays.</param>
        /// <param name="price">The amount the caller asks for; the party cannot be changed then.</param>
        /// <param name="inputFormVisible">The line dialog opens as soon as the window shows.</param>
        public frmKhazane(string contextGuid, IBaseKhazane khazaneItem, IMenuAccess access = null, bool factorForm = false,
            decimal? price = null, bool inputFormVisible = false, bool showDateSWT = true, bool showVisitorTime = true)
            : base(contextGuid)
        {
            InitializeComponent();
            KhazaneItem = khazaneItem ?? throw new ArgumentNullException(nameof(khazaneItem));
            Access = access;
            _isFrmInherited = factorForm;
            Price = price;
            _inputFormVisible = inputFormVisible;
            dtpDate.Visible = lblDateTitle.Visible = showDateSWT;
            lblTime.Visible = showVisitorTime;
            lblTime.Text = KhazaneItem.Time;
            ucMoeinTafsil.SetContextGuid(contextGuid, access);
            ucMoeinTafsil.TafsilSelected += UcMoeinTafsil_TafsilSelected;
            OK_Click += picOk_Click;
            Cancel_Click += BtnCancel_Click;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _resetBindingToken?.Cancel();
                components?.Dispose();
            }

            base.Dispose(disposing);
        }

        private async void UcMoeinTafsil_TafsilSelected(Guid tafsilGuid)
        {
            try
            {
                await KhazaneItem.SetTafsilGuidAsync(tafsilGuid, system, CancellationToken.None);
                await DisplayCustomerLablesAsync(CancellationToken.None);
                await DisplayCurrentAccountAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>Fills the grid from the document's lines and shows the sum and the party's balance before and after it.</summary>
        private async Task DisplayCurrentAccountAsync(CancellationToken token = default)
        {
            var selected = Current?.Guid;
            DGrid.Rows.Clear();
            var row = 0;
            foreach (var item in KhazaneItem.DetailList.Where(q => !q.IsDisposed).OrderBy(q => q.Ordinal))
            {
                var i = DGrid.Rows.Add(++row, item.TypeStr, item.DescriptionForUi, item.Price.ToString("N0"));
                DGrid.Rows[i].Tag = item;
                if (item.Guid == selected)
                    DGrid.CurrentCell = DGrid.Rows[i].Cells[0];
            }

            lblSum.Text = Utilities.GetTranslate("جمع : ") + KhazaneItem.Sum.ToString("N0");
            var before = await KhazaneItem.GetBeforeAccountAsync(system, token);
            var after = await KhazaneItem.GetAfterAccountAsync(system, token);
            lblAccount.Text = Utilities.GetTranslate("مانده قبل : ") + before.ToString("N0") + "   " +
                              Utilities.GetTranslate("مانده بعد : ") + after.ToString("N0");
            if (Price != null || FactorSum != 0)
                ShowPardakhtDetail();
        }

        /// <summary>Shows the amount asked for, what the lines hold and the rest.</summary>
        private void ShowPardakhtDetail()
        {
            var asked = Price ?? FactorSum;
            lblPardakhtDetail.Text = Utilities.GetTranslate("مبلغ : ") + asked.ToString("N0") + "   " +
                                     Utilities.GetTranslate("مانده : ") + (asked - KhazaneItem.Sum).ToString("N0");
        }

        /// <summary>Runs off the UI thread: waits for the window handle, then shows the payment detail on the UI thread.</summary>
        private async Task ShowPardakhtDetailAsync()
        {
            try
            {
                while (!IsHandleCreated)
                {
                    if (IsDisposed) return;
                    await Task.Delay(100);
                }

                BeginInvoke(new Action(ShowPardakhtDetail));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>Shows the party's name and the user who wrote the document.</summary>
        private async Task DisplayCustomerLablesAsync(CancellationToken token)
        {
            var tafsil = await KhazaneItem.GetTafsilAsync(system, token);
            lblCustomer.Text = tafsil == null ? "" : Utilities.GetTranslate("طرف حساب : ") + tafsil.Name;
        }

        /// <summary>Turns saving, deleting and printing off where the document does not allow them.</summary>
        private async Task AccessLevelAsync(CancellationToken token)
        {
            try
            {
                var canUpdate = await KhazaneItem.CanUpdateAsync(system, token);
                var canDelete = await KhazaneItem.CanDeleteAsync(token);
                var canPrint = await KhazaneItem.CanPrintAsync(token);
                picOk.Enabled = lblSave.Enabled = BTNAdd.Enabled = BTNDelete.Enabled = canUpdate;
                picDelete.Enabled = lblDelete.Enabled = canDelete;
                CMACheckPint.Enabled = canPrint;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void frmKhazane_Shown(object sender, EventArgs e)
        {
            if (_inputFormVisible && BTNAdd.Enabled)
                BTNAdd_OnClick(BTNAdd, EventArgs.Empty);
        }

        private void frmKhazane_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Insert:
                    BTNAdd_OnClick(BTNAdd, EventArgs.Empty);
                    e.Handled = true;
                    break;
                case Keys.Delete when DGrid.Focused:
                    BTNDelete_OnClick(BTNDelete, EventArgs.Empty);
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>Opens the line dialog (cash, transfer, cheques ...) for a new line, then shows the lines again.</summary>
        private async void BTNAdd_OnClick(object sender, EventArgs e)
        {
            try
            {
                if (!BTNAdd.Enabled) return;
                var spentCheques = KhazaneItem.DetailList.OfType<PardakhtCheckMBusiness>().Select(q => q.GuidCheck).ToList();
                var price = Price ?? (FactorSum != 0 ? FactorSum : (decimal?)null);
                var frm = new frmKhazaneDialog(ContextGuid, KhazaneItem, Access, new List<string>(), spentCheques, price,
                    "", "", "", "", "", "", "");
                frm.ShowDialog(this);
                IsFormContentsChanged = true;
                await DisplayCurrentAccountAsync();
                DGrid.Focus();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>Writes the header to the document and saves it; closes with OK when the save succeeds.</summary>
        private async void picOk_Click(object sender, EventArgs e)
        {
            if (!picOk.Enabled) return;
            var rInfo = new ReturnedSaveFuncInfo();
            try
            {
                picOk.Enabled = false;
                if (!_isFrmInherited)
                    KhazaneItem.Description = TXTDescription.Text;
                KhazaneItem.DateM = DateM;
                if (ucMoeinTafsil.GetMoeinGuid() != Guid.Empty)
                    KhazaneItem.MoeinGuid = ucMoeinTafsil.GetMoeinGuid();
                var tafsilGuid = ucMoeinTafsil.GetTafsilGuid();
                if (tafsilGuid != Guid.Empty && tafsilGuid != KhazaneItem.TafsilGuid)
                    await KhazaneItem.SetTafsilGuidAsync(tafsilGuid, system, CancellationToken.None);
                rInfo.AddReturnedValue(await KhazaneItem.SaveAsync(system, true, messageSender: this));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                rInfo.AddReturnedValue(ex);
            }
            finally
            {
                picOk.Enabled = true;
            }

            if (rInfo.HasError)
            {
                await this.ShowReturnedSavedFuncInfoAsync(rInfo);
                return;
            }

            IsFormContentsChanged = false;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>Deletes the whole document after the user confirms; closes with OK when it is gone.</summary>
        private async void picDelete_Click(object sender, EventArgs e)
        {
            var rInfo = new ReturnedSaveFuncInfo();
            try
            {
                if (!picDelete.Enabled) return;
                if (MessageBox.Show(Utilities.GetTranslate("مایل به حذف سند جاری هستید ؟"), Utilities.GetTranslate("هشدار"),
                        MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2, MessageBoxOptions.RightAlign) != DialogResult.Yes)
                    return;
                if (KhazaneItem is PardakhtBusiness pardakht)
                    rInfo.AddReturnedValue(await pardakht.RemoveAsync(system));
                else if (KhazaneItem is ReceptionBusiness reception)
                    rInfo.AddReturnedValue(await reception.RemoveAsync(system));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                rInfo.AddReturnedValue(ex);
            }

            if (rInfo.HasError)
            {
                await this.ShowReturnedSavedFuncInfoAsync(rInfo);
                return;
            }

            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
