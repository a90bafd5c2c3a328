/*
 * Shows a received cheque's details for editing and hands back what the user entered through
 * read-only properties that read the controls directly. InitAsync stores the context and the
 * ReceptionCheckBusiness, loads bank suggestions and one cheque-type entry per EnChequeType
 * member, waits until the control has a window handle, and then fills the controls from Cheque on
 * the UI thread. The three date spinners rebuild Date and its label through
 * TXTNaghdiDay_ValueChanged, and picking a cheque type switches the Sayadi fields on or off.
 * SaveSelectedValueAsync stores the chosen type under ChequeTypeKey, the same key InitAsync loads
 * from.
 */
using EntityCache.Business;
using Serilog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Khazane.Reception.BankCheck;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Cheque;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.MetaData;
namespace AccountingUi.Khazane.UserControls
{
    public partial class UcReceptionCheque : UserControl, IHasContext
    {
        /// <summary>
        /// Set by InitAsync and passed to the business calls, the key manager and the bank dialog;
        /// it is null until InitAsync runs.
        /// </summary>
        public string ContextGuid { get; private set; }
        public ReceptionCheckBusiness Cheque { get; private set; }
        public string ChequeTypeKey => "ReceptionChequeType";
        /// <summary>
        /// Shamsi "year/month/day" text, set only by TXTNaghdiDay_ValueChanged; it stays null until
        /// a spinner changes, and while it is null or empty SetDateUi leaves the date label as it
        /// is.
        /// </summary>
        public string Date { get; private set; }
        public string SayadiName => txtChequeMName.Text;
        public string SayadiNationalCode => txtChequeMNationalCode.Text;
        public string SayadiIdentity => txtChequeMSayadiIdentity.Text;

        public string Description => TXTNaghdiDesc.Text;

        public long PoshtNomre => TXTPoshtnomreh.Text.ParseToLong();

        public bool IsPersonal => RBPersonal.Checked;

        public string HesabNumber => TXTCheckHesab.Text;

        /// <summary>
        /// Parsed from the box's Text, not taken from TXTNaghd_Price.Value.
        /// </summary>
        public decimal Price => TXTNaghd_Price.Text.ParseToDecimal();

        public string BankName => CMBCheckBankSegest.Text.FixString();

        public string Number => TXTCheck_Number.Text;

        public DateTime DateM
        {
            get
            {
                // The spinner values are joined as year/month/day, so 1402, 7 and 15 give
                // "1402/7/15" before ShamsiToMiladi converts it.
                return $"{TXTNaghdiYear.Value}/{TXTNaghdiMonth.Value}/{TXTNaghdiDay.Value}".ShamsiToMiladi();
            }

        }
        public bool SayadiRegistered => chbSayadi.Checked;

        /// <summary>
        /// SelectedValue holds the boxed short named by ValueMember ChequeTypeShort, so it is
        /// unboxed to short before the enum cast; with nothing selected the null unbox throws.
        /// </summary>
        public EnChequeType ChequeType => (EnChequeType)(short)cmbChequeType.SelectedValue;

