/*
 * A WinForms row control for one bank or card-reader payment inside a sale, with an amount box, a
 * bank-code box, a description box and a POS icon. Typing a code looks up the bank setting and
 * updates the caption and the icon, and `GetBankGuidAsync` turns the same code back into a ledger
 * Guid. Clicking the icon runs `PosAsync`, which opens the terminal dialog. On success it copies
 * the transaction fields into the string properties and locks the row. `FactorTotalSum` and
 * `TotalRecept` must be set by the host for `Rem` and the auto-fill of the amount to give useful
 * values.
 */
using AccountingDAL.Settings;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Entities.Exceptions;
using PacketParser.Entities.Interfaces;
using PacketParser.Settings.Accounting;
using PacketParser.Utilities.Caching;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Sell_.UC
{
    public partial class UCBank : UserControl, IHasContext
    {
        public string ContextGuid { get; set; }
        /// <summary>
        /// A blank box reads as 0 rather than whatever `Value` holds for empty text.
        /// </summary>
        public decimal Price
        {
            get
            {
                if (TXTBankPrice.Text.Trim() == "")
                {
                    return 0;
                }
                else
                {
                    return TXTBankPrice.Value;
                }
            }
            set
            {
                // Assigning only on a change avoids a redundant `TextChanged`, and with it a
                // duplicate `PriceChenged`, when the same amount is set again.
                if (Price != value)
                {
                    TXTBankPrice.Value = value;
                }
            }
        }
        public async Task<Guid> GetBankGuidAsync()
        {
            try
            {
                // Returns `Guid.Empty` for a blank code, for a code with no Bank ledger entry, and
                // on any lookup error, which is logged.
                if (string.IsNullOrEmpty(TXTBankCode1.Text.Trim()))
                {
                    return Guid.Empty;
                }
                var TafsilID = await TafsilBusiness.GetByTypeAndCodeAsync(ContextGuid, EnSystem.BaseInformation, HesabType.Bank, PacketParser.Utilities.ParseToLong(TXTBankCode1.Text), "");
                return TafsilID?.Guid ?? Guid.Empty;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return Guid.Empty;
        }
        public async Task SetBankGuidAsync(Guid value)
        {
            try
            {
                try
                {
                    var setting = await BankBusiness.GetAsync(ContextGuid, value);
                    // When a bank is found, the icon shows only if the setting has a port name, so
                    // banks without a terminal connection cannot start a POS payment.
                    if (setting != null && setting?.Guid != Guid.Empty)
                    {
                        PicPOS1.Visible = !string.IsNullOrEmpty(setting?.PortName);
                        TXTBankCode1.Text = setting.Code.ToString();
                        groupPanel1.Text = setting.Name;
                    }
                    else
                    {
                        PicPOS1.Visible = false;
                        // Skipping the clear while the box has focus keeps a partly typed code
                        // that does not yet match a bank from being erased under the user.
                        if (!TXTBankCode1.Focused)
                            TXTBankCode1.Text = "";
                        groupPanel1.Text = "کارت خوان";
                    }
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        public string Description
        {
            get
            {
                return TXTDescription.Text.Trim();
            }
            set
            {
                if (value == null || value.Trim() == "")
                {
                    TXTDescription.Text = "";
                }
                else
                {
                    TXTDescription.Text = value.Trim();
                }
            }
        }
        public string Number { get; set; }

        public string Peygiri { get; set; }

        public string Marja { get; set; }

        public string Payane { get; set; }

        public string Pardazande { get; set; }

        public string Desc { get; set; }
        public decimal TotalRecept { get; set; }
        public decimal FactorTotalSum { get; set; }
        /// <summary>
        /// False once a payment succeeds, because `PosAsync` hides the icon.
        /// </summary>
        public bool ISPOS { get => PicPOS1.Visible && PicPOS1.Enabled; }
        /// <summary>
        /// `TotalRecept` is taken to include this row's amount, so it is removed again. For
        /// example, 1000 invoice, 700 received of which 200 is here: 1000 − (700 − 200) = 500.
        /// </summary>
        public decimal Rem { get => FactorTotalSum - (TotalRecept - Price); }
        public async Task<bool> PosAsync(decimal price)
        {
            try
            {
                // A disabled amount box means a payment already went through, so a second call
                // returns false without opening the dialog.
                if (!TXTBankPrice.Enabled || !TXTBankPrice.Visible)
                {
                    return false;
                }
                Price = price;
                if (Price <= 0)
                {
                    return false;
                }
                var Setting = await BankBusiness.GetAsync(ContextGuid, PacketParser.Utilities.ParseToLong(TXTBankCode1.Text));
                var set = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                // With no matching bank setting, the dialog gets Ethernet, a null port and speed
                // 0.
                var frm = new Pos2PC.FRMPos(ContextGuid, TXTDescription.Text, Setting?.ConnectionType ?? PacketParser.Entities.EnumConnectionType.Ethernet, Setting?.PortName, Setting?.PortSpeed ?? 0, Price, "", "", set.PcPoss.CurrencyMode);
                FormCustom.Utilities.CheckVisibility(this);
                if (frm.ShowDialog(this) != DialogResult.OK || frm.Error)
                {
                    return false;
                }
                TXTDescription.Text = frm?.FullDescription;
                // The row is frozen after payment. The code box is hidden, and the description
                // widens by its width plus 20 to fill the gap.
                TXTDescription.ReadOnly = true;
                PicPOS1.Visible = false;
                TXTBankPrice.Enabled = false;
                TXTDescription.Width += TXTBankCode1.Width + 20;
                TXTBankCode1.Visible = false;
                Number = frm?.SanadNO;
                Peygiri = frm?.SequenceNumber;
                Marja = frm?.RefrencedNumber;
                Payane = frm?.TerminalCode;
                Pardazande = frm?.CardNumber;
                // Marks the row as paid through the PC-POS dialog rather than typed by hand.
                Desc = "PCPOS";
                return true;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }
        public delegate void PriceChengedHandler(decimal Price);

        public event PriceChengedHandler PriceChenged;
        private void OnPriceChenged(decimal price)
        {
            PriceChenged?.Invoke(price);
        }
        public UCBank()
        {
            InitializeComponent();
        }

        private async void PicPOS1_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty amount is first filled with the remainder. If that is still zero or
                // less, a message is shown, and `PosAsync` then returns false because the price is
                // not positive.
                if (Price <= 0)
                {
                    Price = Rem;
                }
                if (Price <= 0)
                {
                    MessageBox.Show("مبلغ مشخص نشده است", "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
                }
                await PosAsync(Price);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        private async void TXTBankCode1_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Each keystroke resolves the code to a bank setting. An unknown code passes
                // `Guid.Empty`, which resets the caption and hides the icon.
                var setting = await BankBusiness.GetAsync(ContextGuid, PacketParser.Utilities.ParseToLong(TXTBankCode1.Text));
                await SetBankGuidAsync(setting?.Guid ?? Guid.Empty);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void TXTBankPrice_TextChanged(object sender, EventArgs e)
        {
            // Raised on every text change, including changes made through the `Price` setter.
            OnPriceChenged(Price);
        }


        private void TXTBankPrice_KeyDown(object sender, KeyEventArgs e)
        {
            // Space fills the amount with what is still owed, and only when something remains.
            if (e.KeyCode == Keys.Space)
            {
                if (Rem > 0)
                {
                    Price = Rem;
                }
            }
        }

        private void TXTBankCode1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter moves focus to the next control, the same as in the description box.
                SendKeys.Send("{TAB}");
            }
        }

        private void TXTDescription_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                SendKeys.Send("{TAB}");
            }
        }

    }
}
