/*
 * Shows a dialog where the user enters a bank's real balance next to the balance computed from its
 * Gardesh rows up to a date, and confirms the real value. The constructor stores the given amount,
 * bank guid and date, then starts SetDataAsync on a pool thread. SetDataAsync loads the bank and
 * the rows, keeps the newest row's remainder in AccountInGardesh, and fills the controls on the UI
 * thread. Each signed amount is shown as a magnitude plus a side in cmbBankType: index 0 is
 * negative, 1 is positive and 2 is zero. Each edit reruns SetRemain, and confirming writes the
 * signed value back to RealAccount.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Cache;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities.Filters;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Khazane
{
    public class frmHavaleRealAmount : AccountingBaseForm
    {
        /// <summary>
        /// Set at the start of Dispose and read through IsDisposed, so the polling loop in
        /// SetDataAsync and repeated Dispose calls both see disposal at once.
        /// </summary>
        private bool _isDisposed;
        private System.ComponentModel.IContainer components = null;
        private FormCustom.UC.UcButtons BTNClose;
        private FormCustom.UC.UcButtons BTNInsert;
        private DevComponents.DotNetBar.PanelEx panelEx3;
        internal FormCustom.CurrencyTextBox.TextBoxFa txtRealAccount;
        internal System.Windows.Forms.Label label35;
        internal FormCustom.CurrencyTextBox.TextBoxFa txtAccountInGardesh;
        internal System.Windows.Forms.Label label1;
        internal System.Windows.Forms.Label lblBankName;
        internal System.Windows.Forms.Label label2;
        internal System.Windows.Forms.Label lblBankTashkhis;
        internal System.Windows.Forms.ComboBox cmbBankType;
        internal DevComponents.DotNetBar.Controls.Line label3;
        internal System.Windows.Forms.Label lblRemain;

        /// <summary>
        /// Signed result read by the caller: negative for side 0, positive for side 1, zero for
        /// side 2.
        /// </summary>
        public decimal RealAccount { get;private set; }
        /// <summary>
        /// Remainder of the newest row returned for the bank and date, or 0 when nothing comes
        /// back.
        /// </summary>
        public decimal AccountInGardesh { get;private set; }

        /// <summary>
        /// contextGuid goes to the base form, which exposes it as ContextGuid for the Business
        /// calls.
        /// </summary>
        public frmHavaleRealAmount(string contextGuid, Guid bankGuid, decimal realAccount, DateTime dateM) :
            base(contextGuid)
        {
            try
            {
                InitializeComponent();
                RealAccount = realAccount;
                BankGuid = bankGuid;
                DateM = dateM;
                // Not awaited, so the constructor returns before any data arrives; SetDataAsync
                // catches its own exceptions.
                Task.Run(SetDataAsync);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public Guid BankGuid { get; private set; }
        /// <summary>
        /// Hides the base member so that a Dispose already in progress counts as disposed even
        /// before base.Dispose finishes.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || _isDisposed;
        public DateTime DateM { get; private set; }

        private async Task SetDataAsync()
        {
            try
            {
                // This token is never passed to the calls below. It only ends the wait for the
                // handle and skips the update once 60 seconds have passed since loading began.
                CancellationToken token =
                    new CancellationTokenSource(60000).Token;
                // A null bank leaves lblBankName empty later, because of the null-conditional
                // access.
                var bank = await BankBusiness.GetAsync(ContextGuid, BankGuid);

                var filter = new GardeshTafsiliFilter
                {
                    Date2 = DateM,
                    TafsilGuid = BankGuid,
                    MoeinGuids = new List<Guid> { ParentDefaults.MoeinCoding.CLSMoein4 }
                };

                var res = await GardeshTafsilBusiness.GetAllAsync(ContextGuid, filter, system);
                // Null results or an empty list give 0. Among rows with equal dates, the stable
                // sort keeps their returned order, so the first of them wins.
                AccountInGardesh = res?.value?.OrderByDescending(q => q.Date).FirstOrDefault()?.Rem ?? 0;

                // BeginInvoke needs a window handle. Loading runs on a pool thread and can finish
                // before the form is shown, so poll every 100 ms until the handle exists, the form
                // is disposed or the token ends.
                while (!IsHandleCreated && !IsDisposed && !token.IsCancellationRequested)
                {
                    await Task.Delay(100);
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // The update is queued without waiting. The lambda has its own try because an
                // exception on the UI thread would not reach the outer catch.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        lblBankName.Text = bank?.Name;
                        // Example: RealAccount -1500 shows 1500 with index 0. Changing
                        // SelectedIndex raises SelectedIndexChanged, which reruns SetRemain
                        // against the AccountInGardesh value already set above.
                        if (RealAccount == 0)
                        {
                            txtRealAccount.Value = RealAccount;
                            cmbBankType.SelectedIndex = 2;
                        }
                        else if (RealAccount > 0)
                        {
                            txtRealAccount.Value = RealAccount;
                            cmbBankType.SelectedIndex = 1;
                        }
                        else if (RealAccount < 0)
                        {
                            txtRealAccount.Value = -RealAccount;
                            cmbBankType.SelectedIndex = 0;
                        }

                        // The box holds only the magnitude. The side goes to lblBankTashkhis with
                        // the same text as combo item 1 for positive and item 0 for negative,
                        // matching the combo's sign mapping.
                        txtAccountInGardesh.Value = Math.Abs(AccountInGardesh);

                        if (AccountInGardesh > 0)
                        {
                            lblBankTashkhis.Text = Utilities.GetTranslate("بس");
                        }
                        else if (AccountInGardesh < 0)
                        {
                            lblBankTashkhis.Text = Utilities.GetTranslate("بد");
                        }
                        else
                        {
                            lblBankTashkhis.Text = "";
                        }
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Turns the entered amount and side back into a signed value and shows its difference from
        /// AccountInGardesh. Any index other than 0 or 2, including -1 before a side is chosen,
        /// counts as positive.
        /// </summary>
        private void SetRemain()
        {
            try
            {
                decimal mande;
                {
                    mande = 0;
                    if (cmbBankType.SelectedIndex == 0)
                    {
                        mande = -txtRealAccount.Value;
                    }
                    else if (cmbBankType.SelectedIndex == 2)
                    {
                        mande = 0;
                    }
                    else
                    {
                        mande = txtRealAccount.Value;
                    }
                }
                // Example: AccountInGardesh 500 with side 0 and 200 gives mande -200 and res 700,
                // shown as 700 with item 1's text. Side 1 with 500 gives res 0 and the
                // zero-balance text.
                var res = AccountInGardesh - mande;
                if (res > 0)
                {
                    lblRemain.Text = Utilities.GetTranslate($"{res:N0} بس");
                }
                else if (res < 0)
                {
                    lblRemain.Text = Utilities.GetTranslate($"{-res:N0} بد");
                }
                else
                {
                    lblRemain.Text = Utilities.GetTranslate("بی حساب");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// The guard makes the call from FormClosed and any later Dispose by the caller safe to
        /// combine. Any exception here is logged and not rethrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }

                _isDisposed = true;
                if (disposing)
                {
                    components?.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private void frmHavaleRealAmount_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        {
                            BTNClose.PerformClick();
                            break;
                        }

                    // Copies the computed balance into the real-amount fields with the same sign
                    // mapping as SetDataAsync, so SetRemain then shows no difference. Example:
                    // -800 becomes 800 with index 0.
                    case Keys.Space:
                        {
                            if (AccountInGardesh == 0)
                            {
                                txtRealAccount.Value = AccountInGardesh;
                                cmbBankType.SelectedIndex = 2;
                            }
                            else if (AccountInGardesh > 0)
                            {
                                txtRealAccount.Value = AccountInGardesh;
                                cmbBankType.SelectedIndex = 1;
                            }
                            else if (AccountInGardesh < 0)
                            {
                                txtRealAccount.Value = -AccountInGardesh;
                                cmbBankType.SelectedIndex = 0;
                            }

                            break;
                        }

                    // F5 and Escape reuse the button handlers so that keyboard and mouse follow
                    // one path.
                    case Keys.F5:
                        {
                            BTNInsert.PerformClick();
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private void BTNClose_OnClick(object sender, EventArgs e)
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
        /// With no side selected, no branch runs and RealAccount keeps the constructor's value
        /// while the dialog still closes with OK.
        /// </summary>
        private void BTNInsert_OnClick(object sender, EventArgs e)
        {
            try
            {
                // The sign of the stored value follows the chosen side. Index 2 is accepted only
                // with a zero amount, and then RealAccount is set to zero.
                if (cmbBankType.SelectedIndex == 0)
                {
                    RealAccount = -txtRealAccount.Value;
                }
                else if (cmbBankType.SelectedIndex == 1)
                {
                    RealAccount = txtRealAccount.Value;
                }
                else if (cmbBankType.SelectedIndex == 2 && txtRealAccount.Value != 0)
                {
                    this.ShowError(Utilities.GetTranslate("لطفا بدهکار و یا بستانکار بودن حساب را مشخص نمایید"), "خطا");
                    return;
                }
                else if (cmbBankType.SelectedIndex == 2)
                {
                    RealAccount = 0;
                }

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// The form disposes itself on close. RealAccount is an auto-property, so the caller can
        /// still read it afterwards.
        /// </summary>
        private void frmHavaleRealAmount_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }
        /// <summary>
        /// Both TextChanged and ValueChanged are wired to SetRemain, so the difference follows
        /// typing as well as value changes made in code.
        /// </summary>
        private void txtRealAccount_TextChanged(object sender, EventArgs e)
        {
            SetRemain();
        }
        private void cmbBankType_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetRemain();
        }

        private void txtRealAccount_ValueChanged(object sender, EventArgs e)
        {
            SetRemain();
        }

        /// <summary>
        /// The order of cmbBankType's three items defines the sign mapping used in SetDataAsync,
        /// SetRemain, the Space key and BTNInsert, so reordering them changes every one of those.
        /// txtAccountInGardesh is read-only and only txtRealAccount takes input.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmHavaleRealAmount));
            this.BTNClose = new FormCustom.UC.UcButtons();
            this.BTNInsert = new FormCustom.UC.UcButtons();
            this.panelEx3 = new DevComponents.DotNetBar.PanelEx();
            this.cmbBankType = new System.Windows.Forms.ComboBox();
            this.lblBankTashkhis = new System.Windows.Forms.Label();
            this.txtAccountInGardesh = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.label3 = new DevComponents.DotNetBar.Controls.Line();
            this.lblRemain = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtRealAccount = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.lblBankName = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label35 = new System.Windows.Forms.Label();
            this.panelEx3.SuspendLayout();
            this.SuspendLayout();
            // 
            // BTNClose
            // 
            this.BTNClose.BackColor = System.Drawing.Color.Transparent;
            this.BTNClose.CornerType = FormCustom.UC.EnButtonCornerType.None;
            this.BTNClose.DisplayText = "[انصراف (Esc)]";
            this.BTNClose.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNClose.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.BTNClose.IsShowMoreDetails = false;
            this.BTNClose.Location = new System.Drawing.Point(5, 174);
            this.BTNClose.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.BTNClose.Name = "BTNClose";
            this.BTNClose.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BTNClose.Size = new System.Drawing.Size(134, 28);
            this.BTNClose.TabIndex = 2;
            this.BTNClose.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.BTNClose.Type = FormCustom.UC.EnButtonType.Normal;
            this.BTNClose.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.BTNClose_OnClick);
            // 
            // BTNInsert
            // 
            this.BTNInsert.BackColor = System.Drawing.Color.Transparent;
            this.BTNInsert.CornerType = FormCustom.UC.EnButtonCornerType.None;
            this.BTNInsert.DisplayText = "[تایید (F5)]";
            this.BTNInsert.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNInsert.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.BTNInsert.IsShowMoreDetails = false;
            this.BTNInsert.Location = new System.Drawing.Point(209, 174);
            this.BTNInsert.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.BTNInsert.Name = "BTNInsert";
            this.BTNInsert.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BTNInsert.Size = new System.Drawing.Size(164, 28);
            this.BTNInsert.TabIndex = 1;
            this.BTNInsert.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNInsert.Type = FormCustom.UC.EnButtonType.Success;
            this.BTNInsert.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.BTNInsert_OnClick);
            // 
            // panelEx3
            // 
            this.panelEx3.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx3.Controls.Add(this.cmbBankType);
            this.panelEx3.Controls.Add(this.lblBankTashkhis);
            this.panelEx3.Controls.Add(this.txtAccountInGardesh);
            this.panelEx3.Controls.Add(this.label3);
            this.panelEx3.Controls.Add(this.lblRemain);
            this.panelEx3.Controls.Add(this.label1);
            this.panelEx3.Controls.Add(this.txtRealAccount);
            this.panelEx3.Controls.Add(this.lblBankName);
            this.panelEx3.Controls.Add(this.label2);
            this.panelEx3.Controls.Add(this.label35);
            this.panelEx3.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx3.Location = new System.Drawing.Point(5, 4);
            this.panelEx3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEx3.Name = "panelEx3";
            this.panelEx3.Size = new System.Drawing.Size(368, 166);
            this.panelEx3.Style.BackColor1.Color = System.Drawing.Color.White;
            this.panelEx3.Style.BackColor2.Color = System.Drawing.Color.White;
            this.panelEx3.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx3.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(65)))), ((int)(((byte)(81)))), ((int)(((byte)(220)))));
            this.panelEx3.Style.BorderWidth = 2;
            this.panelEx3.Style.CornerDiameter = 10;
            this.panelEx3.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx3.TabIndex = 0;
            // 
            // cmbBankType
            // 
            this.cmbBankType.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmbBankType.DisplayMember = "Name";
            this.cmbBankType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBankType.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.cmbBankType.FormattingEnabled = true;
            this.cmbBankType.Items.AddRange(new object[] {
            "بد",
            "بس",
            "بی حساب"});
            this.cmbBankType.Location = new System.Drawing.Point(7, 39);
            this.cmbBankType.Name = "cmbBankType";
            this.cmbBankType.Size = new System.Drawing.Size(54, 28);
            this.cmbBankType.TabIndex = 6;
            this.cmbBankType.ValueMember = "Guid";
            this.cmbBankType.SelectedIndexChanged += new System.EventHandler(this.cmbBankType_SelectedIndexChanged);
            // 
            // lblBankTashkhis
            // 
            this.lblBankTashkhis.BackColor = System.Drawing.Color.Transparent;
            this.lblBankTashkhis.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblBankTashkhis.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblBankTashkhis.Location = new System.Drawing.Point(21, 74);
            this.lblBankTashkhis.Name = "lblBankTashkhis";
            this.lblBankTashkhis.Size = new System.Drawing.Size(38, 18);
            this.lblBankTashkhis.TabIndex = 193;
            this.lblBankTashkhis.Text = "---";
            this.lblBankTashkhis.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtAccountInGardesh
            // 
            this.txtAccountInGardesh.AllowEmpty = false;
            this.txtAccountInGardesh.BackColor = System.Drawing.Color.White;
            this.txtAccountInGardesh.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.txtAccountInGardesh.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.txtAccountInGardesh.BackcolorTooltip = System.Drawing.Color.Red;
            this.txtAccountInGardesh.CurrencyFormat = "N0";
            this.txtAccountInGardesh.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.txtAccountInGardesh.ForeColor = System.Drawing.Color.Black;
            this.txtAccountInGardesh.ForeColorTooltip = System.Drawing.Color.Black;
            this.txtAccountInGardesh.GetColoresFromSettingDLL = true;
            this.txtAccountInGardesh.HandleKeydown = false;
            this.txtAccountInGardesh.Location = new System.Drawing.Point(65, 71);
            this.txtAccountInGardesh.MaxLength = 19;
            this.txtAccountInGardesh.Name = "txtAccountInGardesh";
            this.txtAccountInGardesh.ReadOnly = true;
            this.txtAccountInGardesh.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.txtAccountInGardesh.SendShiftTabAfterDown = false;
            this.txtAccountInGardesh.SendShiftTabAfterEnter = false;
            this.txtAccountInGardesh.SendTabAfterEnter = false;
            this.txtAccountInGardesh.SendTabAfterUP = false;
            this.txtAccountInGardesh.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.Both;
            this.txtAccountInGardesh.ShowToolTipText = true;
            this.txtAccountInGardesh.Size = new System.Drawing.Size(185, 27);
            this.txtAccountInGardesh.TabIndex = 1;
            this.txtAccountInGardesh.Text = "0";
            this.txtAccountInGardesh.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtAccountInGardesh.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.txtAccountInGardesh.ToolTipPostFix = "";
            this.txtAccountInGardesh.TootTipDelay = 10000;
            this.txtAccountInGardesh.Value = 0M;
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(21, 99);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(324, 18);
            this.label3.TabIndex = 192;
            this.label3.Text = "موجودی در گردش:";
            // 
            // lblRemain
            // 
            this.lblRemain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblRemain.BackColor = System.Drawing.Color.Transparent;
            this.lblRemain.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblRemain.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblRemain.Location = new System.Drawing.Point(7, 120);
            this.lblRemain.Name = "lblRemain";
            this.lblRemain.Size = new System.Drawing.Size(350, 32);
            this.lblRemain.TabIndex = 192;
            this.lblRemain.Text = "00";
            this.lblRemain.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(248, 74);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(110, 20);
            this.label1.TabIndex = 192;
            this.label1.Text = "[موجودی در گردش:]";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtRealAccount
            // 
            this.txtRealAccount.AllowEmpty = false;
            this.txtRealAccount.BackColor = System.Drawing.Color.White;
            this.txtRealAccount.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.txtRealAccount.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.txtRealAccount.BackcolorTooltip = System.Drawing.Color.Red;
            this.txtRealAccount.CurrencyFormat = "N0";
            this.txtRealAccount.Font = new System.Drawing.Font("B Yekan", 9.75F);
            this.txtRealAccount.ForeColor = System.Drawing.Color.Black;
            this.txtRealAccount.ForeColorTooltip = System.Drawing.Color.Black;
            this.txtRealAccount.GetColoresFromSettingDLL = true;
            this.txtRealAccount.HandleKeydown = false;
            this.txtRealAccount.Location = new System.Drawing.Point(65, 39);
            this.txtRealAccount.MaxLength = 19;
            this.txtRealAccount.Name = "txtRealAccount";
            this.txtRealAccount.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.txtRealAccount.SendShiftTabAfterDown = false;
            this.txtRealAccount.SendShiftTabAfterEnter = false;
            this.txtRealAccount.SendTabAfterEnter = false;
            this.txtRealAccount.SendTabAfterUP = false;
            this.txtRealAccount.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.Both;
            this.txtRealAccount.ShowToolTipText = true;
            this.txtRealAccount.Size = new System.Drawing.Size(185, 27);
            this.txtRealAccount.TabIndex = 0;
            this.txtRealAccount.Text = "0";
            this.txtRealAccount.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtRealAccount.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.txtRealAccount.ToolTipPostFix = "";
            this.txtRealAccount.TootTipDelay = 10000;
            this.txtRealAccount.Value = 0M;
            this.txtRealAccount.ValueChanged += new System.EventHandler(this.txtRealAccount_ValueChanged);
            this.txtRealAccount.TextChanged += new System.EventHandler(this.txtRealAccount_TextChanged);
            // 
            // lblBankName
            // 
            this.lblBankName.BackColor = System.Drawing.Color.Transparent;
            this.lblBankName.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblBankName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblBankName.Location = new System.Drawing.Point(21, 14);
            this.lblBankName.Name = "lblBankName";
            this.lblBankName.Size = new System.Drawing.Size(232, 18);
            this.lblBankName.TabIndex = 192;
            this.lblBankName.Text = "---";
            this.lblBankName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(299, 13);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(62, 20);
            this.label2.TabIndex = 192;
            this.label2.Text = "[نام بانک:]";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label35
            // 
            this.label35.AutoSize = true;
            this.label35.BackColor = System.Drawing.Color.Transparent;
            this.label35.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.label35.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label35.Location = new System.Drawing.Point(268, 42);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(93, 20);
            this.label35.TabIndex = 192;
            this.label35.Text = "[موجودی واقعی:]";
            this.label35.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // frmHavaleRealAmount
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(377, 206);
            this.Controls.Add(this.BTNClose);
            this.Controls.Add(this.BTNInsert);
            this.Controls.Add(this.panelEx3);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmHavaleRealAmount";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[موجودی واقعی بانک]";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmHavaleRealAmount_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmHavaleRealAmount_KeyDown);
            this.panelEx3.ResumeLayout(false);
            this.panelEx3.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
