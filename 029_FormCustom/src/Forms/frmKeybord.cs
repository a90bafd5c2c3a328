/*
 * Runs a dialog where the user enters an amount or a percentage, either with an on-screen number
 * panel or with the keyboard, and hands the value and the chosen calculation method back to the
 * caller. Panel events and key presses all lead to a few handlers that edit txtPrice. SetInput
 * appends typed text and reformats it according to Type. The increase and decrease handlers step
 * the value by 5000. TextChanged caps the value at 100 while percent is selected. Confirming
 * checks for a positive value and then writes Type and InputPrice, while cancelling leaves both as
 * the constructor set them; either way, closing disposes the form.
 */
using FormCustom.Cache;
using FormCustom.UC;
using PacketParser;
using PacketParser.Entities;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace FormCustom.Forms
{
    public class frmKeybord : CacheBaseForm
    {
        #region Fields
        /// <summary>
        /// Lets Dispose run its body only once, because FormClosed calls Dispose(true) and the
        /// form's owner may dispose it again.
        /// </summary>
        private bool _isDisposed;
        private IContainer components;
        private RadioButton rbAmount;
        private RadioButton rbPercent;
        private UcNumberPanel ucNumberPanel1;
        private UcGroupBox ucGroupBox1;
        private TextBox txtPrice;
        private UcButtons btnCancel;
        private UcButtons btnOk;
        #endregion

        #region Propertise
        /// <summary>
        /// Holds the constructor's starting value until OK is pressed, when it is replaced by the
        /// parsed text of txtPrice.
        /// </summary>
        public decimal InputPrice { get; set; }
        /// <summary>
        /// Null means the caller left the method open and both radio buttons stay enabled; it is
        /// set again from the checked radio button on OK.
        /// </summary>
        public EnWageCalculationMethod? Type { get; private set; }
        /// <summary>
        /// Also reports true when the base Dispose threw after _isDisposed was already set.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;
        #endregion

        #region Methods
        /// <summary>
        /// Appends one key's text to txtPrice and rewrites the box according to Type. With no Type
        /// or with Price, the combined string is parsed and shown with N0, a whole number with
        /// group separators. With Percent, the raw string is kept. Exceptions are logged, not
        /// rethrown.
        /// </summary>
        private void SetInput(string input)
        {
            string StrInput = txtPrice.Text;
            try
            {
                // This reset only feeds the separator branch below, because StrInput is rebuilt
                // from txtPrice.Text before parsing.
                if (StrInput.Length > 10)
                    StrInput = "";

                // In Percent mode a "." or "/" key is stored as "/" and nothing is parsed. It is
                // appended unless the text has at most ten characters, already holds "." and holds
                // no "/". In the other modes the key falls through and is appended like a digit.
                if (input == "." || input == "/")
                {
                    if (Type != null && Type == EnWageCalculationMethod.Percent)
                    {
                        if (!StrInput.Contains(".") || StrInput.Contains("/"))
                            StrInput = txtPrice.Text + "/";
                        txtPrice.Text = StrInput;
                        return;
                    }
                }

                StrInput = txtPrice.Text + input;
                decimal val = Utilities.ParseToDecimal(StrInput, decimal.Zero, 3);

                // Type changes only in the constructor and on OK, so switching radio buttons while
                // typing does not change how digits are formatted.
                if (Type == null)
                    txtPrice.Text = string.Format("{0:N0}", val);
                else
                {
                    switch (Type)
                    {
                        case EnWageCalculationMethod.Price:
                            {
                                txtPrice.Text = val.ToString("N0");
                                break;
                            }
                        case EnWageCalculationMethod.Percent:
                            {
                                txtPrice.Text = StrInput;

                                break;
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Maps keys to the same actions as the panel. Up/Down step by 5000, Enter/F5 confirm,
        /// Escape cancels, Backspace deletes, and the digit, operator and separator keys append
        /// text.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            try
            {
                switch (keyData)
                {
                    case Keys.Up:
                        ucNumberPanel1_OnIncrease(5000, null);
                        break;
                    case Keys.Return:
                        btnOk.PerformClick();
                        break;
                    case Keys.Oemplus:
                    case Keys.Add:
                        // Operator keys append zeros as digits, e.g. "12" followed by "-" becomes
                        // "12000", shown as 12,000 in Price mode.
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
                    case Keys.NumPad1:
                    case Keys.D1:
                        ucNumberPanel1_OnButtonClick("1", null);
                        break;
                    case Keys.NumPad2:
                    case Keys.D2:
                        ucNumberPanel1_OnButtonClick("2", null);
                        break;
                    case Keys.NumPad3:
                    case Keys.D3:
                        ucNumberPanel1_OnButtonClick("3", null);
                        break;
                    case Keys.NumPad4:
                    case Keys.D4:
                        ucNumberPanel1_OnButtonClick("4", null);
                        break;
                    case Keys.NumPad5:
                    case Keys.D5:
                        ucNumberPanel1_OnButtonClick("5", null);
                        break;
                    case Keys.NumPad6:
                    case Keys.D6:
                        ucNumberPanel1_OnButtonClick("6", null);
                        break;
                    case Keys.NumPad7:
                    case Keys.D7:
                        ucNumberPanel1_OnButtonClick("7", null);
                        break;
                    case Keys.NumPad8:
                    case Keys.D8:
                        ucNumberPanel1_OnButtonClick("8", null);
                        break;
                    case Keys.NumPad9:
                    case Keys.D9:
                        ucNumberPanel1_OnButtonClick("9", null);
                        break;
                    case Keys.NumPad0:
                    case Keys.D0:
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
                        // Every decimal-point and slash key reaches SetInput as "/", and
                        // SetInput's Percent branch handles it specially.
                        ucNumberPanel1_OnButtonClick("/", null);
                        break;
                    case Keys.Down:
                        ucNumberPanel1_OnDecrease(5000, null);
                        break;
                }
                // Returning true consumes every key, including unmapped ones such as Tab, so the
                // key is not passed on for further processing.
                return true;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            // Reached only when the switch throws.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// _isDisposed is set before base.Dispose, so if the base call throws, the form still
        /// counts as disposed and later calls return at once.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        #endregion

        #region Constractor
        /// <summary>
        /// Sets Type and InputPrice before SetInput, because SetInput formats according to Type.
        /// </summary>
        public frmKeybord(string contextGuid, decimal inputPrice, EnWageCalculationMethod? type, string text) : base(contextGuid)
        {
            try
            {
                InitializeComponent();

                Text = text;
                Type = type;
                InputPrice = inputPrice;
                // Appends the starting value's decimal text to the empty box. rbPercent is still
                // unchecked at this point, so the 100 cap in txtPrice_TextChanged does not apply:
                // 150 with Percent is shown as "150" with no message.
                SetInput(InputPrice.ToString());

                // A null Type checks Amount but leaves Percent selectable. A given Type checks its
                // own radio button and disables the other.
                if (Type == null)
                {
                    rbAmount.Checked = true;
                    rbAmount.Enabled = rbPercent.Enabled = true;
                }
                else if (Type == EnWageCalculationMethod.Price)
                {
                    rbAmount.Checked = true;
                    rbPercent.Enabled = false;
                }
                else
                {
                    rbPercent.Checked = true;
                    rbAmount.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        #endregion


        #region - Events -
        private Task ucNumberPanel1_OnButtonClick(string value, EventArgs e)
        {
            try
            {
                SetInput(value);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Removes the last character shown, group separators included, without reformatting; an
        /// empty box stays empty.
        /// </summary>
        private Task ucNumberPanel1_OnClear(object sender, EventArgs e)
        {
            try
            {
                txtPrice.Text = (txtPrice.Text.Length > 0 ? txtPrice.Text.Substring(0, txtPrice.Text.Length - 1) : "");
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

            return Task.CompletedTask;
        }

        private Task ucNumberPanel1_OnDecrease(double value, EventArgs e)
        {
            try
            {
                // The step is taken from the text shown. It is skipped when it would go below
                // zero (e.g. 3000 minus 5000).
                var current = Utilities.ParseToDecimal(txtPrice.Text, decimal.Zero, 3);
                if ((current - (decimal)value) >= decimal.Zero)
                    txtPrice.Text = (current - (decimal)value).ToString("N0");
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Adds the step to the parsed text and shows the result with N0 whatever Type is. In
        /// percent mode, the TextChanged cap then pulls results above 100 back to 100.
        /// </summary>
        private Task ucNumberPanel1_OnIncrease(double value, EventArgs e)
        {
            try
            {
                txtPrice.Text = (Utilities.ParseToDecimal(txtPrice.Text, decimal.Zero, 3) + (decimal)value).ToString("N0");
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Cancel never touches InputPrice or Type, so they keep the constructor's values.
        /// </summary>
        private void ucButtons1_OnClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Disposes the form as soon as it closes. InputPrice and Type are auto-properties, so the
        /// caller can still read them afterwards.
        /// </summary>
        private void frmKeybord_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.Dispose(true);
        }

        /// <summary>
        /// Repeats the key mapping of ProcessCmdKey, so a change to one needs the same change in
        /// the other to keep keys consistent.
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
                    case Keys.Return:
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
                    case Keys.NumPad1:
                    case Keys.D1:
                        ucNumberPanel1_OnButtonClick("1", null);
                        break;
                    case Keys.NumPad2:
                    case Keys.D2:
                        ucNumberPanel1_OnButtonClick("2", null);
                        break;
                    case Keys.NumPad3:
                    case Keys.D3:
                        ucNumberPanel1_OnButtonClick("3", null);
                        break;
                    case Keys.NumPad4:
                    case Keys.D4:
                        ucNumberPanel1_OnButtonClick("4", null);
                        break;
                    case Keys.NumPad5:
                    case Keys.D5:
                        ucNumberPanel1_OnButtonClick("5", null);
                        break;
                    case Keys.NumPad6:
                    case Keys.D6:
                        ucNumberPanel1_OnButtonClick("6", null);
                        break;
                    case Keys.NumPad7:
                    case Keys.D7:
                        ucNumberPanel1_OnButtonClick("7", null);
                        break;
                    case Keys.NumPad8:
                    case Keys.D8:
                        ucNumberPanel1_OnButtonClick("8", null);
                        break;
                    case Keys.NumPad9:
                    case Keys.D9:
                        ucNumberPanel1_OnButtonClick("9", null);
                        break;
                    case Keys.NumPad0:
                    case Keys.D0:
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
                Serilog.Log.Error(ex, "");
            }
        }
        #endregion

        /// <summary>
        /// Rejects a value that parses to zero or less, including an empty box, by showing an error
        /// and keeping the dialog open. Otherwise it stores the method and value, then closes with
        /// OK.
        /// </summary>
        private void btnOk_OnClick(object sender, EventArgs e)
        {
            try
            {
                if (Utilities.ParseToDecimal(txtPrice.Text, decimal.Zero, 0) <= decimal.Zero)
                {
                    this.ShowError("مبلغ را وارد کنید", "خطا");
                    txtPrice.Focus();
                    return;
                }

                // If neither radio button is checked, Type keeps its previous value.
                if (rbAmount.Checked)
                    Type = EnWageCalculationMethod.Price;

                if (rbPercent.Checked)
                    Type = EnWageCalculationMethod.Percent;

                // Parses the value again here, with 3 as the last argument, rather than reusing
                // the value from the check above.
                InputPrice = Utilities.ParseToDecimal(txtPrice.Text, decimal.Zero, 3);

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private void txtPrice_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // The cap applies whenever rbPercent is checked, whether Type was given or not.
                if (!rbPercent.Checked)
                    return;
                // Percent values above 100 show a message and reset to "100". That assignment
                // raises TextChanged once more.
                if (Utilities.ParseToDecimal(txtPrice.Text, decimal.Zero, 0) <= 100)
                    return;
                this.ShowMessage("درصد وارد شده نمی تواند از 100 درصد بیشتر باشد", "پیغام سیستم");
                txtPrice.Text = "100";

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        #region Designer
        /// <summary>
        /// txtPrice is disabled here, so only the panel events and the key handlers can change its
        /// text. The panel, text-box, close and key events are also wired to their handlers here.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmKeybord));
            this.rbAmount = new RadioButton();
            this.rbPercent = new RadioButton();
            this.ucNumberPanel1 = new UcNumberPanel();
            this.ucGroupBox1 = new UcGroupBox();
            this.txtPrice = new TextBox();
            this.btnCancel = new UcButtons();
            this.btnOk = new UcButtons();
            this.SuspendLayout();
            // 
            // rbAmount
            // 
            this.rbAmount.AutoSize = true;
            this.rbAmount.Cursor = Cursors.Hand;
            this.rbAmount.Font = new Font("B Titr", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.rbAmount.ForeColor = Color.Black;
            this.rbAmount.Location = new Point(137, 4);
            this.rbAmount.Name = "rbAmount";
            this.rbAmount.Size = new Size(62, 37);
            this.rbAmount.TabIndex = 0;
            this.rbAmount.TabStop = true;
            this.rbAmount.Text = "مبلغ";
            this.rbAmount.UseVisualStyleBackColor = true;
            // 
            // rbPercent
            // 
            this.rbPercent.AutoSize = true;
            this.rbPercent.Cursor = Cursors.Hand;
            this.rbPercent.Font = new Font("B Titr", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.rbPercent.ForeColor = Color.Black;
            this.rbPercent.Location = new Point(269, 4);
            this.rbPercent.Name = "rbPercent";
            this.rbPercent.Size = new Size(73, 37);
            this.rbPercent.TabIndex = 1;
            this.rbPercent.TabStop = true;
            this.rbPercent.Text = "درصد";
            this.rbPercent.UseVisualStyleBackColor = true;
            // 
            // ucNumberPanel1
            // 
            this.ucNumberPanel1.BackColor = Color.FromArgb(252, 252, 255);
            this.ucNumberPanel1.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            this.ucNumberPanel1.Location = new Point(14, 100);
            this.ucNumberPanel1.Margin = new Padding(4, 3, 4, 3);
            this.ucNumberPanel1.Name = "ucNumberPanel1";
            this.ucNumberPanel1.PanelType = NumberPanelType.Segment;
            this.ucNumberPanel1.RightToLeft = RightToLeft.Yes;
            this.ucNumberPanel1.Size = new Size(434, 346);
            this.ucNumberPanel1.TabIndex = 2;
            this.ucNumberPanel1.OnButtonClick += new Func<string, EventArgs, Task>(this.ucNumberPanel1_OnButtonClick);
            this.ucNumberPanel1.OnClear += new Func<object, EventArgs, Task>(this.ucNumberPanel1_OnClear);
            this.ucNumberPanel1.OnIncrease += new Func<double, EventArgs, Task>(this.ucNumberPanel1_OnIncrease);
            this.ucNumberPanel1.OnDecrease += new Func<double, EventArgs, Task>(this.ucNumberPanel1_OnDecrease);
            // 
            // ucGroupBox1
            // 
            this.ucGroupBox1.BackColor = Color.Transparent;
            this.ucGroupBox1.DisplayFont = new Font("PeydaWeb Black", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.ucGroupBox1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox1.HeadHeight = 40;
            this.ucGroupBox1.IsShowHeader = false;
            this.ucGroupBox1.Location = new Point(3, 44);
            this.ucGroupBox1.Margin = new Padding(4, 5, 4, 5);
            this.ucGroupBox1.Name = "ucGroupBox1";
            this.ucGroupBox1.RightToLeft = RightToLeft.Yes;
            this.ucGroupBox1.Size = new Size(456, 446);
            this.ucGroupBox1.TabIndex = 3;
            this.ucGroupBox1.Title = "        عنوان";
            // 
            // txtPrice
            // 
            this.txtPrice.Enabled = false;
            this.txtPrice.Font = new Font("B Titr", 15.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.txtPrice.Location = new Point(63, 55);
            this.txtPrice.Name = "txtPrice";
            this.txtPrice.Size = new Size(341, 44);
            this.txtPrice.TabIndex = 5;
            this.txtPrice.TextAlign = HorizontalAlignment.Center;
            this.txtPrice.TextChanged += new EventHandler(this.txtPrice_TextChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = Color.Transparent;
            this.btnCancel.CornerType = EnButtonCornerType.Round;
            this.btnCancel.DisplayText = "انصراف(ESC)";
            this.btnCancel.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnCancel.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btnCancel.IsShowMoreDetails = false;
            this.btnCancel.Location = new Point(27, 446);
            this.btnCancel.Margin = new Padding(4, 5, 4, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.RightToLeft = RightToLeft.Yes;
            this.btnCancel.Size = new Size(127, 38);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnCancel.Type = EnButtonType.Normal;
            this.btnCancel.OnClick += new UcButtons.OnClickEventHandler(this.ucButtons1_OnClick);
            // 
            // btnOk
            // 
            this.btnOk.BackColor = Color.Transparent;
            this.btnOk.CornerType = EnButtonCornerType.Round;
            this.btnOk.DisplayText = "تایید(F5)";
            this.btnOk.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnOk.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btnOk.IsShowMoreDetails = false;
            this.btnOk.Location = new Point(162, 446);
            this.btnOk.Margin = new Padding(4, 5, 4, 5);
            this.btnOk.Name = "btnOk";
            this.btnOk.RightToLeft = RightToLeft.Yes;
            this.btnOk.Size = new Size(271, 38);
            this.btnOk.TabIndex = 7;
            this.btnOk.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnOk.Type = EnButtonType.Bold;
            this.btnOk.OnClick += new UcButtons.OnClickEventHandler(this.btnOk_OnClick);
            // 
            // frmKeybord
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.ClientSize = new Size(461, 490);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.txtPrice);
            this.Controls.Add(this.ucNumberPanel1);
            this.Controls.Add(this.rbPercent);
            this.Controls.Add(this.rbAmount);
            this.Controls.Add(this.ucGroupBox1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmKeybord";
            this.RightToLeft = RightToLeft.Yes;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormClosed += new FormClosedEventHandler(this.frmKeybord_FormClosed);
            this.KeyDown += new KeyEventHandler(this.frmKeybord_KeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
