/*
 * A WinForms control for one card-payment row on a sale form. It holds an amount box, a bank-code
 * box, a description box, a calculator icon and a POS icon. Typing a bank code looks the bank up,
 * shows its name as the panel title, and shows the POS icon only when the bank has a port name.
 * Clicking the POS icon runs PosAsync, which opens FRMPos with the bank's connection settings; on
 * success it locks the row and stores the transaction reference fields. Amount changes are raised
 * through PriceChenged, and the resolved bank Guid is cached in _bankGuid.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Settings.Accounting;
using Pos2PC;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Sell_.UC
{
    /// <summary>
    /// ContextGuid must be set before any bank lookup or POS call, because every business call here
    /// is scoped by it.
    /// </summary>
    public class UCBank : UserControl, IHasContext
    {
        public UCBank()
        {
            InitializeComponent();
        }
        public delegate void PriceChengedHandler(decimal Price);
        public event PriceChengedHandler PriceChenged;

        /// <summary>
        /// Backing value for Price; it can lag the amount box while the user is typing, until
        /// OnPriceChenged copies the box value in.
        /// </summary>
        private decimal _price;
        /// <summary>
        /// Cached bank Guid, where Guid.Empty means no bank is resolved; SetBankGuidAsync
        /// overwrites it on every bank-code edit.
        /// </summary>
        private Guid _bankGuid;
        private string _description;
        private System.ComponentModel.IContainer components;
        private GroupPanel groupPanel1;
        private PictureBox PicPOS1;
        private FormCustom.CurrencyTextBox.TextBoxFa TXTBankPrice;
        private TextBoxX TXTBankCode1;
        private TextBoxX TXTDescription;
        private PictureBox picPrice;

        public string Description
        {
            // A null backing value reads as an empty string, and the result is always trimmed.
            get { return (_description ?? "").Trim(); }
            set
            {
                _description = value;
                TXTDescription.Text = value.Trim();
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
        /// After a successful PosAsync the icon is hidden, so this reads false for a row that has
        /// already been paid by POS.
        /// </summary>
        public bool ISPOS
        {
            get
            {
                return PicPOS1.Visible && PicPOS1.Enabled;
            }
        }
        /// <summary>
        /// Amount still owed, not counting this row's own share. Example: FactorTotalSum 1000,
        /// TotalRecept 700 including this row's Price 200, gives 1000 - (700 - 200) = 500.
        /// </summary>
        public decimal Rem
        {
            get
            {
                return FactorTotalSum - (TotalRecept - Price);
            }
        }
        public string ContextGuid { get; set; }

        public decimal Price
        {
            get => _price;
            // The box is not overwritten while it has focus, so a programmatic set does not fight
            // the user's typing.
            set
            {
                _price = value;
                if (!TXTBankPrice.Focused)
                    TXTBankPrice.Value = value;
            }
        }

        public async Task<bool> PosAsync(decimal price)
        {
            // Records the last step reached; it goes into the error log as #Line_n to locate where
            // a failure happened.
            var line = 1;
            try
            {
                // The amount box is disabled after a successful payment, so a second POS call on
                // the same row returns false here.
                if (!TXTBankPrice.Enabled || !TXTBankPrice.Visible) return false;
                line = 2;
                Price = price;
                line = 3;
                if (Price <= 0) return false;
                line = 4;
                var bank = await BankBusiness.GetAsync(ContextGuid, TXTBankCode1.Text.ParseToLong());
                line = 6;
                AccGlobalSettings settings = await LocalSettingBusiness.GetSettingAsync(this.ContextGuid);
                // An unknown bank falls back to EnumConnectionType.None, a null port and speed 0.
                var frm = new FRMPos(ContextGuid, TXTDescription.Text, bank?.ConnectionType ?? EnumConnectionType.None,
                    bank?.PortName, bank?.PortSpeed ?? 0, Price, "", "", settings.PcPoss.CurrencyMode);
                line = 70;
                FormCustom.Utilities.CheckVisibility(this);
                line = 71;
                // Both a cancelled dialog and a dialog reporting Error count as failure, leaving
                // the row unchanged.
                if (frm.ShowDialog(this) != DialogResult.OK || frm.Error) return false;

                line = 8;
                TXTDescription.Text = frm?.FullDescription;
                line = 9;
                TXTDescription.ReadOnly = true;
                line = 10;
                PicPOS1.Visible = false;
                line = 11;
                TXTBankPrice.Enabled = false;
                line = 12;
                // The description box takes over the hidden bank-code box's width plus 20 pixels.
                TXTDescription.Width = TXTDescription.Width + TXTBankCode1.Width + 20;
                line = 13;
                TXTBankCode1.Visible = false;
                line = 14;
                Number = frm?.SanadNO;
                line = 15;
                Peygiri = frm?.SequenceNumber;
                line = 16;
                Marja = frm?.RefrencedNumber;
                line = 17;
                Payane = frm?.TerminalCode;
                line = 18;
                Pardazande = frm?.CardNumber;
                line = 19;
                Desc = "PCPOS";
                line = 20;
                return true;
            }
            catch (Exception e)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(e, $"#Line_{line}");
                return false;
            }
        }

        private void OnPriceChenged(decimal price)
        {
            try
            {
                // Only user edits are copied into Price, since programmatic sets already updated
                // it; listeners are notified either way.
                if (TXTBankPrice.Focused)
                    Price = price;
                PriceChenged?.Invoke(price);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        public async Task<Guid> GetBankGuidAsync()
        {
            try
            {
                // A cached Guid is returned without a lookup; bank-code edits refresh the cache
                // through SetBankGuidAsync.
                if (_bankGuid != Guid.Empty) return _bankGuid;
                // An empty or blank code returns Guid.Empty without calling the business layer.
                if (string.IsNullOrEmpty(TXTBankCode1.Text.Trim())) return Guid.Empty;
                var bank = await TafsilBusiness.GetByTypeAndCodeAsync(this.ContextGuid, EnSystem.Accounting,
                    HesabType.Bank, TXTBankCode1.Text.ParseToLong());
                _bankGuid = bank?.Guid ?? Guid.Empty;
                return _bankGuid;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }

            // Reached only when the lookup throws, which also yields Guid.Empty.
            return Guid.Empty;
        }
        public async Task SetBankGuidAsync(Guid value)
        {
            try
            {
                var bank = await BankBusiness.GetAsync(ContextGuid,value);
                _bankGuid = bank?.Guid ?? Guid.Empty;
                if (bank != null && bank?.Guid != Guid.Empty)
                {
                    PicPOS1.Visible = string.IsNullOrEmpty(bank?.PortName) == false;
                    TXTBankCode1.Text = bank.Code.ToString();
                    groupPanel1.Text = bank.Name;
                }
                else
                {
                    PicPOS1.Visible = false;
                    // The code is not cleared while the user is typing it; otherwise a partly
                    // typed, not-yet-matching code would be erased.
                    if (!TXTBankCode1.Focused)
                        TXTBankCode1.Text = "";
                    groupPanel1.Text = Utilities.GetTranslate("کارت خوان");
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        private async void PicPOS1_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty amount is filled from Rem in both the box and Price before calling the
                // POS.
                if (Price <= 0)
                    Price = TXTBankPrice.Value = Rem;

                // PosAsync is still called after this message, but with Price <= 0 it returns
                // false without opening FRMPos.
                if (Price <= 0)
                    MessageBox.Show(Utilities.GetTranslate("مبلغ مشخص نشده است"),
                        Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.OK, MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);

                await PosAsync(Price);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }

        }
        private async void TXTBankCode1_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // The code is resolved to a bank here, and SetBankGuidAsync then fetches it again
                // by Guid to update the display.
                var bank =
                    await BankBusiness.GetAsync(ContextGuid, TXTBankCode1.Text.ParseToLong());

                await SetBankGuidAsync(bank?.Guid ?? Guid.Empty);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }

        }
        private async void picPrice_Click(object sender, EventArgs e)
        {
            try
            {
                // Opens the price calculator seeded with the current amount formatted with group
                // separators and no decimals.
                var frm = new factor.FrmPrice(ContextGuid, null, TXTBankPrice.Value.ToString("N0"));
                if (await frm.ShowAsync(this) != DialogResult.OK)
                    return;

                Price = TXTBankPrice.Value = frm.Price;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        private void TXTBankPrice_TextChanged(object sender, EventArgs e)
        {
            OnPriceChenged(TXTBankPrice.Value);
        }
        private void TXTBankPrice_KeyDown(object sender, KeyEventArgs e)
        {
            // Space fills in the remaining amount, but only while something is still owed.
            if (e.KeyCode == Keys.Space && Rem > 0)
                TXTBankPrice.Value = Rem;
        }
        private void TXTBankCode1_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter moves focus to the next control, like Tab.
            if (e.KeyCode == Keys.Return)
                SendKeys.Send("{TAB}");
        }
        private void TXTDescription_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                SendKeys.Send("{TAB}");
        }
        private void TXTDescription_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Only focused edits update Description, so text written by code, such as in
                // PosAsync, leaves _description unchanged.
                if (!TXTDescription.Focused) return;
                Description = TXTDescription.Text;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Tab order runs amount (17), bank code (19), POS icon (20), description (21); the
        /// handlers above are wired up here.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupPanel1 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.picPrice = new System.Windows.Forms.PictureBox();
            this.PicPOS1 = new System.Windows.Forms.PictureBox();
            this.TXTBankPrice = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.TXTBankCode1 = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.TXTDescription = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.groupPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPrice)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicPOS1)).BeginInit();
            this.SuspendLayout();
            // 
            // groupPanel1
            // 
            this.groupPanel1.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupPanel1.Controls.Add(this.picPrice);
            this.groupPanel1.Controls.Add(this.PicPOS1);
            this.groupPanel1.Controls.Add(this.TXTBankPrice);
            this.groupPanel1.Controls.Add(this.TXTBankCode1);
            this.groupPanel1.Controls.Add(this.TXTDescription);
            this.groupPanel1.DisabledBackColor = System.Drawing.Color.Empty;
            this.groupPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupPanel1.Location = new System.Drawing.Point(0, 0);
            this.groupPanel1.Name = "groupPanel1";
            this.groupPanel1.Size = new System.Drawing.Size(423, 51);
            this.groupPanel1.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupPanel1.Style.BackColorGradientAngle = 90;
            this.groupPanel1.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupPanel1.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel1.Style.BorderBottomWidth = 1;
            this.groupPanel1.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupPanel1.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel1.Style.BorderLeftWidth = 1;
            this.groupPanel1.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel1.Style.BorderRightWidth = 1;
            this.groupPanel1.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel1.Style.BorderTopWidth = 1;
            this.groupPanel1.Style.CornerDiameter = 4;
            this.groupPanel1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanel1.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupPanel1.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupPanel1.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupPanel1.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel1.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel1.TabIndex = 1;
            this.groupPanel1.Text = "groupPanel1";
            // 
            // picPrice
            // 
            this.picPrice.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picPrice.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picPrice.Image = global::AccountingUi.Properties.Resources.Calculation;
            this.picPrice.Location = new System.Drawing.Point(278, -1);
            this.picPrice.Name = "picPrice";
            this.picPrice.Size = new System.Drawing.Size(30, 29);
            this.picPrice.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picPrice.TabIndex = 22;
            this.picPrice.TabStop = false;
            this.picPrice.Click += new System.EventHandler(this.picPrice_Click);
            // 
            // PicPOS1
            // 
            this.PicPOS1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.PicPOS1.Image = global::AccountingUi.Properties.Resources.pos;
            this.PicPOS1.Location = new System.Drawing.Point(185, -2);
            this.PicPOS1.Name = "PicPOS1";
            this.PicPOS1.Size = new System.Drawing.Size(31, 30);
            this.PicPOS1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.PicPOS1.TabIndex = 20;
            this.PicPOS1.TabStop = false;
            this.PicPOS1.Click += new System.EventHandler(this.PicPOS1_Click);
            // 
            // TXTBankPrice
            // 
            this.TXTBankPrice.AllowEmpty = true;
            this.TXTBankPrice.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTBankPrice.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TXTBankPrice.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TXTBankPrice.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTBankPrice.CurrencyFormat = "";
            this.TXTBankPrice.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTBankPrice.ForeColorTooltip = System.Drawing.Color.Black;
            this.TXTBankPrice.GetColoresFromSettingDLL = true;
            this.TXTBankPrice.HandleKeydown = true;
            this.TXTBankPrice.Location = new System.Drawing.Point(309, -2);
            this.TXTBankPrice.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.TXTBankPrice.MaxLength = 19;
            this.TXTBankPrice.Name = "TXTBankPrice";
            this.TXTBankPrice.SendShiftTabAfterDown = true;
            this.TXTBankPrice.SendShiftTabAfterEnter = true;
            this.TXTBankPrice.SendTabAfterEnter = true;
            this.TXTBankPrice.SendTabAfterUP = true;
            this.TXTBankPrice.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ToolTip;
            this.TXTBankPrice.ShowToolTipText = true;
            this.TXTBankPrice.Size = new System.Drawing.Size(105, 29);
            this.TXTBankPrice.TabIndex = 17;
            this.TXTBankPrice.Text = "0";
            this.TXTBankPrice.ToolTipFont = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTBankPrice.ToolTipPostFix = "";
            this.TXTBankPrice.TootTipDelay = 1000;
            this.TXTBankPrice.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.TXTBankPrice.TextChanged += new System.EventHandler(this.TXTBankPrice_TextChanged);
            this.TXTBankPrice.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TXTBankPrice_KeyDown);
            // 
            // TXTBankCode1
            // 
            this.TXTBankCode1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTBankCode1.Border.Class = "TextBoxBorder";
            this.TXTBankCode1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTBankCode1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F);
            this.TXTBankCode1.Location = new System.Drawing.Point(215, -2);
            this.TXTBankCode1.Name = "TXTBankCode1";
            this.TXTBankCode1.Size = new System.Drawing.Size(64, 29);
            this.TXTBankCode1.TabIndex = 19;
            this.TXTBankCode1.TextChanged += new System.EventHandler(this.TXTBankCode1_TextChanged);
            this.TXTBankCode1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TXTBankCode1_KeyDown);
            // 
            // TXTDescription
            // 
            this.TXTDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTDescription.Border.Class = "TextBoxBorder";
            this.TXTDescription.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F);
            this.TXTDescription.Location = new System.Drawing.Point(2, -2);
            this.TXTDescription.Name = "TXTDescription";
            this.TXTDescription.Size = new System.Drawing.Size(188, 29);
            this.TXTDescription.TabIndex = 21;
            this.TXTDescription.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.TXTDescription.TextChanged += new System.EventHandler(this.TXTDescription_TextChanged);
            this.TXTDescription.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TXTDescription_KeyDown);
            // 
            // UCBank
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupPanel1);
            this.Name = "UCBank";
            this.Size = new System.Drawing.Size(423, 51);
            this.groupPanel1.ResumeLayout(false);
            this.groupPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPrice)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PicPOS1)).EndInit();
            this.ResumeLayout(false);

        }

    }
}
