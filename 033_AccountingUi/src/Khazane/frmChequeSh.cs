/*
 * Edits one cheque row of a treasury document in a modal dialog, either as a received cheque
 * (Master.Type is Vasol) or as a personal cheque being paid, and shows only the panel for that
 * mode. The constructor stores the row, its master, the numbers already used and fallback values,
 * then starts LoadDataAsync in the background behind a waiting overlay. LoadDataAsync fetches
 * banks, suggested banks, cash boxes and the current cashier, waits for the window handle and
 * fills the controls on the UI thread. Change handlers keep the date label, the price in words,
 * the cheque-type fields and the suggested serial in step. BTNInsert_OnClick validates the input,
 * copies it back into the cheque, asks about repeated numbers, saves the remembered combo
 * selections and, when nothing failed, adds the row to the master and closes with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Net.Http;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Bank.BankDefenition;
using AccountingUi.Check.DasteCheck;
using AccountingUi.Check.KhaterehCheck.CheckReception.ControlarsExt;
using AccountingUi.Check.Report;
using AccountingUi.FileInfoo;
using AccountingUi.Khazane.Pardakht;
using AccountingUi.Khazane.Reception;
using AccountingUi.Khazane.Reception.BankCheck;
using AccountingUi.Properties;
using AccountingUi.Setting.Key.Key;
using DevComponents.DotNetBar;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Interfaces;
using FormCustom;
using FormCustom.CurrencyTextBox;
using FormCustom.ExtendedControls;
using FormCustom.UC;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.MetaData;
using Serilog;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.Khazane;

/// <summary>
/// The contextGuid handed to the base constructor is what every data call here uses as ContextGuid.
/// The date, price, cheque-type, Sayadi and description controls are shared by both modes; only
/// pnlReception or pnlPardakht is shown.
/// </summary>
public class frmChequeSh : AccountingBaseForm
{
    private IContainer? components;
    private PanelEx panelEx3;

    internal NumericUpDown TXTNaghdiYear;

    internal Label Label23;

    internal TextBox TXTNaghdiDesc;

    internal Label lblDateTitle;

    internal TextBoxFa TXTNaghd_Price;

    internal NumericUpDown TXTNaghdiDay;

    internal NumericUpDown TXTNaghdiMonth;

    internal Label LBLNaghd_Price;

    internal Label Label1;

    internal Label LBLNaghdiDate;
    private Panel? pnlReception;
    internal ComboBox CMBCheckBankSegest;
    internal Label Label10;
    internal RadioButton RBAshkhas;

    internal Label Label7;

    internal RadioButton RBPersonal;

    internal TextBox TXTCheck_Number;

    internal Label Label13;

    internal TextBox TXTPoshtnomreh;

    internal Label Label16;

    internal Label Label6;

    internal TextBox TXTCheckHesab;

    internal Label label34;

    internal Label label21;

    internal Label label19;

    internal TextBox txtChequeMSayadiIdentity;

    internal TextBox txtChequeMName;

    internal TextBox txtChequeMNationalCode;
    private Panel? pnlPardakht;
    internal Label label2;
    internal Label label8;
    internal CustomeComboBox CMBCheckSHBank;
    internal NumericUpDown TXTCheckSHNumber;
    internal LinkLabel LBLShowAsnadePardakhtani;
    private UcButtons? BTNSearchBankSuggest;
    private UcButtons? btnChequeShSearchNumber;
    private UcButtons? btnChequeShSearchBank;
    /// <summary>
    /// Holds the suggested banks for CMBCheckBankSegest; that combo also accepts typed text, so a
    /// bank name need not come from this list.
    /// </summary>
    internal BindingSource BankSegestBindingSource;

    private BindingSource? bankBusinessBindingSource;
    private UcButtons? BTNClose;

    private UcButtons? BTNInsert;

    /// <summary>
    /// Attached only to pnlPardakht, so it opens only in pay mode.
    /// </summary>
    internal ContextMenuStrip CMSCheckSH;

    /// <summary>
    /// Uses CheckOnClick; while it is checked, saving in pay mode needs the serial to belong to a
    /// cheque book of the selected bank.
    /// </summary>
    internal ToolStripMenuItem CMSCanPardakhtOutOfDasteCheck;

    internal ToolStripSeparator ToolStripSeparator1;

    internal ToolStripMenuItem CMSCheckSHSave;
    private CheckBox? chbSayadi;

    private PictureBox? picAppendFile;

    /// <summary>
    /// Cast to ReceptionCheckBusiness when Master.Type is Vasol and to PardakhtCheckShBusiness
    /// otherwise, so the caller must pass the subtype that matches the master's type.
    /// </summary>
    public BaseKhazaneDetail Cheque { get; private set; }

    /// <summary>
    /// Master.Type chooses the mode, Master.ChangeStatus New makes the load restore saved combo
    /// selections, and a successful save passes the row to Master.AddToDetList.
    /// </summary>
    public IBaseKhazane Master { get; private set; }

    /// <summary>
    /// Shamsi text year/month/day built by TXTNaghdiDay_ValueChanged without zero padding, for
    /// example 1402/7/5; while it is null or empty SetDateUi leaves the date label alone.
    /// </summary>
    public string? Date { get; private set; }

    /// <summary>
    /// Starts as Cheque.Guid; an empty value is replaced with a new Guid at save time, and receive
    /// mode writes it back to the cheque.
    /// </summary>
    public Guid Guid { get; private set; }

    public IMenuAccess Access { get; private set; }

    /// <summary>
    /// Cheque numbers already in the document; receive mode uses it to ask before accepting a
    /// number that is already listed.
    /// </summary>
    public List<string>? CheckMList { get; private set; }

    /// <summary>
    /// Settings key under which the bank combo's selection is saved and restored, kept apart for
    /// receive and pay mode.
    /// </summary>
    public string BankKey
    {
        get
        {
            if (Master.Type == EnKhazaneMaster.Vasol)
            {
                return "ReceptionCheque_Bank";
            }

            return "PardakhtChequeSh_Bank";
        }
    }

    /// <summary>
    /// Settings key for the cheque-type combo's selection, kept apart for each mode in the same way
    /// as BankKey.
    /// </summary>
    public string ChequeTypeKey
    {
        get
        {
            if (Master.Type == EnKhazaneMaster.Vasol)
            {
                return "ReceptionChequeType";
            }

            return "PardakhtChequeShType";
        }
    }

    /// <summary>
    /// Absolute value of the amount given to the constructor, so -250000 becomes 250000; loading
    /// writes it into the price box last, replacing the price read from the cheque.
    /// </summary>
    public decimal? Price { get; private set; }

    /// <summary>
    /// Shown in the endorsement-number box when the received cheque's PoshtNomreh is 0.
    /// </summary>
    public string? MaxPoshtNomre { get; private set; }

    /// <summary>
    /// Shown as the serial when the received cheque has no Number.
    /// </summary>
    public string? MaxSerial { get; private set; }

    internal Label label3;

    internal CustomeComboBox cmbChequeType;

    /// <summary>
    /// Holds one ChequeTypeModel per EnChequeType; the combo's SelectedValue is that model's short
    /// value, which is why it is cast through short.
    /// </summary>
    internal BindingSource ChequeTypeBindingSource;

    internal CustomeComboBox cmbSandouq;

    internal Label label4;

    /// <summary>
    /// Cash boxes for receive mode; the Guid of the selected one is saved as the cheque's
    /// DebitTafsilGuid.
    /// </summary>
    internal BindingSource SandoghBindingSource;

    /// <summary>
    /// Bank last selected in pay mode for a new master, set by
    /// bankBusinessBindingSource_CurrentChanged before it looks up the next serial.
    /// </summary>
    public BankBusiness? CurrentBank { get; private set; }

    /// <summary>
    /// Runs through Task.Run, so all queries finish before any control is touched. Controls are set
    /// only inside the BeginInvoke lambda, after the loop has seen the handle, because BeginInvoke
    /// needs an existing handle.
    /// </summary>
    private async Task LoadDataAsync()
    {
        // One 60-second token bounds both the wait for the handle and the later UI update; when it
        // expires or the form is disposed, loading stops without filling the controls.
        CancellationToken token = new CancellationTokenSource(60000).Token;
        try
        {
            IEnumerable<SuggestedBankBusiness> seggestionList = await SuggestedBankBusiness.GetAllAsync(ContextGuid,
                true, default, "");

            IEnumerable<BankBusiness> banks = await BankBusiness.GetAllAsync(ContextGuid, system, "", default, true, "");

            IEnumerable<SandoghBusiness> sandouqList =
                await SandoghBusiness.GetAllAsync(ContextGuid, system, "", true, "");

            List<ChequeTypeModel> list = new List<ChequeTypeModel>();
            CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
            // Builds one model per enum value, in enum order, as the items of the cheque-type
            // combo.
            foreach (EnChequeType value2 in Enum.GetValues(typeof(EnChequeType)))
            {
                list.Add(new ChequeTypeModel(value2));
            }

            // The form can still be unshown when the data arrive, so this polls every 100 ms until
            // the handle exists.
            while (IsHandleCreated==false)
            {
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
            }

            if (IsDisposed || token.IsCancellationRequested)
            {
                return;
            }
            // BeginInvoke queues the lambda and returns at once. The lambda is async, so a failure
            // after its first await is caught by its own try block, not by the outer catch.
            BeginInvoke(async () =>
            {
                try
                {
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                    ChequeTypeBindingSource.DataSource = list;
                    SandoghBindingSource.DataSource = sandouqList;
                    // Sayadi controls start disabled; the branches below enable them again
                    // according to the cheque type and identity.
                    chbSayadi.Enabled = false;
                    txtChequeMNationalCode.Enabled =
                        txtChequeMName.Enabled = txtChequeMSayadiIdentity.Enabled = false;

                    if (Master.Type == EnKhazaneMaster.Vasol)
                    {
                        Text = PacketParser.Utilities.GetTranslate("دریافت چک");
                        pnlReception.Visible = true;
                        pnlPardakht.Visible = false;
                        BankSegestBindingSource.DataSource =
                            seggestionList?.ToSortableBindingList(default);
                        ReceptionCheckBusiness check = (ReceptionCheckBusiness)Cheque;
                        // The price box is locked for a received cheque whose Status is anything
                        // other than Daryaftani.
                        if (check.Status != ENUMCheck.Daryaftani)
                        {
                            TXTNaghd_Price.Enabled = false;
                        }

                        CMBCheckBankSegest.Text = check.BankName;
                        TXTCheckHesab.Text = check.HesabNum;
                        TXTCheck_Number.Text = (!string.IsNullOrEmpty(check.Number)) ? check.Number : MaxSerial;
                        if (check.Personal)
                        {
                            RBPersonal.Checked = true;
                        }
                        else
                        {
                            RBAshkhas.Checked = true;
                        }

                        TXTNaghd_Price.Text = check.Price.ToString("N0");
                        // If the cheque's date converts to an empty string, today's date fills the
                        // three date boxes instead.
                        string? txt = Calendar.MiladiToShamsi(check.Date);
                        if (string.IsNullOrEmpty(txt))
                        {
                            txt = Calendar.MiladiToShamsi(DateTime.Now);
                        }

                        TXTNaghdiDay.Value = Calendar.GetDayOfDateSh(txt);
                        TXTNaghdiMonth.Value = Calendar.GetMonthOfDate(txt);
                        TXTNaghdiYear.Value = Calendar.GetYearOfDateSh(txt);
                        if (check.PoshtNomreh != 0L)
                        {
                            TXTPoshtnomreh.Text = check.PoshtNomreh.ToString();
                        }
                        else
                        {
                            TXTPoshtnomreh.Text = MaxPoshtNomre;
                        }

                        TXTNaghdiDesc.Text = check.Description;
                        // Only a non-empty DebitTafsilGuid selects a cash box; when none ends up
                        // selected, the current cashier's SandoghGuid is used if it is set.
                        if (((Guid?)check.DebitTafsilGuid).GetValueOrDefault() != Guid.Empty)
                        {
                            cmbSandouq.SelectedValue = check.DebitTafsilGuid;
                        }

                        if (cmbSandouq.SelectedValue == null && ((Guid?)cashier?.SandoghGuid).GetValueOrDefault() !=
                            Guid.Empty)
                        {
                            cmbSandouq.SelectedValue = cashier.SandoghGuid.Value;
                        }

                        txtChequeMSayadiIdentity.Text = check.SayadiIdentity;
                        txtChequeMNationalCode.Text = check.SayadiNationalCode;
                        txtChequeMName.Text = check.SayadiName;
                        chbSayadi.Checked = check.SayadiRegistered;
                        // Creating MetaData here means the ChequeType reads below, and the write
                        // in BTNInsert_OnClick, always have an object to use.
                        check.MetaData ??= new ReceptionChequeMetaData();
                        cmbChequeType.SelectedValue = (short)check.MetaData.ChequeType;
                        // The Sayadi checkbox is enabled for HoghughEtebari cheques, or for any
                        // cheque that already carries a Sayadi identity.
                        bool canEditSayadi = check.MetaData.ChequeType == EnChequeType.HoghughEtebari ||
                                             !string.IsNullOrEmpty(check.SayadiIdentity);
                        chbSayadi.Enabled = canEditSayadi;

                        // HoghughEtebari enables national code, name and identity,
                        // HoghughAshkhasSadereh enables only the identity, and every other type
                        // enables none; cmbChequeType_SelectedValueChanged applies the same field
                        // rule.
                        if (check.MetaData.ChequeType == EnChequeType.HoghughEtebari)
                        {
                            txtChequeMNationalCode.Enabled =
                                txtChequeMName.Enabled = txtChequeMSayadiIdentity.Enabled = true;
                        }
                        else if (check.MetaData.ChequeType == EnChequeType.HoghughAshkhasSadereh)
                        {
                            txtChequeMNationalCode.Enabled = txtChequeMName.Enabled = false;
                            txtChequeMSayadiIdentity.Enabled = true;
                        }
                        else
                        {
                            txtChequeMNationalCode.Enabled =
                                txtChequeMName.Enabled = txtChequeMSayadiIdentity.Enabled = false;
                        }
                    }
                    else
                    {
                        Text = PacketParser.Utilities.GetTranslate("پرداخت چک شخصی");
                        pnlReception.Visible = false;
                        pnlPardakht.Visible = true;
                        bankBusinessBindingSource.DataSource = banks?.ToSortableBindingList(default);
                        PardakhtCheckShBusiness check2 = (PardakhtCheckShBusiness)Cheque;
                        // Rebuilds DateSaresid from year, month and day alone so that its time of
                        // day does not reach the Shamsi conversion.
                        string? txt2 = Calendar.MiladiToShamsi(new DateTime(check2.DateSaresid.Year, check2.DateSaresid.Month, check2.DateSaresid.Day));
                        TXTNaghdiDay.Value = Calendar.GetDayOfDateSh(txt2);
                        TXTNaghdiMonth.Value = Calendar.GetMonthOfDate(txt2);
                        TXTNaghdiYear.Value = Calendar.GetYearOfDateSh(txt2);
                        // With no bank stored on the cheque, the first bank in the list is chosen,
                        // provided the list has any.
                        if (check2.BankTafsilGuid == Guid.Empty && banks?.Any() == true)
                        {
                            CMBCheckSHBank.SelectedIndex = 0;
                        }
                        else
                        {
                            CMBCheckSHBank.SelectedValue = check2.BankTafsilGuid;
                        }

                        // The stored Number text becomes the numeric serial, or 0 when it cannot
                        // be parsed.
                        TXTCheckSHNumber.Value = PacketParser.Utilities.ParseToDecimal(check2.Number, decimal.Zero, 0);
                        TXTNaghd_Price.Text = check2.Price.ToString();
                        txtChequeMNationalCode.Text = check2.SayadiNationalCode;
                        txtChequeMName.Text = check2.SayadiName ?? "";
                        txtChequeMSayadiIdentity.Text = check2.SayadiIdentity ?? "";
                        TXTNaghdiDesc.Text = check2.RowDesc ?? "";
                        chbSayadi.Checked = check2.SayadiRegistered;
                        check2.MetaData ??= new PardakhtChequeShMetaData();
                        cmbChequeType.SelectedValue = (short)check2.MetaData.ChequeType;
                        // Same enabling rule for the checkbox as in receive mode, applied to the
                        // paid cheque.
                        bool canEditSayadi2 = check2.MetaData.ChequeType == EnChequeType.HoghughEtebari ||
                                              !string.IsNullOrEmpty(check2.SayadiIdentity);
                        chbSayadi.Enabled = canEditSayadi2;

                        if (check2.MetaData.ChequeType == EnChequeType.HoghughEtebari)
                        {
                            txtChequeMNationalCode.Enabled =
                                txtChequeMName.Enabled = txtChequeMSayadiIdentity.Enabled = true;
                        }
                        else if (check2.MetaData.ChequeType == EnChequeType.HoghughAshkhasSadereh)
                        {
                            txtChequeMNationalCode.Enabled = txtChequeMName.Enabled = false;
                            txtChequeMSayadiIdentity.Enabled = true;
                        }
                        else
                        {
                            txtChequeMNationalCode.Enabled =
                                txtChequeMName.Enabled = txtChequeMSayadiIdentity.Enabled = false;
                        }
                    }

                    // For a new master the saved bank and cheque-type selections override whatever
                    // the branches above selected.
                    if (Master.ChangeStatus == EntityChangeSt.New)
                    {
                        await CMBCheckSHBank.SetSelectedValueAsync(ContextGuid, BankKey);
                        await cmbChequeType.SetSelectedValueAsync(ContextGuid, ChequeTypeKey);
                    }

                    // Runs in both modes, so the box ends up showing the constructor's amount and
                    // not the cheque's own price.
                    TXTNaghd_Price.Text = Price.ToString() ?? "0";
                }
                catch (Exception ex) when (ex is not ThreadAbortException)
                {
                    Log.Error(ex, "");
                }

                // Outside the try block, so the date label is refreshed even when filling the
                // controls failed.
                SetDateUi();
            });
        }
        catch (Exception ex3) when (ex3 is not ThreadAbortException)
        {
            Log.Error(ex3, "");
        }
    }

    /// <summary>
    /// Selects the day text and, once Date is set, shows that date in Farsi long form by converting
    /// the Shamsi text to Gregorian and back.
    /// </summary>
    private void SetDateUi()
    {
        try
        {
            // Selecting the whole day text lets the next keystroke replace it.
            TXTNaghdiDay.Select(0, TXTNaghdiDay.Text.Length);
            if (string.IsNullOrEmpty(Date))
            {
                return;
            }

            LBLNaghdiDate.ForeColor = Color.Blue;
            LBLNaghdiDate.Text = Calendar.MiladitoShamsiFarsi(Calendar.ShamsiToMiladi(Date));
        }
        catch (Exception ex) when (ex is not ThreadAbortException)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Reloads the pay-mode bank list after the bank dialog closes. Invoke waits until the update
    /// has run, so the caller's next lines see the new list and its default selection.
    /// </summary>
    private async Task LoadBankAsync(CancellationToken token)
    {
        try
        {
            IEnumerable<BankBusiness> banks = await BankBusiness.GetAllAsync(ContextGuid, system, "", default, true, "");
            CashierBusiness currentCashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
            while (IsHandleCreated==false)
            {
                await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
            }
            if (IsDisposed || token.IsCancellationRequested)
            {
                return;
            }
            Invoke(() =>
            {
                try
                {
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                    bankBusinessBindingSource.DataSource = banks?.ToSortableBindingList(default);
                    // A non-empty BankGuid1 of the current cashier is preferred; otherwise the
                    // first bank is selected.
                    if (CMBCheckSHBank.Items.Count >= 1)
                    {
                        if (((Guid?)currentCashier.BankGuid1).GetValueOrDefault() != Guid.Empty)
                        {
                            CMBCheckSHBank.SelectedValue = currentCashier.BankGuid1;
                        }
                        else
                        {
                            CMBCheckSHBank.SelectedIndex = 0;
                        }
                    }
                }
                catch (Exception exception) when(exception is not ThreadAbortException)
                {
                    Log.Error(exception, "");
                }
            });
        }
        catch (Exception ex2) when (ex2 is not ThreadAbortException)
        {
            Log.Error(ex2, "");
        }
    }

    /// <summary>
    /// price must not be null, since its absolute value is taken right away. Data loading starts
    /// here, before the form is shown, which is why LoadDataAsync waits for a window handle.
    /// </summary>
    public frmChequeSh(string contextGuid, BaseKhazaneDetail _obj, IBaseKhazane _master,
        IMenuAccess _menu, List<string> _listCheque, decimal? price, string poshtNomre, string serial) : base(
        contextGuid)
    {
        try
        {
            InitializeComponent();
            Cheque = _obj;
            Master = _master;
            Guid = Cheque.Guid;
            Access = _menu;
            CheckMList = _listCheque;
            Price = Math.Abs(price.Value);
            MaxPoshtNomre = poshtNomre;
            MaxSerial = serial;
            new System.Windows.Forms.ToolTip().SetToolTip(picAppendFile, PacketParser.Utilities.GetTranslate("الصاق تصویر چک"));

            // The Waiter shows the loading message while LoadDataAsync runs and is given
            // TXTNaghdiDay.
            new Waiter(PacketParser.Utilities.GetTranslate("درحال بارگذاری اطلاعات ..."), this, Task.Run(LoadDataAsync), false,
                EnWaiterType.WithoutControls, TXTNaghdiDay);
        }
        catch (Exception ex) when (ex is not ThreadAbortException)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Lets the user pick a suggested bank and copies its name and account number into the receive
    /// fields; F2 also starts it through frmChequeSh_KeyDown.
    /// </summary>
    private void BTNSearchBankSuggest_OnClick(object sender, EventArgs e)
    {
        try
        {
            FRMBankCheck fRMBankCheck = new FRMBankCheck(ContextGuid);
            this.CheckVisibility();
            if (fRMBankCheck.ShowDialog(this) == DialogResult.OK && fRMBankCheck.Current is not null)
            {
                CMBCheckBankSegest.Text = fRMBankCheck.Current.BankName;
                TXTCheckHesab.Text = fRMBankCheck.Current.AccountNo;
            }
        }
        catch (Exception ex) when (ex is not ThreadAbortException)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// The current selection is saved first because LoadBankAsync resets it to the cashier's bank
    /// or the first bank. That selection is then put back, and a bank chosen in the dialog with OK
    /// replaces it.
    /// </summary>
    private async void btnChequeShSearchBank_OnClick(object sender, EventArgs e)
    {
        try
        {
            var guid = CMBCheckSHBank.SelectedValue;
            CMBCheckSHBank.Focus();
            FrmBankHesabMain frm =
                new FrmBankHesabMain(ContextGuid, Access, isSelectFormMode: true, viewLog: false);
            this.CheckVisibility();
            frm.ShowDialog(this);
            await LoadBankAsync(new CancellationTokenSource(60000).Token);
            if (guid!=null)
            {
                CMBCheckSHBank.SelectedValue = guid;
            }

            if (frm.DialogResult == DialogResult.OK)
            {
                CMBCheckSHBank.SelectedValue = frm.SelectedGuid;
            }
        }
        catch (Exception ex) when (ex is not ThreadAbortException)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Needs a selected bank, whose cheque book is what the dialog lists. OK copies the chosen
    /// serial and tabs on; any other result puts focus back on the serial box.
    /// </summary>
    private void btnChequeShSearchNumber_OnClick(object sender, EventArgs e)
    {
        try
        {
            if (CMBCheckSHBank.SelectedValue == null)
            {
                return;
            }

            FRMDasteCheckMain fRMDasteCheckMain = new FRMDasteCheckMain(ContextGuid,
                (Guid)CMBCheckSHBank.SelectedValue, Access);
            this.CheckVisibility();
            if (fRMDasteCheckMain.ShowDialog(this) == DialogResult.OK)
            {
                TXTCheckSHNumber.Value = fRMDasteCheckMain.Serial;
                SendKeys.Send("{Tab}");
            }
            else
            {
                TXTCheckSHNumber.Focus();
            }

            fRMDasteCheckMain.Dispose();
        }
        catch (Exception ex) when (ex is not ThreadAbortException)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Shows the payable documents dialog modally and disposes it after it closes.
    /// </summary>
    private void LBLShowAsnadePardakhtani_LinkClicked(object? sender, LinkLabelLinkClickedEventArgs e)
    {
        try
        {
            FRMBedehiTalab fRMBedehiTalab = new FRMBedehiTalab(ContextGuid, Access);
            this.CheckVisibility();
            fRMBedehiTalab.ShowDialog(this);
            fRMBedehiTalab.Dispose();
        }
        catch (Exception ex) when (ex is not ThreadAbortException)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Handles ValueChanged for the day, month and year boxes alike, so any change rebuilds Date
    /// from all three and refreshes the label.
    /// </summary>
    private void TXTNaghdiDay_ValueChanged(object sender, EventArgs e)
    {
        try
        {
            Date =
                $"{(int)TXTNaghdiYear.Value}/{(int)TXTNaghdiMonth.Value}/{(int)TXTNaghdiDay.Value}";
            SetDateUi();
        }
        catch (Exception ex) when (ex is not ThreadAbortException)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Spells the numeric value of the price box in words and appends the rial suffix; it also runs
    /// when loading sets the text.
    /// </summary>
    private void TXTNaghd_Price_TextChanged(object sender, EventArgs e)
    {
        LBLNaghd_Price.Text = PacketParser.Utilities.AdadToHoroof(TXTNaghd_Price.Value) +
                              " ریال ";
    }

    /// <summary>
    /// KeyPreview is on, so the form sees keys before the focused control, and KeyManagment handles
    /// them first. Enter in the description saves unless Ctrl is held and stops there; Enter
    /// anywhere else sends Tab. F5 saves, Esc closes with Cancel and F2 opens the suggested-bank
    /// picker.
    /// </summary>
    private async void frmChequeSh_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            KeyManagment keyManagment = new KeyManagment(ContextGuid, this, 0);
            await keyManagment.PressAsync(e);
            if (e.KeyCode == Keys.Return)
            {
                if (TXTNaghdiDesc.Focused)
                {
                    if (!e.Control)
                    {
                        BTNInsert.PerformClick();
                    }

                    return;
                }

                SendKeys.Send("{Tab}");
            }

            if (e.KeyCode == Keys.F5)
            {
                BTNInsert.PerformClick();
            }
            else
            {
                if (e.KeyCode == Keys.Escape)
                {
                    DialogResult = DialogResult.Cancel;
                    Close();
                }

                if (e.KeyCode == Keys.F2)
                {
                    BTNSearchBankSuggest.PerformClick();
                }
            }
        }
        catch (Exception ex) when (ex is not ThreadAbortException)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Closes with Cancel without touching Cheque or Master.
    /// </summary>
    private void BTNClose_OnClick(object sender, EventArgs e)
    {
        try
        {
            DialogResult = DialogResult.Cancel;
            Close();
            Dispose();
        }
        catch (Exception ex) when (ex is not ThreadAbortException)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Problems accumulate in returnedSaveFuncInfo, and every return passes through the finally
    /// block. Errors are shown and the form stays open; a warning, set when the user declines a
    /// repeated number, ends with Cancel; otherwise the row goes to the master and the form closes
    /// with OK.
    /// </summary>
    private async void BTNInsert_OnClick(object sender, EventArgs e)
    {
        ReturnedSaveFuncInfo returnedSaveFuncInfo = new ReturnedSaveFuncInfo();
        try
        {
            try
            {
                if (Guid == Guid.Empty)
                {
                    Guid = Guid.NewGuid();
                }

                // A price that is zero, negative or unparseable adds an error, but checking goes
                // on so that all errors are reported together.
                if (PacketParser.Utilities.ParseToDecimal(TXTNaghd_Price.Text, decimal.Zero, 0) <= decimal.Zero)
                {
                    returnedSaveFuncInfo.AddError(system,
                        PacketParser.Utilities.GetTranslate("مبلغ را وارد کنید"),
                        "",
                        "BTNInsert_OnClick", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Khazane\\frmChequeSh.cs", 364, null);
                }

                // Built from the three boxes as year/month/day and converted to Gregorian for
                // whichever date field the mode uses.
                string date = $"{TXTNaghdiYear.Value}/{TXTNaghdiMonth.Value}/{TXTNaghdiDay.Value}";

                if (Master.Type == EnKhazaneMaster.Vasol)
                {
                    // An error is added only when the bank name has neither a list selection nor
                    // typed text.
                    if (CMBCheckBankSegest.SelectedValue == null && string.IsNullOrEmpty(CMBCheckBankSegest.Text))
                    {
                        returnedSaveFuncInfo.AddError(PacketParser.Utilities.GetTranslate("نام بانک را انتخاب کنید"), "", "BTNInsert_OnClick", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Khazane\\frmChequeSh.cs", 369, null);
                    }

                    if (TXTCheck_Number.Text.Trim() == "")
                    {
                        returnedSaveFuncInfo.AddError(system, PacketParser.Utilities.GetTranslate("لطفا سریال چک را وارد کنید ."), "", "BTNInsert_OnClick", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Khazane\\frmChequeSh.cs", 371, null);
                    }

                    #region شماره چک

                    // Removes the row's current number, and any copies of it, so that saving an
                    // edited cheque with an unchanged number does not count itself as a repeat.
                    var oldNumber = ((ReceptionCheckBusiness)Cheque).Number;
                    CheckMList = CheckMList?.Where(q => q != oldNumber).ToList();

                    // Grouping gives one prompt per distinct number; if the typed serial matches
                    // one and the user answers No, saving stops with a warning.
                    if (CheckMList?.GroupBy((string q) => q).ToList() is List<IGrouping<string, string>> list && list.Any())
                        foreach (var item in list)
                        {
                            if (TXTCheck_Number.Text == item.Key &&
                                System.Windows.Forms.MessageBox.Show(
                                    PacketParser.Utilities.GetTranslate("این شماره چک یکبار اضافه شده است مایل به افزودن مجدد هستید؟"),
                                    PacketParser.Utilities.GetTranslate("پیغام سیستم"), System.Windows.Forms.MessageBoxButtons.YesNo,
                                    System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1,
                                    System.Windows.Forms.MessageBoxOptions.RightAlign) == System.Windows.Forms.DialogResult.No)
                            {
                                returnedSaveFuncInfo.AddWarning("DialogResult is Cancel", "", "BTNInsert_OnClick", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Khazane\\frmChequeSh.cs", 380);
                                return;
                            }
                        }

                    #endregion

                    ((ReceptionCheckBusiness)Cheque).Guid = Guid;
                    ((ReceptionCheckBusiness)Cheque).SayadiName = txtChequeMName.Text;
                    ((ReceptionCheckBusiness)Cheque).SayadiNationalCode = txtChequeMNationalCode.Text;
                    ((ReceptionCheckBusiness)Cheque).SayadiIdentity = txtChequeMSayadiIdentity.Text;
                    ((ReceptionCheckBusiness)Cheque).Description = TXTNaghdiDesc.Text;
                    ((ReceptionCheckBusiness)Cheque).PoshtNomreh = PacketParser.Utilities.ParseToLong(TXTPoshtnomreh.Text, 0L);
                    ((ReceptionCheckBusiness)Cheque).Personal = RBPersonal.Checked;

                    ((ReceptionCheckBusiness)Cheque).HesabNum = TXTCheckHesab.Text;
                    ((ReceptionCheckBusiness)Cheque).SetPrice(system, PacketParser.Utilities.ParseToDecimal(TXTNaghd_Price.Text, decimal.Zero, 0));
                    ((ReceptionCheckBusiness)Cheque).BankName = PacketParser.Text.FixString(CMBCheckBankSegest.Text);
                    ((ReceptionCheckBusiness)Cheque).Number = TXTCheck_Number.Text;
                    ((ReceptionCheckBusiness)Cheque).Date = Calendar.ShamsiToMiladi(date);
                    ((ReceptionCheckBusiness)Cheque).SayadiRegistered = chbSayadi.Checked;
                    ((ReceptionCheckBusiness)Cheque).MetaData ??= new ReceptionChequeMetaData();
                    ((ReceptionCheckBusiness)Cheque).MetaData.ChequeType = (EnChequeType)(short)cmbChequeType.SelectedValue;
                    ((ReceptionCheckBusiness)Cheque).DebitTafsilGuid = (Guid)cmbSandouq.SelectedValue;
                    // Validation errors stop the save here, after the values above have already
                    // been copied into Cheque.
                    if (returnedSaveFuncInfo.HasError)
                    {
                        return;
                    }

                    // When the check reports matching cheques, the dialog is shown; Cancel there
                    // stops the save with a warning.
                    var frm = new FRMCheckTekrari(ContextGuid, ((ReceptionCheckBusiness)Cheque).Number, Cheque.Guid, Access);
                    if (frm.Count > 0)
                    {
                        TXTCheck_Number.Focus();
                        this.CheckVisibility();
                        if (frm.ShowDialog(this) == DialogResult.Cancel)
                        {
                            returnedSaveFuncInfo.AddWarning("DialogResult is Cancel", "", "BTNInsert_OnClick", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Khazane\\frmChequeSh.cs", 408);
                            return;
                        }
                    }

                    frm.Dispose();
                    // Looks up the suggested bank by its normalized name and creates one when none
                    // exists; the new record takes the name, the account number and the serial in
                    // ShobeCode. It is saved in either case.
                    SuggestedBankBusiness suggestedBankBusiness =
                        await SuggestedBankBusiness.GetAsync(ContextGuid,
                            PacketParser.Text.FixString(CMBCheckBankSegest.Text));
                    if (suggestedBankBusiness == null)
                    {
                        suggestedBankBusiness = new SuggestedBankBusiness(ContextGuid)
                        {
                            Guid = Guid.NewGuid(),
                            Modified = DateTime.Now,
                            BankName = PacketParser.Text.FixString(CMBCheckBankSegest.Text),
                            AccountNo = TXTCheckHesab.Text,
                            ShobeCode = TXTCheck_Number.Text
                        };
                    }

                    returnedSaveFuncInfo.AddReturnedValue(await suggestedBankBusiness.SaveAsync(default, true, 10));
                }
                else
                {
                    // In pay mode the serial must be above zero, and a missing or empty bank ends
                    // validation at once.
                    if (TXTCheckSHNumber.Value <= decimal.Zero)
                    {
                        returnedSaveFuncInfo.AddError(system, PacketParser.Utilities.GetTranslate("لطفا سریال چک را وارد کنید ."), "", "BTNInsert_OnClick", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Khazane\\frmChequeSh.cs", 427, null);
                    }

                    if (CMBCheckSHBank.SelectedValue == null || (Guid)CMBCheckSHBank.SelectedValue == Guid.Empty)
                    {
                        returnedSaveFuncInfo.AddError(EnSystem.AccountingAndCommerce, PacketParser.Utilities.GetTranslate("بانک مشخص نشده است"), "", "BTNInsert_OnClick", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Khazane\\frmChequeSh.cs", 428, null);
                        return;
                    }

                    // Looks up the cheque book by serial and bank. With the restricting menu item
                    // checked, a missing book, or one for another bank, adds an error.
                    ChequeBookBusiness chequeBookBusiness = await ChequeBookBusiness.GetAsync(ContextGuid, TXTCheckSHNumber.Value.ToString(), (Guid)CMBCheckSHBank.SelectedValue);
                    if (CMSCanPardakhtOutOfDasteCheck.Checked && chequeBookBusiness?.BankGuid != (Guid)CMBCheckSHBank.SelectedValue)
                    {
                        string Message = PacketParser.Utilities.GetTranslate("سریال وارد شده در دسته چک وجود ندارد \r\n") + PacketParser.Utilities.GetTranslate("جهت رفع این خطا، روی صفحه پرداخت چک شخصی راست کلیک نموده و گزینه چک پرداختنی خارج از سریال دسته چک پذیرفته نشود را غیرفعال نمایید");
                        returnedSaveFuncInfo.AddError(system, Message, "", "BTNInsert_OnClick", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Khazane\\frmChequeSh.cs", 434, null);
                    }

                    if (returnedSaveFuncInfo.HasError)
                    {
                        return;
                    }

                    ((PardakhtCheckShBusiness)Cheque).RowDesc = PacketParser.Text.FixString(TXTNaghdiDesc.Text) ?? "";
                    ((PardakhtCheckShBusiness)Cheque).SayadiIdentity = PacketParser.Text.FixString(txtChequeMSayadiIdentity.Text) ?? "";
                    ((PardakhtCheckShBusiness)Cheque).SayadiName = PacketParser.Text.FixString(txtChequeMName.Text)?.Trim() ?? "";
                    ((PardakhtCheckShBusiness)Cheque).SayadiNationalCode = txtChequeMNationalCode.Text ?? "";
                    ((BaseKhazaneDetail)(PardakhtCheckShBusiness)Cheque).MasterGuid = ((IHasJustGuid)Master).Guid;
                    ((PardakhtCheckShBusiness)Cheque).DateSaresid = Calendar.ShamsiToMiladi(date);
                    ((PardakhtCheckShBusiness)Cheque).SetPrice(system, PacketParser.Utilities.ParseToDecimal(TXTNaghd_Price.Text, decimal.Zero, 0));
                    ((PardakhtCheckShBusiness)Cheque).Number = TXTCheckSHNumber.Value.ToString();
                    ((PardakhtCheckShBusiness)Cheque).BankTafsilGuid = (Guid)CMBCheckSHBank.SelectedValue;
                    ((PardakhtCheckShBusiness)Cheque).SayadiRegistered = chbSayadi.Checked;
                    ((PardakhtCheckShBusiness)Cheque).CreditMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein10;
                    ((PardakhtCheckShBusiness)Cheque).CreditTafsilGuid = (Guid)CMBCheckSHBank.SelectedValue;
                    ((PardakhtCheckShBusiness)Cheque).MetaData ??= new PardakhtChequeShMetaData();
                    ((PardakhtCheckShBusiness)Cheque).MetaData.ChequeType = (EnChequeType)(short)cmbChequeType.SelectedValue;
                    // The same repeated-number check as in receive mode, on the pay cheque's
                    // number; the dialog is disposed on each path.
                    var frm2 = new FrmCheckTekrari(ContextGuid,
                        ((PardakhtCheckShBusiness)Cheque).Number
                        , Cheque.Guid, Access);
                    if (frm2.Count > 0)
                    {
                        this.CheckVisibility();
                        if (frm2.ShowDialog(this) == DialogResult.Cancel)
                        {
                            returnedSaveFuncInfo.AddWarning("DialogResult is Cancel", "", "BTNInsert_OnClick", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Khazane\\frmChequeSh.cs", 460);
                            frm2.Dispose();
                            return;
                        }
                    }

                    frm2.Dispose();
                }

                // Runs after either branch, so in receive mode the hidden bank combo's selection
                // is saved too. The bank combo is saved with the Pardakht model and the
                // cheque-type combo with the Reception model.
                CustomeComoBoxModel pardakhtModel =
                    new CustomeComoBoxModel(EnDataType.Pardakht);
                CustomeComoBoxModel receptionModel =
                    new CustomeComoBoxModel(EnDataType.Reception);
                returnedSaveFuncInfo.AddReturnedValue(await CMBCheckSHBank.SaveSelecetdValueAsync(
                    ContextGuid, BankKey, pardakhtModel));
                returnedSaveFuncInfo.AddReturnedValue(await cmbChequeType.SaveSelecetdValueAsync(
                    ContextGuid, ChequeTypeKey, receptionModel));
            }
            catch (Exception ex) when (ex is not ThreadAbortException)
            {
                Log.Error(ex, "");
                returnedSaveFuncInfo.AddReturnedValue(ex, "", "BTNInsert_OnClick", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Khazane\\frmChequeSh.cs", 477);
            }
        }
        finally
        {
            // Runs after every return above, so the outcome depends only on whether errors or
            // warnings were collected.
            if (returnedSaveFuncInfo.HasError)
            {
                var result = await this.ShowReturnedSavedFuncInfoAsync(returnedSaveFuncInfo, "پیغام سیستم",
                    "BTNInsert_OnClick", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Khazane\\frmChequeSh.cs");
            }
            else if (returnedSaveFuncInfo.HasWarning)
            {
                DialogResult = DialogResult.Cancel;
            }
            else
            {
                Master.AddToDetList(Cheque, system);
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }

    /// <summary>
    /// Shared Enter handler of the date boxes; it selects all their text so that typing replaces
    /// the value.
    /// </summary>
    private void TXTNaghdiDay_Enter(object sender, EventArgs e)
    {
        try
        {
            if (sender is NumericUpDown numericUpDown)
            {
                numericUpDown.Select(0, numericUpDown.Text.Length);
            }
        }
        catch (Exception ex) when (ex is not ThreadAbortException)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Reapplies the Sayadi field rule when the cheque type changes; here the checkbox is enabled
    /// only for HoghughAshkhasSadereh.
    /// </summary>
    private void cmbChequeType_SelectedValueChanged(object sender, EventArgs e)
    {
        try
        {
            if (cmbChequeType.SelectedValue == null)
            {
                return;
            }

            EnChequeType enChequeType = (EnChequeType)(short)cmbChequeType.SelectedValue;
            chbSayadi.Enabled = enChequeType == EnChequeType.HoghughAshkhasSadereh;
            if (enChequeType == EnChequeType.HoghughEtebari)
            {
                txtChequeMNationalCode.Enabled =
                    txtChequeMName.Enabled = txtChequeMSayadiIdentity.Enabled = true;
            }
            else if (enChequeType == EnChequeType.HoghughAshkhasSadereh)
            {
                txtChequeMNationalCode.Enabled = txtChequeMName.Enabled = false;
                txtChequeMSayadiIdentity.Enabled = true;
            }
            else
            {
                txtChequeMNationalCode.Enabled =
                    txtChequeMName.Enabled = txtChequeMSayadiIdentity.Enabled = false;
            }
        }
        catch (Exception ex) when (ex is not ThreadAbortException)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// In pay mode, leaving the price box moves focus to the bank combo.
    /// </summary>
    private void TXTNaghd_Price_Leave(object? sender, EventArgs e)
    {
        try
        {
            if (Master.Type == EnKhazaneMaster.Pardakht)
            {
                CMBCheckSHBank.Focus();
            }
        }
        catch (Exception ex) when (ex is not ThreadAbortException)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// In pay mode, leaving the serial box moves focus to the cheque-type combo.
    /// </summary>
    private void TXTCheckSHNumber_Leave(object sender, EventArgs e)
    {
        try
        {
            if (Master.Type == EnKhazaneMaster.Pardakht)
            {
                cmbChequeType.Focus();
            }
        }
        catch (Exception ex) when (ex is not ThreadAbortException)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Runs only in pay mode for a new master. It suggests the smallest serial of the selected
    /// bank's cheque books that is not yet issued: with 101 and 102 issued and 103 and 104 free it
    /// sets 103, and with every serial issued it sets 0.
    /// </summary>
    private async void bankBusinessBindingSource_CurrentChanged(object? sender, EventArgs e)
    {
        try
        {
            if (Master.Type == EnKhazaneMaster.Vasol || Master.ChangeStatus != EntityChangeSt.New)
            {
                return;
            }

            CurrentBank = ((BankBusiness)bankBusinessBindingSource.Current);
            if (CurrentBank == null)
            {
                return;
            }

            var chequeBooks = await ChequeBookBusiness.GetAllAsync(ContextGuid, CurrentBank.Guid);
            if (chequeBooks != null)
            {
                if (chequeBooks?.Any() == true)
                {
                    int? value = chequeBooks?.Where(q => !q.IsSaderShode).OrderBy(q => q.Serial)
                        .FirstOrDefault()?.Serial;
                    TXTCheckSHNumber.Value = value ?? 0;
                }
            }
        }
        catch (Exception ex) when (ex is not ThreadAbortException)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// The picture is disabled while the attachment dialog is open so that repeated clicks do
    /// nothing, and the finally block enables it again.
    /// </summary>
    private async void picAppendFile_Click(object sender, EventArgs e)
    {
        try
        {
            if (!picAppendFile.Enabled)
            {
                return;
            }

            picAppendFile.Enabled = false;
            var form = await frmFileInfo.GetChequeFactoryAsync(ContextGuid, Cheque);
            form.ShowDialog(this);
        }
        catch (Exception ex) when (ex is not ThreadAbortException)
        {
            Log.Error(ex, "");
        }
        finally
        {
            picAppendFile.Enabled = true;
        }
    }

    /// <summary>
    /// Disposes the designer components container, which owns the binding sources and the context
    /// menu, then hands off to the base.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Lays out both mode panels and wires the handlers. Day, month and year share one ValueChanged
    /// and one Enter handler, with ranges 1–31, 1–12 and 1370–1500. Changing
    /// bankBusinessBindingSource's current item triggers the serial suggestion, and KeyPreview lets
    /// the form's KeyDown see keys first.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        panelEx3 = new PanelEx();
        picAppendFile = new PictureBox();
        cmbChequeType = new CustomeComboBox();
        ChequeTypeBindingSource = new BindingSource(components);
        chbSayadi = new CheckBox();
        pnlReception = new Panel();
        cmbSandouq = new CustomeComboBox();
        SandoghBindingSource = new BindingSource(components);
        BTNSearchBankSuggest = new UcButtons();
        CMBCheckBankSegest = new ComboBox();
        BankSegestBindingSource = new BindingSource(components);
        label4 = new Label();
        Label10 = new Label();
        RBAshkhas = new RadioButton();
        Label7 = new Label();
        TXTPoshtnomreh = new TextBox();
        Label6 = new Label();
        RBPersonal = new RadioButton();
        Label16 = new Label();
        TXTCheckHesab = new TextBox();
        Label13 = new Label();
        TXTCheck_Number = new TextBox();
        TXTNaghdiYear = new NumericUpDown();
        Label23 = new Label();
        TXTNaghdiDesc = new TextBox();
        lblDateTitle = new Label();
        TXTNaghd_Price = new TextBoxFa();
        TXTNaghdiDay = new NumericUpDown();
        TXTNaghdiMonth = new NumericUpDown();
        LBLNaghd_Price = new Label();
        Label1 = new Label();
        label34 = new Label();
        LBLNaghdiDate = new Label();
        label3 = new Label();
        label19 = new Label();
        label21 = new Label();
        txtChequeMSayadiIdentity = new TextBox();
        txtChequeMName = new TextBox();
        txtChequeMNationalCode = new TextBox();
        pnlPardakht = new Panel();
        CMSCheckSH = new ContextMenuStrip(components);
        CMSCanPardakhtOutOfDasteCheck = new ToolStripMenuItem();
        ToolStripSeparator1 = new ToolStripSeparator();
        CMSCheckSHSave = new ToolStripMenuItem();
        btnChequeShSearchNumber = new UcButtons();
        btnChequeShSearchBank = new UcButtons();
        LBLShowAsnadePardakhtani = new LinkLabel();
        TXTCheckSHNumber = new NumericUpDown();
        CMBCheckSHBank = new CustomeComboBox();
        bankBusinessBindingSource = new BindingSource(components);
        label2 = new Label();
        label8 = new Label();
        BTNClose = new UcButtons();
        BTNInsert = new UcButtons();
        panelEx3.SuspendLayout();
        ((ISupportInitialize)picAppendFile).BeginInit();
        ((ISupportInitialize)ChequeTypeBindingSource).BeginInit();
        pnlReception.SuspendLayout();
        ((ISupportInitialize)SandoghBindingSource).BeginInit();
        ((ISupportInitialize)BankSegestBindingSource).BeginInit();
        ((ISupportInitialize)TXTNaghdiYear).BeginInit();
        ((ISupportInitialize)TXTNaghdiDay).BeginInit();
        ((ISupportInitialize)TXTNaghdiMonth).BeginInit();
        pnlPardakht.SuspendLayout();
        CMSCheckSH.SuspendLayout();
        ((ISupportInitialize)TXTCheckSHNumber).BeginInit();
        ((ISupportInitialize)bankBusinessBindingSource).BeginInit();
        SuspendLayout();
        // 
        // panelEx3
        // 
        panelEx3.CanvasColor = Color.Transparent;
        panelEx3.Controls.Add(picAppendFile);
        panelEx3.Controls.Add(cmbChequeType);
        panelEx3.Controls.Add(chbSayadi);
        panelEx3.Controls.Add(pnlReception);
        panelEx3.Controls.Add(TXTNaghdiYear);
        panelEx3.Controls.Add(Label23);
        panelEx3.Controls.Add(TXTNaghdiDesc);
        panelEx3.Controls.Add(lblDateTitle);
        panelEx3.Controls.Add(TXTNaghd_Price);
        panelEx3.Controls.Add(TXTNaghdiDay);
        panelEx3.Controls.Add(TXTNaghdiMonth);
        panelEx3.Controls.Add(LBLNaghd_Price);
        panelEx3.Controls.Add(Label1);
        panelEx3.Controls.Add(label34);
        panelEx3.Controls.Add(LBLNaghdiDate);
        panelEx3.Controls.Add(label3);
        panelEx3.Controls.Add(label19);
        panelEx3.Controls.Add(label21);
        panelEx3.Controls.Add(txtChequeMSayadiIdentity);
        panelEx3.Controls.Add(txtChequeMName);
        panelEx3.Controls.Add(txtChequeMNationalCode);
        panelEx3.DisabledBackColor = Color.Empty;
        panelEx3.Location = new Point(2, 2);
        panelEx3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        panelEx3.Name = "panelEx3";
        panelEx3.Size = new Size(446, 536);
        panelEx3.Style.BackColor1.Color = Color.White;
        panelEx3.Style.BackColor2.Color = Color.White;
        panelEx3.Style.Border = eBorderType.SingleLine;
        panelEx3.Style.BorderColor.Color = Color.FromArgb(65, 81, 220);
        panelEx3.Style.BorderWidth = 2;
        panelEx3.Style.CornerDiameter = 10;
        panelEx3.Style.CornerType = eCornerType.Rounded;
        panelEx3.TabIndex = 0;
        // 
        // picAppendFile
        // 
        picAppendFile.Cursor = Cursors.Hand;
        picAppendFile.Image = Resources.AppendFile;
        picAppendFile.Location = new Point(9, 302);
        picAppendFile.Name = "picAppendFile";
        picAppendFile.Size = new Size(34, 32);
        picAppendFile.SizeMode = PictureBoxSizeMode.Zoom;
        picAppendFile.TabIndex = 70;
        picAppendFile.TabStop = false;
        picAppendFile.Click += new EventHandler(picAppendFile_Click);
        // 
        // cmbChequeType
        // 
        cmbChequeType.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        cmbChequeType.Cursor = Cursors.Hand;
        cmbChequeType.DataSource = ChequeTypeBindingSource;
        cmbChequeType.DisplayMember = "ChequeTypeStr";
        cmbChequeType.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbChequeType.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        cmbChequeType.FormattingEnabled = true;
        cmbChequeType.Location = new Point(14, 274);
        cmbChequeType.Name = "cmbChequeType";
        cmbChequeType.Size = new Size(305, 35);
        cmbChequeType.TabIndex = 6;
        cmbChequeType.ValueMember = "ChequeTypeShort";
        cmbChequeType.SelectedValueChanged += new EventHandler(cmbChequeType_SelectedValueChanged);
        // 
        // ChequeTypeBindingSource
        // 
        ChequeTypeBindingSource.DataSource = typeof(ChequeTypeModel);
        // 
        // chbSayadi
        // 
        chbSayadi.AutoSize = true;
        chbSayadi.BackColor = Color.Transparent;
        chbSayadi.Cursor = Cursors.Hand;
        chbSayadi.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        chbSayadi.Location = new Point(113, 307);
        chbSayadi.Name = "chbSayadi";
        chbSayadi.Size = new Size(333, 32);
        chbSayadi.TabIndex = 7;
        chbSayadi.Text = "[چک در سامانه صیادی ثبت شده است]";
        chbSayadi.UseVisualStyleBackColor = false;
        // 
        // pnlReception
        // 
        pnlReception.Controls.Add(cmbSandouq);
        pnlReception.Controls.Add(BTNSearchBankSuggest);
        pnlReception.Controls.Add(CMBCheckBankSegest);
        pnlReception.Controls.Add(label4);
        pnlReception.Controls.Add(Label10);
        pnlReception.Controls.Add(RBAshkhas);
        pnlReception.Controls.Add(Label7);
        pnlReception.Controls.Add(TXTPoshtnomreh);
        pnlReception.Controls.Add(Label6);
        pnlReception.Controls.Add(RBPersonal);
        pnlReception.Controls.Add(Label16);
        pnlReception.Controls.Add(TXTCheckHesab);
        pnlReception.Controls.Add(Label13);
        pnlReception.Controls.Add(TXTCheck_Number);
        pnlReception.Location = new Point(0, 71);
        pnlReception.Name = "pnlReception";
        pnlReception.Size = new Size(443, 197);
        pnlReception.TabIndex = 4;
        // 
        // cmbSandouq
        // 
        cmbSandouq.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        cmbSandouq.Cursor = Cursors.Hand;
        cmbSandouq.DataSource = SandoghBindingSource;
        cmbSandouq.DisplayMember = "Name";
        cmbSandouq.DropDownStyle = ComboBoxStyle.DropDownList;
        cmbSandouq.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        cmbSandouq.FormattingEnabled = true;
        cmbSandouq.Location = new Point(14, 40);
        cmbSandouq.Name = "cmbSandouq";
        cmbSandouq.Size = new Size(305, 35);
        cmbSandouq.TabIndex = 1;
        cmbSandouq.ValueMember = "Guid";
        // 
        // SandoghBindingSource
        // 
        SandoghBindingSource.DataSource = typeof(SandoghBusiness);
        // 
        // BTNSearchBankSuggest
        // 
        BTNSearchBankSuggest.BackColor = Color.Transparent;
        BTNSearchBankSuggest.CornerType = EnButtonCornerType.Square;
        BTNSearchBankSuggest.Cursor = Cursors.Hand;
        BTNSearchBankSuggest.DisplayText = "...";
        BTNSearchBankSuggest.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        BTNSearchBankSuggest.Guid = new Guid("00000000-0000-0000-0000-000000000000");
        BTNSearchBankSuggest.IsShowMoreDetails = true;
        BTNSearchBankSuggest.Location = new Point(14, 7);
        BTNSearchBankSuggest.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        BTNSearchBankSuggest.Name = "BTNSearchBankSuggest";
        BTNSearchBankSuggest.RightToLeft = RightToLeft.Yes;
        BTNSearchBankSuggest.Size = new Size(32, 26);
        BTNSearchBankSuggest.TabIndex = 1;
        BTNSearchBankSuggest.TitleFont = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        BTNSearchBankSuggest.Type = EnButtonType.Normal;
        BTNSearchBankSuggest.OnClick += new UcButtons.OnClickEventHandler(BTNSearchBankSuggest_OnClick);
        // 
        // CMBCheckBankSegest
        // 
        CMBCheckBankSegest.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
        CMBCheckBankSegest.AutoCompleteSource = AutoCompleteSource.ListItems;
        CMBCheckBankSegest.DataSource = BankSegestBindingSource;
        CMBCheckBankSegest.DisplayMember = "BankName";
        CMBCheckBankSegest.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        CMBCheckBankSegest.FormattingEnabled = true;
        CMBCheckBankSegest.Location = new Point(53, 7);
        CMBCheckBankSegest.Name = "CMBCheckBankSegest";
        CMBCheckBankSegest.Size = new Size(266, 35);
        CMBCheckBankSegest.TabIndex = 0;
        CMBCheckBankSegest.ValueMember = "Guid";
        // 
        // BankSegestBindingSource
        // 
        BankSegestBindingSource.DataSource = typeof(SuggestedBankBusiness);
        // 
        // label4
        // 
        label4.AutoSize = true;
        label4.BackColor = Color.Transparent;
        label4.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        label4.ImeMode = ImeMode.NoControl;
        label4.Location = new Point(329, 45);
        label4.Name = "label4";
        label4.Size = new Size(142, 28);
        label4.TabIndex = 62;
        label4.Text = "صندوق پذیرنده:";
        label4.TextAlign = ContentAlignment.MiddleRight;
        // 
        // Label10
        // 
        Label10.AutoSize = true;
        Label10.BackColor = Color.Transparent;
        Label10.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        Label10.ImeMode = ImeMode.NoControl;
        Label10.Location = new Point(327, 10);
        Label10.Name = "Label10";
        Label10.Size = new Size(150, 28);
        Label10.TabIndex = 62;
        Label10.Text = "بانک صادرکننده:";
        Label10.TextAlign = ContentAlignment.MiddleRight;
        // 
        // RBAshkhas
        // 
        RBAshkhas.BackColor = Color.Transparent;
        RBAshkhas.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        RBAshkhas.Location = new Point(204, 73);
        RBAshkhas.Name = "RBAshkhas";
        RBAshkhas.Size = new Size(115, 29);
        RBAshkhas.TabIndex = 2;
        RBAshkhas.Text = "چک اشخاص";
        RBAshkhas.UseVisualStyleBackColor = false;
        // 
        // Label7
        // 
        Label7.AutoSize = true;
        Label7.BackColor = Color.Transparent;
        Label7.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        Label7.ImeMode = ImeMode.NoControl;
        Label7.Location = new Point(390, 78);
        Label7.Name = "Label7";
        Label7.RightToLeft = RightToLeft.Yes;
        Label7.Size = new Size(48, 28);
        Label7.TabIndex = 70;
        Label7.Text = "نوع :";
        Label7.TextAlign = ContentAlignment.MiddleRight;
        // 
        // TXTPoshtnomreh
        // 
        TXTPoshtnomreh.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        TXTPoshtnomreh.Location = new Point(14, 134);
        TXTPoshtnomreh.MaxLength = 15;
        TXTPoshtnomreh.Name = "TXTPoshtnomreh";
        TXTPoshtnomreh.Size = new Size(305, 35);
        TXTPoshtnomreh.TabIndex = 5;
        // 
        // Label6
        // 
        Label6.AutoSize = true;
        Label6.BackColor = Color.Transparent;
        Label6.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        Label6.ImeMode = ImeMode.NoControl;
        Label6.Location = new Point(352, 172);
        Label6.Name = "Label6";
        Label6.Size = new Size(134, 28);
        Label6.TabIndex = 65;
        Label6.Text = "[شماره حساب :]";
        Label6.TextAlign = ContentAlignment.MiddleRight;
        // 
        // RBPersonal
        // 
        RBPersonal.BackColor = Color.Transparent;
        RBPersonal.Checked = true;
        RBPersonal.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        RBPersonal.Location = new Point(72, 73);
        RBPersonal.Name = "RBPersonal";
        RBPersonal.Size = new Size(115, 29);
        RBPersonal.TabIndex = 3;
        RBPersonal.TabStop = true;
        RBPersonal.Text = "چک شخصی";
        RBPersonal.UseVisualStyleBackColor = false;
        // 
        // Label16
        // 
        Label16.AutoSize = true;
        Label16.BackColor = Color.Transparent;
        Label16.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        Label16.ImeMode = ImeMode.NoControl;
        Label16.Location = new Point(359, 137);
        Label16.Name = "Label16";
        Label16.Size = new Size(111, 28);
        Label16.TabIndex = 46;
        Label16.Text = "[پشت نمره :]";
        Label16.TextAlign = ContentAlignment.MiddleRight;
        // 
        // TXTCheckHesab
        // 
        TXTCheckHesab.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        TXTCheckHesab.Location = new Point(14, 166);
        TXTCheckHesab.MaxLength = 20;
        TXTCheckHesab.Name = "TXTCheckHesab";
        TXTCheckHesab.Size = new Size(305, 35);
        TXTCheckHesab.TabIndex = 6;
        // 
        // Label13
        // 
        Label13.AutoSize = true;
        Label13.BackColor = Color.Transparent;
        Label13.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        Label13.ImeMode = ImeMode.NoControl;
        Label13.Location = new Point(352, 105);
        Label13.Name = "Label13";
        Label13.Size = new Size(132, 28);
        Label13.TabIndex = 67;
        Label13.Text = "[شماره سریال :]";
        Label13.TextAlign = ContentAlignment.MiddleRight;
        // 
        // TXTCheck_Number
        // 
        TXTCheck_Number.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        TXTCheck_Number.ForeColor = Color.Red;
        TXTCheck_Number.Location = new Point(14, 102);
        TXTCheck_Number.MaxLength = 20;
        TXTCheck_Number.Name = "TXTCheck_Number";
        TXTCheck_Number.Size = new Size(305, 35);
        TXTCheck_Number.TabIndex = 4;
        // 
        // TXTNaghdiYear
        // 
        TXTNaghdiYear.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        TXTNaghdiYear.Location = new Point(160, 10);
        TXTNaghdiYear.Maximum = new decimal(new int[] { 1500, 0, 0, 0 });
        TXTNaghdiYear.Minimum = new decimal(new int[] { 1370, 0, 0, 0 });
        TXTNaghdiYear.Name = "TXTNaghdiYear";
        TXTNaghdiYear.Size = new Size(58, 35);
        TXTNaghdiYear.TabIndex = 2;
        TXTNaghdiYear.UpDownAlign = LeftRightAlignment.Left;
        TXTNaghdiYear.Value = new decimal(new int[] { 1387, 0, 0, 0 });
        TXTNaghdiYear.ValueChanged += new EventHandler(TXTNaghdiDay_ValueChanged);
        TXTNaghdiYear.Enter += new EventHandler(TXTNaghdiDay_Enter);
        // 
        // Label23
        // 
        Label23.AutoSize = true;
        Label23.BackColor = Color.Transparent;
        Label23.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        Label23.ImeMode = ImeMode.NoControl;
        Label23.Location = new Point(384, 433);
        Label23.Name = "Label23";
        Label23.Size = new Size(71, 28);
        Label23.TabIndex = 53;
        Label23.Text = "[شرح :]";
        Label23.TextAlign = ContentAlignment.MiddleRight;
        // 
        // TXTNaghdiDesc
        // 
        TXTNaghdiDesc.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        TXTNaghdiDesc.ForeColor = Color.Black;
        TXTNaghdiDesc.Location = new Point(14, 430);
        TXTNaghdiDesc.MaxLength = 200;
        TXTNaghdiDesc.Multiline = true;
        TXTNaghdiDesc.Name = "TXTNaghdiDesc";
        TXTNaghdiDesc.ScrollBars = ScrollBars.Vertical;
        TXTNaghdiDesc.Size = new Size(305, 96);
        TXTNaghdiDesc.TabIndex = 11;
        // 
        // lblDateTitle
        // 
        lblDateTitle.AutoSize = true;
        lblDateTitle.BackColor = Color.Transparent;
        lblDateTitle.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        lblDateTitle.ImeMode = ImeMode.NoControl;
        lblDateTitle.Location = new Point(355, 12);
        lblDateTitle.Name = "lblDateTitle";
        lblDateTitle.Size = new Size(139, 28);
        lblDateTitle.TabIndex = 51;
        lblDateTitle.Text = "[تاریخ سررسید:]";
        lblDateTitle.TextAlign = ContentAlignment.MiddleRight;
        // 
        // TXTNaghd_Price
        // 
        TXTNaghd_Price.AllowEmpty = false;
        TXTNaghd_Price.BackColor = Color.White;
        TXTNaghd_Price.BackColorTextBoxWhenFocus = Color.Yellow;
        TXTNaghd_Price.BackColorTextBoxWhenLostFocus = Color.White;
        TXTNaghd_Price.BackcolorTooltip = Color.Red;
        TXTNaghd_Price.CurrencyFormat = "N0";
        TXTNaghd_Price.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        TXTNaghd_Price.ForeColor = Color.Black;
        TXTNaghd_Price.ForeColorTooltip = Color.Black;
        TXTNaghd_Price.GetColoresFromSettingDLL = true;
        TXTNaghd_Price.HandleKeydown = false;
        TXTNaghd_Price.Location = new Point(160, 42);
        TXTNaghd_Price.MaxLength = 19;
        TXTNaghd_Price.Name = "TXTNaghd_Price";
        TXTNaghd_Price.RightToLeft = RightToLeft.Yes;
        TXTNaghd_Price.SendShiftTabAfterDown = true;
        TXTNaghd_Price.SendShiftTabAfterEnter = false;
        TXTNaghd_Price.SendTabAfterEnter = false;
        TXTNaghd_Price.SendTabAfterUP = true;
        TXTNaghd_Price.ShowHorofi = TextBoxFa.ENShowHorofi.ShowInToolTip;
        TXTNaghd_Price.ShowToolTipText = true;
        TXTNaghd_Price.Size = new Size(160, 35);
        TXTNaghd_Price.TabIndex = 3;
        TXTNaghd_Price.Text = "0";
        TXTNaghd_Price.ToolTipFont = new Font("B Traffic", 15F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
        TXTNaghd_Price.ToolTipPostFix = "";
        TXTNaghd_Price.TootTipDelay = 10000;
        TXTNaghd_Price.Value = new decimal(new int[] { 0, 0, 0, 0 });
        TXTNaghd_Price.TextChanged += new EventHandler(TXTNaghd_Price_TextChanged);
        TXTNaghd_Price.Leave += new EventHandler(TXTNaghd_Price_Leave);
        // 
        // TXTNaghdiDay
        // 
        TXTNaghdiDay.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        TXTNaghdiDay.Location = new Point(273, 10);
        TXTNaghdiDay.Maximum = new decimal(new int[] { 31, 0, 0, 0 });
        TXTNaghdiDay.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
        TXTNaghdiDay.Name = "TXTNaghdiDay";
        TXTNaghdiDay.Size = new Size(47, 35);
        TXTNaghdiDay.TabIndex = 0;
        TXTNaghdiDay.UpDownAlign = LeftRightAlignment.Left;
        TXTNaghdiDay.Value = new decimal(new int[] { 1, 0, 0, 0 });
        TXTNaghdiDay.ValueChanged += new EventHandler(TXTNaghdiDay_ValueChanged);
        TXTNaghdiDay.Enter += new EventHandler(TXTNaghdiDay_Enter);
        // 
        // TXTNaghdiMonth
        // 
        TXTNaghdiMonth.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        TXTNaghdiMonth.Location = new Point(224, 10);
        TXTNaghdiMonth.Maximum = new decimal(new int[] { 12, 0, 0, 0 });
        TXTNaghdiMonth.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
        TXTNaghdiMonth.Name = "TXTNaghdiMonth";
        TXTNaghdiMonth.Size = new Size(43, 35);
        TXTNaghdiMonth.TabIndex = 1;
        TXTNaghdiMonth.UpDownAlign = LeftRightAlignment.Left;
        TXTNaghdiMonth.Value = new decimal(new int[] { 1, 0, 0, 0 });
        TXTNaghdiMonth.ValueChanged += new EventHandler(TXTNaghdiDay_ValueChanged);
        TXTNaghdiMonth.Enter += new EventHandler(TXTNaghdiDay_Enter);
        // 
        // LBLNaghd_Price
        // 
        LBLNaghd_Price.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        LBLNaghd_Price.BackColor = Color.Transparent;
        LBLNaghd_Price.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        LBLNaghd_Price.ForeColor = Color.Blue;
        LBLNaghd_Price.ImeMode = ImeMode.NoControl;
        LBLNaghd_Price.Location = new Point(8, 40);
        LBLNaghd_Price.Name = "LBLNaghd_Price";
        LBLNaghd_Price.Size = new Size(146, 29);
        LBLNaghd_Price.TabIndex = 46;
        LBLNaghd_Price.Text = "[مبلغ را وارد کنید]";
        LBLNaghd_Price.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // Label1
        // 
        Label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        Label1.AutoSize = true;
        Label1.BackColor = Color.Transparent;
        Label1.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        Label1.ImeMode = ImeMode.NoControl;
        Label1.Location = new Point(386, 45);
        Label1.Name = "Label1";
        Label1.Size = new Size(70, 28);
        Label1.TabIndex = 45;
        Label1.Text = "[مبلغ :]";
        Label1.TextAlign = ContentAlignment.MiddleRight;
        // 
        // label34
        // 
        label34.AutoSize = true;
        label34.BackColor = Color.Transparent;
        label34.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        label34.ImeMode = ImeMode.NoControl;
        label34.Location = new Point(343, 404);
        label34.Name = "label34";
        label34.Size = new Size(143, 28);
        label34.TabIndex = 68;
        label34.Text = "[شناسه صیادی :]";
        label34.TextAlign = ContentAlignment.MiddleRight;
        // 
        // LBLNaghdiDate
        // 
        LBLNaghdiDate.BackColor = Color.Transparent;
        LBLNaghdiDate.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        LBLNaghdiDate.ForeColor = Color.Blue;
        LBLNaghdiDate.ImeMode = ImeMode.NoControl;
        LBLNaghdiDate.Location = new Point(3, 7);
        LBLNaghdiDate.Name = "LBLNaghdiDate";
        LBLNaghdiDate.Size = new Size(151, 29);
        LBLNaghdiDate.TabIndex = 52;
        LBLNaghdiDate.Text = "[تاریخ را وارد کنید]";
        LBLNaghdiDate.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // label3
        // 
        label3.AutoSize = true;
        label3.BackColor = Color.Transparent;
        label3.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        label3.ImeMode = ImeMode.NoControl;
        label3.Location = new Point(367, 277);
        label3.Name = "label3";
        label3.Size = new Size(99, 28);
        label3.TabIndex = 66;
        label3.Text = "[نوع چک:]";
        label3.TextAlign = ContentAlignment.MiddleRight;
        // 
        // label19
        // 
        label19.AutoSize = true;
        label19.BackColor = Color.Transparent;
        label19.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        label19.ImeMode = ImeMode.NoControl;
        label19.Location = new Point(326, 340);
        label19.Name = "label19";
        label19.Size = new Size(175, 28);
        label19.TabIndex = 66;
        label19.Text = "[کد ملی/اقتصادی :]";
        label19.TextAlign = ContentAlignment.MiddleRight;
        // 
        // label21
        // 
        label21.AutoSize = true;
        label21.BackColor = Color.Transparent;
        label21.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        label21.ImeMode = ImeMode.NoControl;
        label21.Location = new Point(343, 372);
        label21.Name = "label21";
        label21.Size = new Size(150, 28);
        label21.TabIndex = 69;
        label21.Text = "[نام طرف حساب :]";
        label21.TextAlign = ContentAlignment.MiddleRight;
        // 
        // txtChequeMSayadiIdentity
        // 
        txtChequeMSayadiIdentity.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        txtChequeMSayadiIdentity.ForeColor = Color.Red;
        txtChequeMSayadiIdentity.Location = new Point(15, 401);
        txtChequeMSayadiIdentity.MaxLength = 20;
        txtChequeMSayadiIdentity.Name = "txtChequeMSayadiIdentity";
        txtChequeMSayadiIdentity.Size = new Size(305, 35);
        txtChequeMSayadiIdentity.TabIndex = 10;
        // 
        // txtChequeMName
        // 
        txtChequeMName.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        txtChequeMName.ForeColor = Color.Black;
        txtChequeMName.Location = new Point(15, 369);
        txtChequeMName.MaxLength = 200;
        txtChequeMName.Name = "txtChequeMName";
        txtChequeMName.Size = new Size(305, 35);
        txtChequeMName.TabIndex = 9;
        // 
        // txtChequeMNationalCode
        // 
        txtChequeMNationalCode.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        txtChequeMNationalCode.ForeColor = Color.Black;
        txtChequeMNationalCode.Location = new Point(15, 337);
        txtChequeMNationalCode.MaxLength = 20;
        txtChequeMNationalCode.Name = "txtChequeMNationalCode";
        txtChequeMNationalCode.Size = new Size(305, 35);
        txtChequeMNationalCode.TabIndex = 8;
        // 
        // pnlPardakht
        // 
        pnlPardakht.BackColor = Color.White;
        pnlPardakht.ContextMenuStrip = CMSCheckSH;
        pnlPardakht.Controls.Add(btnChequeShSearchNumber);
        pnlPardakht.Controls.Add(btnChequeShSearchBank);
        pnlPardakht.Controls.Add(LBLShowAsnadePardakhtani);
        pnlPardakht.Controls.Add(TXTCheckSHNumber);
        pnlPardakht.Controls.Add(CMBCheckSHBank);
        pnlPardakht.Controls.Add(label2);
        pnlPardakht.Controls.Add(label8);
        pnlPardakht.Location = new Point(4, 73);
        pnlPardakht.Name = "pnlPardakht";
        pnlPardakht.Size = new Size(428, 109);
        pnlPardakht.TabIndex = 5;
        // 
        // CMSCheckSH
        // 
        CMSCheckSH.Font = new Font("PeydaWeb SemBd", 9.749999F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        CMSCheckSH.ImageScalingSize = new Size(24, 24);
        CMSCheckSH.Items.AddRange(new ToolStripItem[] { CMSCanPardakhtOutOfDasteCheck, ToolStripSeparator1, CMSCheckSHSave });
        CMSCheckSH.Name = "CMSCheckSH";
        CMSCheckSH.RightToLeft = RightToLeft.Yes;
        CMSCheckSH.Size = new Size(486, 78);
        // 
        // CMSCanPardakhtOutOfDasteCheck
        // 
        CMSCanPardakhtOutOfDasteCheck.CheckOnClick = true;
        CMSCanPardakhtOutOfDasteCheck.Name = "CMSCanPardakhtOutOfDasteCheck";
        CMSCanPardakhtOutOfDasteCheck.Size = new Size(485, 34);
        CMSCanPardakhtOutOfDasteCheck.Text = "چک پرداختنی خارج از سریال دسته چک پذیرفته نشود";
        // 
        // ToolStripSeparator1
        // 
        ToolStripSeparator1.Name = "ToolStripSeparator1";
        ToolStripSeparator1.Size = new Size(482, 6);
        // 
        // CMSCheckSHSave
        // 
        CMSCheckSHSave.Name = "CMSCheckSHSave";
        CMSCheckSHSave.Size = new Size(485, 34);
        CMSCheckSHSave.Text = "ذخیره تنظیمات فرم";
        // 
        // btnChequeShSearchNumber
        // 
        btnChequeShSearchNumber.BackColor = Color.Transparent;
        btnChequeShSearchNumber.CornerType = EnButtonCornerType.Square;
        btnChequeShSearchNumber.Cursor = Cursors.Hand;
        btnChequeShSearchNumber.DisplayText = "...";
        btnChequeShSearchNumber.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        btnChequeShSearchNumber.Guid = new Guid("00000000-0000-0000-0000-000000000000");
        btnChequeShSearchNumber.IsShowMoreDetails = true;
        btnChequeShSearchNumber.Location = new Point(17, 42);
        btnChequeShSearchNumber.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        btnChequeShSearchNumber.Name = "btnChequeShSearchNumber";
        btnChequeShSearchNumber.RightToLeft = RightToLeft.Yes;
        btnChequeShSearchNumber.Size = new Size(37, 26);
        btnChequeShSearchNumber.TabIndex = 3;
        btnChequeShSearchNumber.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        btnChequeShSearchNumber.Type = EnButtonType.Normal;
        btnChequeShSearchNumber.OnClick += new UcButtons.OnClickEventHandler(btnChequeShSearchNumber_OnClick);
        // 
        // btnChequeShSearchBank
        // 
        btnChequeShSearchBank.BackColor = Color.Transparent;
        btnChequeShSearchBank.CornerType = EnButtonCornerType.Square;
        btnChequeShSearchBank.Cursor = Cursors.Hand;
        btnChequeShSearchBank.DisplayText = "...";
        btnChequeShSearchBank.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        btnChequeShSearchBank.Guid = new Guid("00000000-0000-0000-0000-000000000000");
        btnChequeShSearchBank.IsShowMoreDetails = true;
        btnChequeShSearchBank.Location = new Point(17, 3);
        btnChequeShSearchBank.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        btnChequeShSearchBank.Name = "btnChequeShSearchBank";
        btnChequeShSearchBank.RightToLeft = RightToLeft.Yes;
        btnChequeShSearchBank.Size = new Size(37, 26);
        btnChequeShSearchBank.TabIndex = 1;
        btnChequeShSearchBank.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        btnChequeShSearchBank.Type = EnButtonType.Normal;
        btnChequeShSearchBank.OnClick += new UcButtons.OnClickEventHandler(btnChequeShSearchBank_OnClick);
        // 
        // LBLShowAsnadePardakhtani
        // 
        LBLShowAsnadePardakhtani.BackColor = Color.Transparent;
        LBLShowAsnadePardakhtani.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        LBLShowAsnadePardakhtani.ImeMode = ImeMode.NoControl;
        LBLShowAsnadePardakhtani.LinkBehavior = LinkBehavior.NeverUnderline;
        LBLShowAsnadePardakhtani.Location = new Point(3, 74);
        LBLShowAsnadePardakhtani.Name = "LBLShowAsnadePardakhtani";
        LBLShowAsnadePardakhtani.Size = new Size(416, 34);
        LBLShowAsnadePardakhtani.TabIndex = 0;
        LBLShowAsnadePardakhtani.TabStop = true;
        LBLShowAsnadePardakhtani.Text = "[نمایش اسناد پرداختنی]";
        LBLShowAsnadePardakhtani.TextAlign = ContentAlignment.MiddleCenter;
        LBLShowAsnadePardakhtani.LinkClicked += new LinkLabelLinkClickedEventHandler(LBLShowAsnadePardakhtani_LinkClicked);
        // 
        // TXTCheckSHNumber
        // 
        TXTCheckSHNumber.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        TXTCheckSHNumber.ForeColor = Color.Red;
        TXTCheckSHNumber.Location = new Point(61, 42);
        TXTCheckSHNumber.Maximum = new decimal(new int[] { -727379969, 232, 0, 0 });
        TXTCheckSHNumber.Name = "TXTCheckSHNumber";
        TXTCheckSHNumber.Size = new Size(258, 35);
        TXTCheckSHNumber.TabIndex = 1;
        TXTCheckSHNumber.Leave += new EventHandler(TXTCheckSHNumber_Leave);
        // 
        // CMBCheckSHBank
        // 
        CMBCheckSHBank.Cursor = Cursors.Hand;
        CMBCheckSHBank.DataSource = bankBusinessBindingSource;
        CMBCheckSHBank.DisplayMember = "FullName";
        CMBCheckSHBank.DropDownStyle = ComboBoxStyle.DropDownList;
        CMBCheckSHBank.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        CMBCheckSHBank.FormattingEnabled = true;
        CMBCheckSHBank.Location = new Point(61, 3);
        CMBCheckSHBank.Name = "CMBCheckSHBank";
        CMBCheckSHBank.Size = new Size(258, 35);
        CMBCheckSHBank.TabIndex = 0;
        CMBCheckSHBank.ValueMember = "Guid";
        // 
        // bankBusinessBindingSource
        // 
        bankBusinessBindingSource.DataSource = typeof(BankBusiness);
        bankBusinessBindingSource.CurrentChanged += new EventHandler(bankBusinessBindingSource_CurrentChanged);
        // 
        // label2
        // 
        label2.AutoSize = true;
        label2.BackColor = Color.Transparent;
        label2.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        label2.ImeMode = ImeMode.NoControl;
        label2.Location = new Point(383, 10);
        label2.Name = "label2";
        label2.Size = new Size(74, 28);
        label2.TabIndex = 62;
        label2.Text = "[بانک :]";
        label2.TextAlign = ContentAlignment.MiddleRight;
        // 
        // label8
        // 
        label8.AutoSize = true;
        label8.BackColor = Color.Transparent;
        label8.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
        label8.ImeMode = ImeMode.NoControl;
        label8.Location = new Point(344, 44);
        label8.Name = "label8";
        label8.Size = new Size(132, 28);
        label8.TabIndex = 67;
        label8.Text = "[شماره سریال :]";
        label8.TextAlign = ContentAlignment.MiddleRight;
        // 
        // BTNClose
        // 
        BTNClose.BackColor = Color.Transparent;
        BTNClose.CornerType = EnButtonCornerType.Rounded;
        BTNClose.DisplayText = "[انصراف (Esc)]";
        BTNClose.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        BTNClose.Guid = new Guid("00000000-0000-0000-0000-000000000000");
        BTNClose.IsShowMoreDetails = false;
        BTNClose.Location = new Point(18, 548);
        BTNClose.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        BTNClose.Name = "BTNClose";
        BTNClose.RightToLeft = RightToLeft.Yes;
        BTNClose.Size = new Size(134, 28);
        BTNClose.TabIndex = 2;
        BTNClose.TitleFont = new Font("B Yekan", 9.75F);
        BTNClose.Type = EnButtonType.Normal;
        BTNClose.OnClick += new UcButtons.OnClickEventHandler(BTNClose_OnClick);
        // 
        // BTNInsert
        // 
        BTNInsert.BackColor = Color.Transparent;
        BTNInsert.CornerType = EnButtonCornerType.Rounded;
        BTNInsert.DisplayText = "[تایید (F5)]";
        BTNInsert.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        BTNInsert.Guid = new Guid("00000000-0000-0000-0000-000000000000");
        BTNInsert.IsShowMoreDetails = false;
        BTNInsert.Location = new Point(258, 548);
        BTNInsert.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        BTNInsert.Name = "BTNInsert";
        BTNInsert.RightToLeft = RightToLeft.Yes;
        BTNInsert.Size = new Size(164, 28);
        BTNInsert.TabIndex = 1;
        BTNInsert.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        BTNInsert.Type = EnButtonType.Save;
        BTNInsert.OnClick += new UcButtons.OnClickEventHandler(BTNInsert_OnClick);
        // 
        // frmChequeSh
        // 
        AutoScaleDimensions = new SizeF(12F, 30F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new Size(450, 580);
        Controls.Add(BTNClose);
        Controls.Add(BTNInsert);
        Controls.Add(pnlPardakht);
        Controls.Add(panelEx3);
        Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        FormBorderStyle = FormBorderStyle.FixedSingle;
        KeyPreview = true;
        Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "frmChequeSh";
        RightToLeft = RightToLeft.Yes;
        StartPosition = FormStartPosition.CenterScreen;
        KeyDown += new KeyEventHandler(frmChequeSh_KeyDown);
        panelEx3.ResumeLayout(false);
        panelEx3.PerformLayout();
        ((ISupportInitialize)picAppendFile).EndInit();
        ((ISupportInitialize)ChequeTypeBindingSource).EndInit();
        pnlReception.ResumeLayout(false);
        pnlReception.PerformLayout();
        ((ISupportInitialize)SandoghBindingSource).EndInit();
        ((ISupportInitialize)BankSegestBindingSource).EndInit();
        ((ISupportInitialize)TXTNaghdiYear).EndInit();
        ((ISupportInitialize)TXTNaghdiDay).EndInit();
        ((ISupportInitialize)TXTNaghdiMonth).EndInit();
        pnlPardakht.ResumeLayout(false);
        pnlPardakht.PerformLayout();
        CMSCheckSH.ResumeLayout(false);
        ((ISupportInitialize)TXTCheckSHNumber).EndInit();
        ((ISupportInitialize)bankBusinessBindingSource).EndInit();
        ResumeLayout(false);
    }
}
