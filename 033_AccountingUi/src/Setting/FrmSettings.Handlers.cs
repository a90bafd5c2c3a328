/*
 * Picker and editor handlers for the settings window, and the fields they fill for
 * FrmSettings.Data.cs to save. Most handlers open a modal dialog, copy its result into a field
 * only on OK, and refresh a label. Each handler that opens a dialog catches and logs its own
 * exceptions, so a failing lookup leaves the previous value in place. PickFromList and PickTexts
 * build their small dialogs in code. The tax handlers track the two key texts and the server list,
 * and use the same status texts as GetTaxSetting.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Settings.ApllicationSettings;
using AccountingUi.Setting.Key;
using AccountingUi.Setting.OccasionCalendar;
using AccountingUi.Setting.TaxServerManage;
using EntityCache.Business;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Setting
{
    // Handlers the window's designer pieces wire that no piece of this version holds, and the
    // values they keep between load and save (FrmSettings.Data.cs).
    public partial class FrmSettings
    {
        /// <summary>
        /// The SMS server values: only lblPayamakService_LinkClicked edits them in this file, and
        /// SetDataAsync writes them to the Payamak section on every save.
        /// </summary>
        private string PayamakIp;
        private string PayamakSetupIp;
        private string PayamakConnectionString;
        private int PayamakPort;
        /// <summary>
        /// Null keeps the stored calendar on save; frmListOccasionCalendar replaces it.
        /// </summary>
        private List<OccasionCalendarModel> OccasionCalendar;
        /// <summary>
        /// The product defaults are nullable, and null is saved as null.
        /// </summary>
        private Guid? _productDefaultGroupGuid;
        private Guid? _productDefaultUnitGuid;
        private Guid? _productFeeDefaultGuid;
        private Guid? _productProfitDefaultGuid;
        /// <summary>
        /// Not nullable; Guid.Empty stands for no default, and GetDataAsync skips the name lookup
        /// for it.
        /// </summary>
        private Guid _customerDefaultTitleGuid;
        private Guid _customerDefaultGroupGuid;
        /// <summary>
        /// Starts as an empty list; GetTaxSetting replaces it with a copy of the stored list, and
        /// frmTaxServerManager replaces it on OK.
        /// </summary>
        private List<string> _taxServerUrls = new List<string>();
        private int? _payamakAccountId; // the SMS account picked or cleared on the SMS tab (null: unchanged)

        // Controls that code of this window reads and writes but that no designer piece creates:
        // they hold the loaded value so that saving writes it back unchanged.
        internal CheckBox TSAutoTakmil = new CheckBox();
        internal NumericUpDown NUD_IXRIVAN_Gardesh = new NumericUpDown();

        /// <summary>
        /// True when the program is listed to run at Windows sign-in (the current user's Run key).
        /// </summary>
        private bool RunInStart
        {
            get
            {
                try
                {
                    // OpenSubKey with only a name opens the key read-only; a missing key gives
                    // null and so counts as not listed.
                    using var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run");
                    // Only checks that a value named after Application.ProductName exists; what
                    // that value contains is not checked.
                    return key?.GetValue(Application.ProductName) != null;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    // Any registry failure counts as not listed.
                    return false;
                }
            }
        }

        #region installment SMS

        /// <summary>
        /// The installment SMS argument buttons put their own caption (the placeholder) into the
        /// last focused template box.
        /// </summary>
        private void button18_Click(object sender, EventArgs e)
        {
            // The caption of the clicked button is passed on as the text to insert.
            TxtSetter(((Control)sender).Text);
        }

        /// <summary>
        /// Wired to Leave of the installment percent boxes: the box takes back its unfocused colour.
        /// </summary>
        private void txtInstallmentPenaltyPercent_Enter(object sender, EventArgs e)
        {
            ((Control)sender).BackColor = APPSettings.TXTColorLosetFocuse;
        }

        #endregion

        #region SMS templates

        /// <summary>
        /// The reception template list is passed as is, while the payment list below is reduced to
        /// each item's Text.
        /// </summary>
        private void btnReceptionEnteghalPattern_Click(object sender, EventArgs e) =>
            EditTemplate(txtReceptionEnteghal_Message, ReceptionBusiness.GetSmsTemplateList());

        private void btnPardakhtEnteghalPattern_Click(object sender, EventArgs e) =>
            EditTemplate(txtPardakhtEnteghal_Message, PardakhtBusiness.GetSmsTemplateList().Select(p => p.Text).ToList());

        // No sender of the stock messages (order point, negative, zero) exists yet, so they offer
        // no placeholders.
        private void btnProductOrderPoint_Click(object sender, EventArgs e) =>
            EditTemplate(txtProductOrderPoint, new List<string>());

        private void btnProductNegativeAmount_Click(object sender, EventArgs e) =>
            EditTemplate(txtProductNegativeAmount, new List<string>());

        private void btnProductZiroAmount_Click(object sender, EventArgs e) =>
            EditTemplate(txtProductZiroAmount, new List<string>());

        /// <summary>
        /// Shared by every template button: the dialog starts from the box's current text, and the
        /// box changes only on OK. The using statement disposes the dialog on every path.
        /// </summary>
        private void EditTemplate(TextBox box, List<string> templates)
        {
            try
            {
                using var frm = new FrmMessageParser(ContextGuid, box.Text, templates);
                if (frm.ShowDialog(this) == DialogResult.OK)
                    box.Text = frm.Message;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void lblOccasionCalendar_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                using var frm = new frmListOccasionCalendar(ContextGuid, OccasionCalendar);
                // Replaced only on OK with a non-null list; the dialog starts from the current
                // list, which may still be null.
                if (frm.ShowDialog(this) == DialogResult.OK && frm.ListData != null)
                    OccasionCalendar = frm.ListData;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Edits where the SMS service is reached (hub address and port, setup address, its
        /// database); the values are saved with the rest of the settings.
        /// </summary>
        private void lblPayamakService_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // The returned array follows this field order: address, port, setup address,
                // connection string.
                var values = PickTexts("تنظیمات سرور پیامک",
                    ("آدرس سرور", PayamakIp), ("پورت", PayamakPort.ToString()), ("آدرس نصب", PayamakSetupIp),
                    ("رشته اتصال", PayamakConnectionString));
                // Null means the dialog was cancelled, so all four values stay as they were; on OK
                // all four are replaced together.
                if (values == null)
                    return;
                PayamakIp = values[0];
                PayamakPort = PacketParser.Utilities.ParseToInt(values[1], PayamakPort);
                PayamakSetupIp = values[2];
                PayamakConnectionString = values[3];
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        #region defaults

        private async void btnSearchProductUnitDefault_Click(object sender, EventArgs e)
        {
            try
            {
                // The name for the label comes from the same list that was offered, so no second
                // lookup is needed.
                var units = await PrdVahedBusiness.GetAllAsync(ContextGuid, true);
                var guid = PickFromList("واحد پیش فرض کالا", units.Select(p => (p.Guid, p.Name)));
                if (guid == null)
                    return;
                _productDefaultUnitGuid = guid;
                lblProductUnitDefault.Text = units.FirstOrDefault(p => p.Guid == guid)?.Name ?? "";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void btnSearchProductGroupDefault_Click(object sender, EventArgs e)
        {
            try
            {
                // On cancel, both the field and the label keep their previous values.
                using var frm = new Selection.ProductGroup.FrmProductGroupSelectionMain(ContextGuid, isForSelect: true);
                if (frm.ShowDialog(this) != DialogResult.OK)
                    return;
                _productDefaultGroupGuid = frm.SelectedGuid;
                lblProductGroupDefault.Text = (await PrdGroupBusiness.GetAsync(ContextGuid, frm.SelectedGuid))?.Name ?? "";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void btnSearchCustomerTitleDefault_Click(object sender, EventArgs e)
        {
            try
            {
                var titles = await CusTitleBusiness.GetAllAsync(ContextGuid);
                var guid = PickFromList("عنوان پیش فرض اشخاص", titles.Select(p => (p.Guid, p.Name)));
                if (guid == null)
                    return;
                // .Value because the customer default fields are not nullable; PickFromList
                // returned non-null here.
                _customerDefaultTitleGuid = guid.Value;
                lblCustomerTitleDefault.Text = titles.FirstOrDefault(p => p.Guid == guid)?.Name ?? "";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void btnSearchCustomerGroupDefault_Click(object sender, EventArgs e)
        {
            try
            {
                // Customer groups are read from the accounting system's set.
                var groups = await CusGroupBusiness.GetAllAsync(ContextGuid, EnSystem.Acc);
                var guid = PickFromList("گروه پیش فرض اشخاص", groups.Select(p => (p.Guid, p.Name)));
                if (guid == null)
                    return;
                _customerDefaultGroupGuid = guid.Value;
                lblCustomerGroupDefault.Text = groups.FirstOrDefault(p => p.Guid == guid)?.Name ?? "";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void btnDefBank_Click(object sender, EventArgs e)
        {
            try
            {
                using var frm = new Bank.BankDefenition.FrmBankHesabMain(ContextGuid, Access, true);
                if (frm.ShowDialog(this) != DialogResult.OK)
                    return;
                // Only the chosen account's name goes into txtDefBank, looked up as a detail
                // account of the accounting system.
                txtDefBank.Text = (await EntityCache.Business.Accounting.TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, frm.SelectedGuid, ""))?.Name ?? "";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void lblCompanyDescriptions_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Opened only for viewing: nothing is read back from the dialog.
                using var frm = new AccountingUi.Desc.Forms.frmDescMainNew(ContextGuid, DescSection.None);
                frm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        // The kiosk tab's group button: the pick is FRMSettings.SaveAndKiosk.cs btnKiosk_ProductGroup_Click.
        private void btnKiosk_ProductGroupSelect_Click(object sender, EventArgs e) => btnKiosk_ProductGroup_Click(sender, e);

        // The goods that stand for the making fee and for the seller's profit (frmDecimalOrderDetailCalculation
        // leaves them out of its sums); saved by SetDataAsync.
        private async void btnSearchFeeProduct_Click(object sender, EventArgs e)
        {
            // Null means cancelled, an empty pick or a failure, and the previous default stays.
            var guid = await PickProductAsync(lblDefaultFeeProduct);
            if (guid != null)
                _productFeeDefaultGuid = guid;
        }

        private async void btnSearchProfitProduct_Click(object sender, EventArgs e)
        {
            var guid = await PickProductAsync(lblDefaultProfitProduct);
            if (guid != null)
                _productProfitDefaultGuid = guid;
        }

        /// <summary>
        /// The label is updated before the guid is returned, so the label and the caller's field
        /// change together. Returns null when the dialog is cancelled, when it returns Guid.Empty,
        /// or when anything throws.
        /// </summary>
        private async Task<Guid?> PickProductAsync(Label label)
        {
            try
            {
                using var frm = new Products.Product.FrmProductMain(ContextGuid, EnProductType.Product, Access, isSelector: true);
                if (frm.ShowDialog(this) != DialogResult.OK || frm.SelectedGuid == Guid.Empty)
                    return null;
                label.Text = (await ProductCompactBusiness.GetAsync(ContextGuid, frm.SelectedGuid, system))?.Name ?? "";
                return frm.SelectedGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }

        #endregion

        #region tax service

        private void chbTaxServiceEnable_CheckedChanged(object sender, EventArgs e)
        {
            // Keeps the three groups in step with the switch after GetTaxSetting's first setting.
            grpTax1.Enabled = grpTax2.Enabled = grpTax13.Enabled = chbTaxServiceEnable.Checked;
        }

        private void cBTaxApiBillBranckEnable_CheckedChanged(object sender, EventArgs e)
        {
            nudTaxApiBillBranckNumber.Enabled = cBTaxApiBillBranckEnable.Checked;
        }

        private void TaxBillTypeBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            // Shows the description of the bill type currently selected in the binding source, or
            // clears it when there is none.
            lblTaxBillTypeDesc.Text = (TaxBillTypeBindingSource.Current as TaxBillTypeForDisplay)?.TypeForDisplay ?? "";
        }

        private void btnManageSereverDaraee_Click(object sender, EventArgs e)
        {
            try
            {
                // The manager gets the current list and main address; both are replaced only on
                // OK.
                using var frm = new frmTaxServerManager(ContextGuid, _taxServerUrls, txtTaxServerUrl.Text);
                if (frm.ShowDialog(this) != DialogResult.OK)
                    return;
                _taxServerUrls = frm.ListTaxUrl;
                txtTaxServerUrl.Text = frm.MainUrl;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void btnAddPrivate_Click(object sender, EventArgs e)
        {
            // Null means the file dialog was cancelled or the read failed, and the key and its
            // label are left unchanged.
            var key = ReadKeyFile();
            if (key == null)
                return;
            _taxPrivateKey = key;
            lblPrivateKeyStatus.Text = "کلید خصوصی تعیین شده";
        }

        private void btnAddPublic_Click(object sender, EventArgs e)
        {
            var key = ReadKeyFile();
            if (key == null)
                return;
            _taxPublicKey = key;
            lblPublicKeyStatus.Text = "کلید عمومی تعیین شده";
        }

        private void btnDeletePrivate_Click(object sender, EventArgs e)
        {
            // Null here is saved as "" by SetTaxSetting.
            _taxPrivateKey = null;
            lblPrivateKeyStatus.Text = "کلید خصوصی تعیین نشده";
        }

        private void btnDeletePublic_Click(object sender, EventArgs e)
        {
            _taxPublicKey = null;
            lblPublicKeyStatus.Text = "کلید عمومی تعیین نشده";
        }

        private void btnLookPrivate_Click(object sender, EventArgs e) => ShowKey(_taxPrivateKey);

        private void btnLookPublic_Click(object sender, EventArgs e) => ShowKey(_taxPublicKey);

        /// <summary>
        /// A null key is shown as an empty text.
        /// </summary>
        private void ShowKey(string key)
        {
            try
            {
                using var frm = new FrmShowKeyText(ContextGuid, key ?? "");
                frm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private string ReadKeyFile()
        {
            try
            {
                using var ofd = new OpenFileDialog { Multiselect = false };
                // Reads the whole file as text and trims surrounding whitespace, so a trailing
                // newline is not stored with the key.
                return ofd.ShowDialog(this) == DialogResult.OK ? File.ReadAllText(ofd.FileName).Trim() : null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return null;
            }
        }

        #endregion

        #region small pickers

        /// <summary>
        /// Shows the items in a list; returns the chosen one's Guid, or null when cancelled.
        /// </summary>
        private Guid? PickFromList(string title, IEnumerable<(Guid Guid, string Name)> items)
        {
            // Materialised once so that the list box index maps back to the same item, even when
            // two names are equal.
            var list = items.ToList();
            using var frm = new Form { Text = title, RightToLeft = RightToLeft.Yes, StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(320, 360) };
            var lst = new ListBox { Dock = DockStyle.Fill };
            lst.Items.AddRange(list.Select(p => (object)p.Name).ToArray());
            // A double-click closes the dialog only when a row is selected.
            lst.DoubleClick += (s, e) => { if (lst.SelectedIndex >= 0) frm.DialogResult = DialogResult.OK; };
            var ok = new Button { Text = "تایید", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            frm.Controls.Add(lst);
            frm.Controls.Add(ok);
            frm.AcceptButton = ok;
            // OK pressed with no row selected also returns null.
            if (frm.ShowDialog(this) != DialogResult.OK || lst.SelectedIndex < 0)
                return null;
            return list[lst.SelectedIndex].Guid;
        }

        /// <summary>
        /// Shows one text box per (caption, value); returns the edited values, or null when
        /// cancelled.
        /// </summary>
        private string[] PickTexts(string title, params (string Caption, string Value)[] fields)
        {
            // The height grows by 30 pixels per field: four fields give 40 + 4 × 30 = 160.
            using var frm = new Form { Text = title, RightToLeft = RightToLeft.Yes, StartPosition = FormStartPosition.CenterParent, ClientSize = new Size(420, 40 + fields.Length * 30) };
            var boxes = new TextBox[fields.Length];
            for (var i = 0; i < fields.Length; i++)
            {
                // Each row puts its caption at x 300 and its box at x 10, 30 pixels below the row
                // before.
                frm.Controls.Add(new Label { Text = fields[i].Caption, Location = new Point(300, 10 + i * 30), Width = 110 });
                boxes[i] = new TextBox { Text = fields[i].Value ?? "", Location = new Point(10, 8 + i * 30), Width = 280 };
                frm.Controls.Add(boxes[i]);
            }
            var ok = new Button { Text = "تایید", Location = new Point(10, 10 + fields.Length * 30), DialogResult = DialogResult.OK };
            frm.Controls.Add(ok);
            frm.AcceptButton = ok;
            // There is no cancel button; closing the window returns Cancel and so null. On OK, the
            // trimmed values come back in field order.
            return frm.ShowDialog(this) == DialogResult.OK ? boxes.Select(p => p.Text.Trim()).ToArray() : null;
        }

        #endregion
    }
}
