/*
 * Lets the user key in one positive number, either a fixed amount or a percent, from the on-screen
 * number panel or the keyboard, and hands it back through Price and Type. The constructor fixes
 * the mode, shows any nonzero starting value and disables the other radio button. Digit, group and
 * separator input flows through SetInput, which rebuilds txtPrice from its current text.
 * Backspace, Up and Down edit that same text directly, so txtPrice is the only working state until
 * OK parses it into Price. Closing the form in any way runs Dispose through FormClosed.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using PacketParser;
using PacketParser.Entities;
using Serilog;

namespace FormCustom.Forms
{
    public partial class frmKeybord : Cache.CacheBaseForm
    {
        /// <summary>
        /// Set on the first Dispose call. Later calls return at once, and IsDisposed reports true
        /// from then on, even while base.Dispose is still running.
        /// </summary>
        private bool _isDisposed = false;

        /// <summary>
        /// Stays 0 when the constructor receives 0, because it is only assigned there for a nonzero
        /// start.
        /// </summary>
        public decimal Price { get; set; }

        /// <summary>
        /// Set by the constructor and read again from the checked radio button on OK. The
        /// constructor disables the other button, so for Amount and Percent, OK leaves it as given.
        /// </summary>
        public EnWageCalculationMethod Type { get; private set; }

        /// <summary>
        /// Hides the base property, so only code holding a frmKeybord reference sees the combined
        /// flag.
        /// </summary>
        public new bool IsDisposed
        {
            get
            {
                return base.IsDisposed || _isDisposed;
            }
        }

        /// <summary>
        /// Appends one keypad token ("0" to "9", "00", "000", "000000" or "/") to the shown text.
        /// Any exception, including the default branch for a Type other than Amount or Percent, is
        /// caught and logged before txtPrice is written, so the text stays as it was.
        /// </summary>
        private void SetInput(string input)
        {
            var strPrice = txtPrice.Text;
            try
            {
                if (strPrice.Length > 10)
                {
                    strPrice = "";
                }

                // In Percent mode a separator is handled here and returns before parsing, so it is
                // kept as a literal "/" in the text. In Amount mode it falls through, is appended
                // and goes through ParseToDecimal like a digit.
                if (input == "." || input == "/")
                {
                    if (Type == EnWageCalculationMethod.Percent)
                    {
                        if (!strPrice.Contains(".") || strPrice.Contains("/"))
                        {
                            strPrice = txtPrice.Text + "/";
                        }

                        txtPrice.Text = strPrice;
                        return;
                    }
                }

                strPrice = txtPrice.Text + input;
                decimal dblPrice = Utilities.ParseToDecimal(strPrice, decimal.Zero, 3);
                // The candidate is the current text plus the token. Amount writes it back parsed
                // and formatted with N0, so the display shows no fractional digits and is
                // regrouped after every key. Percent keeps the raw concatenation.
                switch (Type)
                {
                    case EnWageCalculationMethod.Amount:
                        txtPrice.Text = dblPrice.ToString("N0");
                        break;

                    case EnWageCalculationMethod.Percent:
                        txtPrice.Text = strPrice;
                        break;

                    default:
                        throw new ArgumentOutOfRangeException(nameof(Type));
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Catches keys before the focused control sees them and maps them onto the panel handlers.
        /// "+" adds "00", "-" adds "000", "*" adds "000000", any separator key adds "/", Backspace
        /// removes one character, and Enter and F5 both press OK. It returns true for every key,
        /// handled or not, so base.ProcessCmdKey is reached only when the try block throws.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            try
            {
                switch (keyData)
                {
                    case Keys.Up:
                        // Up and Down step by a fixed 5000 from the text shown.
                        ucNumberPanel1_OnIncrease(5000, null);
                        break;

                    case Keys.Enter:
                        btnOk.PerformClick();
                        break;

                    case Keys.Oemplus:
                    case Keys.Add:
                        ucNumberPanel1_OnButtonClick("00", null);
                        break;

                    case Keys.OemMinus:
                    case Keys.Subtract:
                        ucNumberPanel1_OnButtonClick("000", null);
                        break;

                    case Keys.Escape:
                        btnCancel.PerformClick();
                        break;

                    case Keys.F5:
                        btnOk.PerformClick();
                        break;

                    case Keys.D1:
                    case Keys.NumPad1:
                        ucNumberPanel1_OnButtonClick("1", null);
                        break;

                    case Keys.D2:
                    case Keys.NumPad2:
                        ucNumberPanel1_OnButtonClick("2", null);
                        break;

                    case Keys.D3:
                    case Keys.NumPad3:
                        ucNumberPanel1_OnButtonClick("3", null);
                        break;

                    case Keys.D4:
                    case Keys.NumPad4:
                        ucNumberPanel1_OnButtonClick("4", null);
                        break;

                    case Keys.D5:
                    case Keys.NumPad5:
                        ucNumberPanel1_OnButtonClick("5", null);
                        break;

                    case Keys.D6:
                    case Keys.NumPad6:
                        ucNumberPanel1_OnButtonClick("6", null);
                        break;

                    case Keys.D7:
                    case Keys.NumPad7:
                        ucNumberPanel1_OnButtonClick("7", null);
                        break;

                    case Keys.D8:
                    case Keys.NumPad8:
                        ucNumberPanel1_OnButtonClick("8", null);
                        break;

                    case Keys.D9:
                    case Keys.NumPad9:
                        ucNumberPanel1_OnButtonClick("9", null);
                        break;

                    case Keys.D0:
                    case Keys.NumPad0:
                        ucNumberPanel1_OnButtonClick("0", null);
                        break;

                    case Keys.Back:
                        ucNumberPanel1_OnClear(null, null);
                        break;

                    case Keys.Multiply:
                        ucNumberPanel1_OnButtonClick("000000", null);
                        break;

                    case Keys.OemPeriod:
                    case Keys.Decimal:
                    case Keys.OemQuestion:
                    case Keys.Divide:
                        ucNumberPanel1_OnButtonClick("/", null);
                        break;

                    case Keys.Down:
                        ucNumberPanel1_OnDecrease(5000, null);
                        break;
                }

                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// The _isDisposed guard means the FormClosed call and any later call release the
        /// components once. The flag is set before base.Dispose, so a re-entrant call returns at
        /// once. Errors are logged, not rethrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;

                components?.Dispose();

                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The parameter Price shadows the property, hence this.Price. A zero start leaves both the
        /// text and the property untouched, so the box opens empty. Amount values are shown with N0
        /// grouping and Percent values with plain ToString.
        /// </summary>
        public frmKeybord(string contextGuid, decimal Price, EnWageCalculationMethod type, string text)
            : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Text = text;
                if (Price != 0)
                {
                    this.Price = Price;
                    txtPrice.Text = type == EnWageCalculationMethod.Amount ? Price.ToString("N0") : Price.ToString();
                }


                // Only the radio button for the given mode is checked and the other is disabled,
                // so the user cannot switch modes.
                Type = type;
                if (Type == EnWageCalculationMethod.Amount)
                {
                    rbAmount.Checked = true;
                    rbPercent.Enabled = false;
                }

                if (Type == EnWageCalculationMethod.Percent)
                {
                    rbPercent.Checked = true;
                    rbAmount.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Panel digit handler, also called directly by both key maps with a null EventArgs. It
        /// runs synchronously and returns a completed task.
        /// </summary>
        private Task ucNumberPanel1_OnButtonClick(string value, EventArgs e)
        {
            try
            {
                SetInput(value);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return Task.CompletedTask;
        }

        private Task ucNumberPanel1_OnClear(object sender, EventArgs e)
        {
            try
            {
                // Removes the last character of the shown text as it stands, group separators
                // included, without parsing again. For example, "1,234" becomes "1,23". Empty text
                // stays empty.
                txtPrice.Text = txtPrice.Text.Length > 0 ? txtPrice.Text.Substring(0, txtPrice.Text.Length - 1) : "";
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return Task.CompletedTask;
        }

        private Task ucNumberPanel1_OnDecrease(double value, EventArgs e)
        {
            try
            {
                // A step that would take the value below zero is ignored. With 3000 shown, Down
                // leaves the text unchanged.
                var current = Utilities.ParseToDecimal(txtPrice.Text, decimal.Zero, 3);
                if (current - (decimal)value >= 0)
                {
                    txtPrice.Text = (current - (decimal)value).ToString("N0");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// No upper bound and no mode check apply. The sum is always written with N0, so with 2000
        /// shown, Up gives 7000 in N0 form, in Percent mode too.
        /// </summary>
        private Task ucNumberPanel1_OnIncrease(double value, EventArgs e)
        {
            try
            {
                var current = Utilities.ParseToDecimal(txtPrice.Text, decimal.Zero, 3);
                txtPrice.Text = (current + (decimal)value).ToString("N0");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Handler for btnCancel, reached by a click or by Esc through PerformClick in either key
        /// map.
        /// </summary>
        private void ucButtons1_OnClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Disposes the form as soon as it closes, whatever the DialogResult. Price and Type are
        /// plain properties set before Close, so they can still be read afterwards.
        /// </summary>
        private void frmKeybord_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// Same key map as ProcessCmdKey but with no return value. Errors are logged.
        /// </summary>
        private void frmKeybord_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Up:
                        ucNumberPanel1_OnIncrease(5000, null);
                        break;

                    case Keys.Enter:
                        btnOk.PerformClick();
                        break;

                    case Keys.Oemplus:
                    case Keys.Add:
                        ucNumberPanel1_OnButtonClick("00", null);
                        break;

                    case Keys.OemMinus:
                    case Keys.Subtract:
                        ucNumberPanel1_OnButtonClick("000", null);
                        break;

                    case Keys.Escape:
                        btnCancel.PerformClick();
                        break;

                    case Keys.F5:
                        btnOk.PerformClick();
                        break;

                    case Keys.D1:
                    case Keys.NumPad1:
                        ucNumberPanel1_OnButtonClick("1", null);
                        break;

                    case Keys.D2:
                    case Keys.NumPad2:
                        ucNumberPanel1_OnButtonClick("2", null);
                        break;

                    case Keys.D3:
                    case Keys.NumPad3:
                        ucNumberPanel1_OnButtonClick("3", null);
                        break;

                    case Keys.D4:
                    case Keys.NumPad4:
                        ucNumberPanel1_OnButtonClick("4", null);
                        break;

                    case Keys.D5:
                    case Keys.NumPad5:
                        ucNumberPanel1_OnButtonClick("5", null);
                        break;

                    case Keys.D6:
                    case Keys.NumPad6:
                        ucNumberPanel1_OnButtonClick("6", null);
                        break;

                    case Keys.D7:
                    case Keys.NumPad7:
                        ucNumberPanel1_OnButtonClick("7", null);
                        break;

                    case Keys.D8:
                    case Keys.NumPad8:
                        ucNumberPanel1_OnButtonClick("8", null);
                        break;

                    case Keys.D9:
                    case Keys.NumPad9:
                        ucNumberPanel1_OnButtonClick("9", null);
                        break;

                    case Keys.D0:
                    case Keys.NumPad0:
                        ucNumberPanel1_OnButtonClick("0", null);
                        break;

                    case Keys.Back:
                        ucNumberPanel1_OnClear(null, null);
                        break;

                    case Keys.Multiply:
                        ucNumberPanel1_OnButtonClick("000000", null);
                        break;

                    case Keys.OemPeriod:
                    case Keys.Decimal:
                    case Keys.OemQuestion:
                    case Keys.Divide:
                        ucNumberPanel1_OnButtonClick("/", null);
                        break;

                    case Keys.Down:
                        ucNumberPanel1_OnDecrease(5000, null);
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Rejects text that parses to zero or less with a message, focusing the box and keeping
        /// the dialog open. Only a positive value sets Type and Price and closes with OK.
        /// </summary>
        private void btnOk_OnClick(object sender, EventArgs e)
        {
            try
            {
                if (Utilities.ParseToDecimal(txtPrice.Text, decimal.Zero, 0) <= 0)
                {
                    this.ShowError("مبلغ را وارد کنید", "خطا");
                    txtPrice.Focus();
                    return;
                }

                if (rbAmount.Checked)
                {
                    Type = EnWageCalculationMethod.Amount;
                }

                if (rbPercent.Checked)
                {
                    Type = EnWageCalculationMethod.Percent;
                }

                // Price is read back from the text only on OK. After Cancel it keeps the value
                // given to the constructor.
                Price = Utilities.ParseToDecimal(txtPrice.Text, decimal.Zero, 3);
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