        public async Task InitAsync(string contextGuid, ReceptionCheckBusiness _str)
        {
            try
            {
                ContextGuid = contextGuid;
                Cheque = _str;
                // The 60-second limit is checked only in the handle wait below and before and
                // inside the UI callback.
                CancellationTokenSource cts = new CancellationTokenSource(60_000);
                var token = cts.Token;
                var seggestionList = await SuggestedBankBusiness.GetAllAsync(ContextGuid, true);
                await BankBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting, "", default, true);

                // One model per enum member, so the combo lists the types in enum order.
                var items = new List<ChequeTypeModel>();
                foreach (var item in Enum.GetValues(typeof(EnChequeType)))
                {
                    items.Add(new ChequeTypeModel((EnChequeType)item));
                }
                // BeginInvoke needs a window handle, so this polls every 100 ms and returns
                // quietly if the control is disposed or 60 s pass (about 600 polls).
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }
                if (IsDisposed || token.IsCancellationRequested) return;
                // BeginInvoke does not wait for the async lambda, so the task from InitAsync can
                // finish before the controls are filled; errors inside the lambda go to its own
                // catch.
                BeginInvoke(new Func<Task>(async () =>
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    try
                    {
                        ChequeTypeBindingSource.DataSource = items;

                        chbSayadi.Enabled = false;
                        txtChequeMNationalCode.Enabled = txtChequeMName.Enabled = txtChequeMSayadiIdentity.Enabled = false;
                        BankSegestBindingSource.DataSource = seggestionList?.ToSortableBindingList();
                        // The amount can be edited only while the status is New or
                        // AutomaticReservation.
                        if (Cheque.Status != ENUMCheck.New && Cheque.Status != ENUMCheck.AutomaticReservation)
                        {
                            TXTNaghd_Price.Enabled = false;
                        }
                        CMBCheckBankSegest.Text = Cheque.BankName;
                        TXTCheckHesab.Text = Cheque.HesabNum;
                        TXTCheck_Number.Text = Cheque.Number;
                        if (Cheque.Personal)
                        {
                            RBPersonal.Checked = true;
                        }
                        else
                        {
                            RBAshkhas.Checked = true;
                        }
                        TXTNaghd_Price.Text = Cheque.Price.ToString("N0");
                        // If the stored date converts to an empty string, today's Shamsi date is
                        // shown.
                        string date = Cheque.Date.MiladiToShamsi();
                        if (string.IsNullOrEmpty(date))
                        {
                            date = DateTime.Now.MiladiToShamsi();
                        }
                        // Each assignment raises TXTNaghdiDay_ValueChanged, so Date is rebuilt
                        // three times and is complete only after the year is set. A value outside
                        // a spinner's range, such as a year below 1370, throws, and the catch
                        // below skips every later field.
                        TXTNaghdiDay.Value = date.GetDayOfDateSh();
                        TXTNaghdiMonth.Value = date.GetMonthOfDate();
                        TXTNaghdiYear.Value = date.GetYearOfDateSh();
                        TXTPoshtnomreh.Text = Cheque.PoshtNomreh.ToString();
                        TXTNaghdiDesc.Text = Cheque.Description;
                        txtChequeMSayadiIdentity.Text = Cheque.SayadiIdentity;
                        txtChequeMNationalCode.Text = Cheque.SayadiNationalCode;
                        txtChequeMName.Text = Cheque.SayadiName;
                        chbSayadi.Checked = Cheque.SayadiRegistered;
                        // The default is stored on Cheque itself, so the reads of
                        // MetaData.ChequeType below always find an object.
                        Cheque.MetaData ??= new ReceptionChequeMetaData();
                        cmbChequeType.SelectedValue = (short)Cheque.MetaData.ChequeType;
                        // For example, a cheque of another type that has a Sayadi identity gets
                        // newTransfer true and is switched to TransferPayAndReceive below.
                        bool newTransfer = Cheque.MetaData.ChequeType == EnChequeType.TransferPayAndReceive ||
                                             !string.IsNullOrEmpty(Cheque.SayadiIdentity);
                        chbSayadi.Enabled = newTransfer;
                        txtChequeMNationalCode.Enabled = txtChequeMName.Enabled = txtChequeMSayadiIdentity.Enabled = newTransfer;
                        if (newTransfer)
                        {
                            cmbChequeType.SelectedValue = (short)EnChequeType.TransferPayAndReceive;
                        }

                        if (Cheque.Guid == Guid.Empty)
                        {
                            // This runs after the selections above, so whatever it selects for
                            // ChequeTypeKey takes precedence over them.
                            await cmbChequeType.SetSelectedValueAsync(ContextGuid, ChequeTypeKey, false);
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                    // Outside the try, so the date label is refreshed even when filling a field
                    // failed.
                    SetDateUi();
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void SetDateUi()
        {
            try
            {
                // Selects the day text so the next typed digits replace it.
                TXTNaghdiDay.Select(0, TXTNaghdiDay.Text.Length);
                if (string.IsNullOrEmpty(Date))
                {
                    return;
                }
                LBLNaghdiDate.ForeColor = Color.Blue;
                // Date is converted to Gregorian and back to Farsi text to show the date in words.
                LBLNaghdiDate.Text = $"{Date.ShamsiToMiladi().MiladitoShamsiFarsi()}";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

            }
        }

        /// <summary>
        /// Return moves focus with a Tab everywhere except the multi-line description, where Enter
        /// is left to the text box. F2 clicks the bank search button, and any other key goes to
        /// KeyManagment.
        /// </summary>
        public async Task KeysDownAsync(KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Return:
                        if (!TXTNaghdiDesc.Focused)
                        {
                            SendKeys.Send("{Tab}");
                        }
                        break;
                    case Keys.F2:
                        BTNSearchBankSuggest.PerformClick();
                        break;
                    default:
                        await new Setting.Key.Key.KeyManagment(ContextGuid, this).PressAsync(e);
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public async Task<ReturnedSaveFuncInfo> SaveSelectedValueAsync()
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // A failure is added to the returned result rather than thrown to the caller.
                res.AddReturnedValue(await cmbChequeType.SaveSelecetdValueAsync(ContextGuid, ChequeTypeKey, new CustomeComoBoxModel(EnDataType.E)));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
        public UcReceptionCheque()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Bank name and account number are copied only when the dialog returns OK and Current is
        /// not null.
        /// </summary>
        private void BTNSearchBankSuggest_OnClick(object sender, EventArgs e)
        {
            try
            {

                FRMBankCheck frm = new(ContextGuid);
                this.CheckVisibility();
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    if (frm.Current != null)
                    {
                        CMBCheckBankSegest.Text = frm.Current.BankName;
                        TXTCheckHesab.Text = frm.Current.AccountNo;
                    }

                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

            }
        }

        /// <summary>
        /// Handles ValueChanged for the day, month and year spinners alike.
        /// </summary>
        private void TXTNaghdiDay_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // The Shamsi parts are joined in the form DateM reads, so a day past the month's
                // end is read as its last day, as it is saved.
                Date = $"{TXTNaghdiYear.Value}/{TXTNaghdiMonth.Value}/{TXTNaghdiDay.Value}";
                SetDateUi();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void TXTNaghd_Price_TextChanged(object sender, EventArgs e)
        {
            // Reads the parsed Value, not the formatted Text, to spell the amount in words with a
            // Rial suffix.
            LBLNaghd_Price.Text = TXTNaghd_Price.Value.AdadToHoroof() + " ریال ";
        }

        /// <summary>
        /// The handler is async void, so KeysDownAsync catches its own exceptions.
        /// </summary>
        private async void UcChequeSh_KeyDown(object sender, KeyEventArgs e)
        {
            await KeysDownAsync(e);
        }

        /// <summary>
        /// Shared Enter handler of all three date spinners.
        /// </summary>
        private void TXTNaghdiDay_Enter(object sender, EventArgs e)
        {
            try
            {
                if (sender is NumericUpDown num)
                {
                    num.Select(0, num.Text.Length);
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void cmbChequeType_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Skipped while SelectedValue is null, where the unboxing cast would throw.
                if (cmbChequeType.SelectedValue != null)
                {

                    EnChequeType type = (EnChequeType)(short)cmbChequeType.SelectedValue;
                    chbSayadi.Enabled = type == EnChequeType.TransferPayAndReceive;
                    txtChequeMNationalCode.Enabled = txtChequeMName.Enabled = txtChequeMSayadiIdentity.Enabled = chbSayadi.Enabled;
                }
            }
            catch (Exception ex)
            {
                ex.ExceptionError();
            }
        }
    }
}
