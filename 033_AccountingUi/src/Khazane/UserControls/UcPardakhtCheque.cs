/*
 * Builds the issued-cheque entry panel in code and exposes what the user entered through read-only
 * properties for the owning window. InitAsync stores the context, cheque and access, loads the
 * company's banks and a model for every cheque type, and waits until the control has a window
 * handle. It then fills both combos and copies the cheque into the controls on the UI thread. For
 * a cheque with an empty Guid, the bank and type stored under BankKey and ChequeTypeKey are
 * restored, and SaveSelectedValueAsync writes them back. Changing the type enables the Sayadi
 * fields only for the Sayadi type, and KeysDownAsync turns Return into Tab.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Setting.Key.Key;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Cache;
using FormCustom.ExtendedControls;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Cheque;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using Serilog;

namespace AccountingUi.Khazane.UserControls
{
    /// <summary>
    /// The issued-cheque panel of the assurance cheque window: the cheque's bank (one of the company's banks), number,
    /// amount, due date, description, type and Sayadi registry fields, as the received-cheque panel UcReceptionCheque
    /// shows a received one. The bank and type last saved are offered again for a new cheque.
    /// </summary>
    public class UcPardakhtCheque : BaseUserControl
    {
        /// <summary>
        /// Both binding sources stay attached to their combos for the control's lifetime; InitAsync
        /// only replaces their DataSource.
        /// </summary>
        private readonly BindingSource bankBindingSource = new BindingSource();
        private readonly BindingSource chequeTypeBindingSource = new BindingSource();
        /// <summary>
        /// ValueMember "Guid" makes SelectedValue a Guid, which SelectedBankGuid tests with a
        /// pattern match.
        /// </summary>
        internal CustomeComboBox CMBCheckSHBank = new CustomeComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "FullName", ValueMember = "Guid", Width = 260 };
        /// <summary>
        /// ValueMember "ChequeTypeShort" makes SelectedValue a short, which both ChequeType and the
        /// type-change handler test for.
        /// </summary>
        internal CustomeComboBox cmbChequeType = new CustomeComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "ChequeTypeStr", ValueMember = "ChequeTypeShort", Width = 260 };
        internal TextBox TXTCheckSHNumber = new TextBox { Width = 260 };
        internal TextBox TXTNaghd_Price = new TextBox { Width = 260 };
        /// <summary>
        /// The year is bounded to 1300–1500, and NumericUpDown throws ArgumentOutOfRangeException
        /// for a Value outside it; in InitAsync that exception is caught and logged.
        /// </summary>
        internal NumericUpDown TXTNaghdiYear = new NumericUpDown { Minimum = 1300, Maximum = 1500, Value = 1400, Width = 80 };
        internal NumericUpDown TXTNaghdiMonth = new NumericUpDown { Minimum = 1, Maximum = 12, Width = 80 };
        /// <summary>
        /// The day allows up to 31 whatever the month; DateM passes it on to the conversion
        /// unchanged.
        /// </summary>
        internal NumericUpDown TXTNaghdiDay = new NumericUpDown { Minimum = 1, Maximum = 31, Width = 80 };
        internal TextBox TXTNaghdiDesc = new TextBox { Multiline = true, Width = 260, Height = 60 };
        internal CheckBox chbSayadi = new CheckBox { Text = "ثبت در سامانه صیاد", AutoSize = true };
        internal TextBox txtChequeMSayadiIdentity = new TextBox { Width = 260 };
        internal TextBox txtChequeMName = new TextBox { Width = 260 };
        internal TextBox txtChequeMNationalCode = new TextBox { Width = 260 };

        public PardakhtCheckShBusiness Cheque { get; private set; }
        public IMenuAccess Access { get; private set; }
        /// <summary>
        /// InitAsync reads the last bank and type under these keys and SaveSelectedValueAsync
        /// writes them, so both sides must use the same strings.
        /// </summary>
        public string BankKey => "PardakhtChequeSh_Bank";
        public string ChequeTypeKey => "PardakhtChequeShType";

        public string Number => TXTCheckSHNumber.Text;
        /// <summary>
        /// Before the banks are bound, or with nothing selected, SelectedValue is not a Guid and
        /// Guid.Empty is returned.
        /// </summary>
        public Guid SelectedBankGuid => CMBCheckSHBank.SelectedValue is Guid guid ? guid : Guid.Empty;
        /// <summary>
        /// Text that does not parse yields the fallback 0.
        /// </summary>
        public decimal Price => PacketParser.Utilities.ParseToDecimal(TXTNaghd_Price.Text, 0m);
        /// <summary>
        /// The three boxes are joined into a year/month/day Shamsi string before conversion, for
        /// example 1402, 5 and 7 become "1402/5/7".
        /// </summary>
        public DateTime DateM => Calendar.ShamsiToMiladi(TXTNaghdiYear.Value + "/" + TXTNaghdiMonth.Value + "/" + TXTNaghdiDay.Value);
        public string Description => TXTNaghdiDesc.Text;
        public string SayadiIdentity => txtChequeMSayadiIdentity.Text;
        public string SayadiName => txtChequeMName.Text;
        public string SayadiNationalCode => txtChequeMNationalCode.Text;
        public bool SayadiRegistered => chbSayadi.Checked;
        /// <summary>
        /// Any SelectedValue that is not a short, such as null before the list is bound, gives the
        /// enum's default value.
        /// </summary>
        public EnChequeType ChequeType => cmbChequeType.SelectedValue is short type ? (EnChequeType)type : default;

        /// <summary>
        /// The combos are tied to the binding sources before any data exists, and the type handler
        /// is hooked first, so the first bound selection already sets the Sayadi fields.
        /// </summary>
        public UcPardakhtCheque()
        {
            CMBCheckSHBank.DataSource = bankBindingSource;
            cmbChequeType.DataSource = chequeTypeBindingSource;
            cmbChequeType.SelectedValueChanged += cmbChequeType_SelectedValueChanged;
            var date = new FlowLayoutPanel { AutoSize = true, WrapContents = false };
            date.Controls.AddRange(new Control[] { TXTNaghdiYear, TXTNaghdiMonth, TXTNaghdiDay });
            var rows = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
            // Each pair adds a label and then its control, so the two-column table puts one pair
            // per row; the empty title leaves the checkbox's label cell blank.
            foreach (var (title, control) in new (string, Control)[]
            {
                ("بانک", CMBCheckSHBank), ("شماره چک", TXTCheckSHNumber), ("مبلغ", TXTNaghd_Price), ("تاریخ سررسید", date),
                ("نوع چک", cmbChequeType), ("", chbSayadi), ("شناسه صیادی", txtChequeMSayadiIdentity), ("نام", txtChequeMName),
                ("کد ملی", txtChequeMNationalCode), ("توضیحات", TXTNaghdiDesc),
            })
            {
                rows.Controls.Add(new Label { Text = title, AutoSize = true });
                rows.Controls.Add(control);
            }
            Controls.Add(rows);
            RightToLeft = RightToLeft.Yes;
            Size = new Size(450, 420);
        }

        /// <summary>
        /// Loads the company's banks and the cheque types, then shows the cheque on the UI thread.
        /// </summary>
        public async Task InitAsync(string contextGuid, PardakhtCheckShBusiness cheque, IMenuAccess access)
        {
            try
            {
                ContextGuid = contextGuid;
                Cheque = cheque;
                Access = access;
                // This 60-second token limits the bank load, the handle wait and the list
                // conversion inside the UI callback.
                var token = new CancellationTokenSource(60000).Token;
                var banks = await BankBusiness.GetAllAsync(ContextGuid, system, "", token, true);
                var types = new List<ChequeTypeModel>();
                // One ChequeTypeModel is built per enum member, in declaration order.
                foreach (EnChequeType item in Enum.GetValues(typeof(EnChequeType)))
                    types.Add(new ChequeTypeModel(item));
                // BeginInvoke needs a window handle, so this polls every 100 ms and returns
                // without filling anything if the control is disposed or the token expires.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }
                // The async lambda runs on the UI thread as fire-and-forget, so its failures are
                // caught and logged inside it.
                BeginInvoke(new Func<Task>(async () =>
                {
                    try
                    {
                        bankBindingSource.DataSource = banks?.ToSortableBindingList(token);
                        chequeTypeBindingSource.DataSource = types;
                        // Without a cheque the combos are filled but no field values are copied.
                        if (Cheque == null)
                            return;
                        // An empty BankTafsilGuid leaves the combo on whatever item binding
                        // selected.
                        if (Cheque.BankTafsilGuid != Guid.Empty)
                            CMBCheckSHBank.SelectedValue = Cheque.BankTafsilGuid;
                        TXTCheckSHNumber.Text = Cheque.Number;
                        TXTNaghd_Price.Text = Cheque.Price.ToString();
                        // An unset due date (the DateTime default) shows today's date instead.
                        var dateSh = Calendar.MiladiToShamsi(Cheque.DateSaresid == default ? DateTime.Now : Cheque.DateSaresid);
                        TXTNaghdiYear.Value = Calendar.GetYearOfDateSh(dateSh);
                        TXTNaghdiMonth.Value = Calendar.GetMonthOfDate(dateSh);
                        TXTNaghdiDay.Value = Calendar.GetDayOfDateSh(dateSh);
                        TXTNaghdiDesc.Text = Cheque.RowDesc ?? "";
                        txtChequeMSayadiIdentity.Text = Cheque.SayadiIdentity;
                        txtChequeMName.Text = Cheque.SayadiName;
                        txtChequeMNationalCode.Text = Cheque.SayadiNationalCode;
                        chbSayadi.Checked = Cheque.SayadiRegistered;
                        // Missing MetaData is created on the caller's cheque object itself, so the
                        // type read on the next line cannot hit null.
                        Cheque.MetaData ??= new PardakhtChequeShMetaData();
                        // This raises SelectedValueChanged, whose handler sets the Enabled state
                        // of the Sayadi fields.
                        cmbChequeType.SelectedValue = (short)Cheque.MetaData.ChequeType;
                        // Only an unsaved cheque restores the stored bank and type, which override
                        // the values set just above.
                        if (Cheque.Guid == Guid.Empty)
                        {
                            await CMBCheckSHBank.SetSelectedValueAsync(ContextGuid, BankKey);
                            await cmbChequeType.SetSelectedValueAsync(ContextGuid, ChequeTypeKey);
                        }
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                }));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>Return moves to the next field (but for the description); other keys go to the key manager.</summary>
        public async Task KeysDownAsync(KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    if (!TXTNaghdiDesc.Focused)
                        SendKeys.Send("{Tab}");
                    return;
                }
                // Every key except Return goes to a new KeyManagment for this control.
                await new KeyManagment(ContextGuid, this, 0).PressAsync(e);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>Keeps the chosen bank and cheque type, offered again for the next new cheque.</summary>
        public async Task<ReturnedSaveFuncInfo> SaveSelectedValueAsync()
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // Each save's result is merged into res. An exception from the first save skips
                // the second and is logged and added instead.
                res.AddReturnedValue(await CMBCheckSHBank.SaveSelecetdValueAsync(ContextGuid, BankKey, new CustomeComoBoxModel(EnDataType.UniqueId)), ReturnedState.Msg);
                res.AddReturnedValue(await cmbChequeType.SaveSelecetdValueAsync(ContextGuid, ChequeTypeKey, new CustomeComoBoxModel(EnDataType.TinyInt)), ReturnedState.Msg);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }
            return res;
        }

        /// <summary>Only a Sayadi cheque takes the registry fields.</summary>
        private void cmbChequeType_SelectedValueChanged(object sender, EventArgs e)
        {
            // A null or non-short value, as while binding, leaves the fields as they are;
            // otherwise all four get one shared Enabled value.
            if (cmbChequeType.SelectedValue is short type)
                chbSayadi.Enabled = txtChequeMSayadiIdentity.Enabled = txtChequeMName.Enabled = txtChequeMNationalCode.Enabled = (EnChequeType)type == EnChequeType.Sayadi;
        }
    }
}
