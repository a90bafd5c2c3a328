/*
 * Shows a fixed-size dialog that adds or edits one bank account type record. The first constructor
 * creates a new BankHesabType for the context; the second takes an existing one and loads its Name
 * and Desc into the text boxes. On register, GetData copies the trimmed text back into the record
 * and CheckValid rejects an empty type name. SaveAsync is then awaited under a new cancellation
 * token, and a true result closes the dialog with OK. Escape or the cancel button closes it with
 * Cancel, and Dispose cancels any pending token.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using FormCustom.Cache;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Utility;

namespace TimeAttendanceUI.Forms.Person.TypeBankHesab
{
    /// <summary>
    /// 	فرم تعریف حساب بانکی
    /// </summary>
    public class FRMTypeHesab : CacheBaseForm, IHasContext
    {
        #region ===> Field

        /// <summary>
        /// 	لغو وظیفه بارگذاری اطلاعات
        /// </summary>
        private CancellationTokenSource _loadDataToken;

        /// <summary>
        /// لغو وظیفه جستجو
        /// </summary>
        private CancellationTokenSource _searchToken;

        /// <summary>
        /// 	برای بررسی اینکه آبجکت دیسپوز شده یا نه
        /// </summary>
        private bool _isDisposed;

        private System.ComponentModel.IContainer components;

        #endregion

        /// <summary>
        /// Set only in the constructors. In edit mode this is the same instance the caller passed
        /// in, so GetData writes straight into the caller's object.
        /// </summary>
        public BankHesabType BankHesabType { get; private set; }

        #region ===> Public Props

        /// <summary>
        /// 	آیا فرم دیسپوز شده ؟
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        #endregion

        #region ===> Dispose

        /// <summary>
        /// 	Release Resource
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Makes Dispose idempotent: a second call returns before touching the tokens or
                // the base form again.
                if (_isDisposed)
                    return;

                _isDisposed = true;

                // Cancel comes before Dispose so a SaveAsync still awaiting this token sees the
                // cancellation. Nulling the field keeps a later ?.Cancel from reaching a disposed
                // source.
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                _searchToken?.Cancel();
                _searchToken?.Dispose();
                _searchToken = null;

                components?.Dispose();

                // اجازه دادن به Windows Forms برای پاکسازی منابعش
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed. If an earlier step throws, base.Dispose is
                // skipped for this call, and _isDisposed stays true, so later calls return early.
                Log.Error(ex, "");
            }
        }

        #endregion

        #region ===> Ctor

        /// <summary>
        /// Create mode. The record is built from ContextGuid, which the base constructor has
        /// already set.
        /// </summary>
        public FRMTypeHesab(string contextGuid)
            : base(contextGuid, startLog: false)
        {
            InitializeComponent();

            try
            {
                BankHesabType = new BankHesabType(ContextGuid);

                Text = "افزودن حساب جدید";
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Edit mode. FillForm must run after InitializeComponent, because it writes into text
        /// boxes that are created there.
        /// </summary>
        public FRMTypeHesab(string contextGuid, BankHesabType bankHesabType) : base(contextGuid, startLog: false)
        {
            InitializeComponent();

            try
            {
                BankHesabType = bankHesabType;

                FillForm();

                Text = "ویرایش حساب";
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        #endregion

        #region ===> Method

        private void FillForm()
        {
            try
            {
                TxtType.Text = BankHesabType.Name;
                TxtDesc.Text = BankHesabType.Desc;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private void GetData()
        {
            try
            {
                // Trim runs before FixString, so "  Cash  " is passed on as "Cash".
                BankHesabType.Name = TxtType.Text.Trim().FixString();
                BankHesabType.Desc = TxtDesc.Text.Trim().FixString();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        #endregion

        #region ===> Event

        private bool CheckValid()
        {
            // Reads the raw box text rather than the trimmed record value. IsNullOrWhiteSpace
            // still rejects input such as "   ".
            if (string.IsNullOrWhiteSpace(TxtType.Text))
                return false;

            return true;
        }

        #region ---> BtnRegister_Click

        private async void BtnRegister_Click(object sender, EventArgs e)
        {
            // Keeps a click routed here, including the F5 PerformClick from the key handler, from
            // saving while the button is hidden or disabled.
            if (!BtnRegister.Visible || !BtnRegister.Enabled)
                return;

            try
            {
                // GetData runs before validation, so the record holds the typed values even when
                // the check then fails.
                GetData();

                if (!CheckValid())
                {
                    Utility.MessageBoxShowError("لطفا نوع حساب بانکی را پر کنید", ContextGuid);
                    TxtType.Focus();
                    return;
                }

                // A second register while a save is still pending cancels the earlier save's token
                // and starts a new one.
                _loadDataToken?.Cancel();
                _loadDataToken = new CancellationTokenSource();
                var cancellationToken = _loadDataToken.Token;

                var saveResult = await BankHesabType.SaveAsync(cancellationToken);

                // On a false result the dialog stays open, and no message is shown here.
                if (!saveResult)
                    return;

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        #endregion

        private void FRMTypeHesab_Load(object sender, EventArgs e)
        {
            TxtType.Focus();
        }

        private void FRMTypeHesab_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    // KeyPreview is set in InitializeComponent, so the form sees these keys before
                    // the focused control. Enter moves focus forward through tab stops, including
                    // nested controls, and wraps around at the end.
                    case Keys.Enter:
                        e.Handled = true;
                        SelectNextControl(ActiveControl, true, true, true, true);
                        break;
                    case Keys.F5:
                        e.Handled = true;
                        BtnRegister.PerformClick();
                        break;
                    case Keys.Escape:
                        e.Handled = true;
                        DialogResult = DialogResult.Cancel;
                        Close();
                        break;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Shared by both text boxes through their Enter and Leave events. The field with focus
        /// turns yellow, and TxtType_Leave sets it back to white.
        /// </summary>
        private void TxtType_Enter(object sender, EventArgs e)
        {
            try
            {
                ((TextBox)sender).SelectAll();
                ((TextBox)sender).BackColor = Color.Yellow;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private void TxtType_Leave(object sender, EventArgs e)
        {
            try
            {
                ((TextBox)sender).BackColor = Color.White;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private void Btncancela_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);

            }
        }

        #endregion

        #region ===> Ui Components

        internal DevComponents.DotNetBar.PanelEx PanelEx1;
        internal DevComponents.DotNetBar.ButtonX BtnRegister;
        internal DevComponents.DotNetBar.ButtonX Btncancela;
        internal DevComponents.DotNetBar.PanelEx PanelEx2;
        internal DevComponents.DotNetBar.Controls.TextBoxX TxtDesc;
        internal DevComponents.DotNetBar.LabelX labelX2;
        internal DevComponents.DotNetBar.Controls.TextBoxX TxtType;
        internal DevComponents.DotNetBar.LabelX LabelX1;

        /// <summary>
        /// The equal MinimumSize and MaximumSize fix the window at 384x186. KeyPreview is set here;
        /// without it the shortcuts in FRMTypeHesab_KeyDown do not fire while a text box has focus.
        /// </summary>
        private void InitializeComponent()
        {
            PanelEx1 = new DevComponents.DotNetBar.PanelEx();
            BtnRegister = new DevComponents.DotNetBar.ButtonX();
            Btncancela = new DevComponents.DotNetBar.ButtonX();
            PanelEx2 = new DevComponents.DotNetBar.PanelEx();
            TxtDesc = new DevComponents.DotNetBar.Controls.TextBoxX();
            labelX2 = new DevComponents.DotNetBar.LabelX();
            TxtType = new DevComponents.DotNetBar.Controls.TextBoxX();
            LabelX1 = new DevComponents.DotNetBar.LabelX();
            PanelEx1.SuspendLayout();
            PanelEx2.SuspendLayout();
            SuspendLayout();
            // 
            // PanelEx1
            // 
            PanelEx1.CanvasColor = SystemColors.Control;
            PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            PanelEx1.Controls.Add(BtnRegister);
            PanelEx1.Controls.Add(Btncancela);
            PanelEx1.Controls.Add(PanelEx2);
            PanelEx1.Dock = DockStyle.Fill;
            PanelEx1.Location = new Point(0, 0);
            PanelEx1.Name = "PanelEx1";
            PanelEx1.Size = new Size(368, 148);
            PanelEx1.Style.Alignment = StringAlignment.Center;
            PanelEx1.Style.BackColor1.Color = Color.SteelBlue;
            PanelEx1.Style.BackColor2.Color = Color.LightSteelBlue;
            PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            PanelEx1.Style.GradientAngle = 90;
            PanelEx1.TabIndex = 2;
            // 
            // BtnRegister
            // 
            BtnRegister.AccessibleRole = AccessibleRole.PushButton;
            BtnRegister.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            BtnRegister.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            BtnRegister.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 178);
            BtnRegister.Image = TimeAttendanceUI.Properties.Resources.accept;
            BtnRegister.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            BtnRegister.Location = new Point(118, 103);
            BtnRegister.Name = "BtnRegister";
            BtnRegister.Size = new Size(106, 33);
            BtnRegister.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            BtnRegister.TabIndex = 1;
            BtnRegister.Text = "ثبت(F5)";
            BtnRegister.Click += BtnRegister_Click;
            // 
            // Btncancela
            // 
            Btncancela.AccessibleRole = AccessibleRole.PushButton;
            Btncancela.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            Btncancela.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            Btncancela.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 178);
            Btncancela.Image = TimeAttendanceUI.Properties.Resources.stop1;
            Btncancela.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            Btncancela.Location = new Point(3, 103);
            Btncancela.Name = "Btncancela";
            Btncancela.Size = new Size(106, 33);
            Btncancela.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            Btncancela.TabIndex = 2;
            Btncancela.TabStop = false;
            Btncancela.Text = "لغـو(Esc)";
            Btncancela.Click += Btncancela_Click;
            // 
            // PanelEx2
            // 
            PanelEx2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            PanelEx2.CanvasColor = SystemColors.Control;
            PanelEx2.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            PanelEx2.Controls.Add(TxtDesc);
            PanelEx2.Controls.Add(labelX2);
            PanelEx2.Controls.Add(TxtType);
            PanelEx2.Controls.Add(LabelX1);
            PanelEx2.Location = new Point(3, 12);
            PanelEx2.Name = "PanelEx2";
            PanelEx2.Size = new Size(359, 85);
            PanelEx2.Style.Alignment = StringAlignment.Center;
            PanelEx2.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            PanelEx2.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            PanelEx2.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            PanelEx2.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            PanelEx2.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            PanelEx2.Style.GradientAngle = 90;
            PanelEx2.TabIndex = 0;
            // 
            // TxtDesc
            // 
            TxtDesc.Border.Class = "TextBoxBorder";
            TxtDesc.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TxtDesc.Location = new Point(9, 41);
            TxtDesc.Multiline = true;
            TxtDesc.Name = "TxtDesc";
            TxtDesc.Size = new Size(244, 32);
            TxtDesc.TabIndex = 3;
            TxtDesc.Leave += TxtType_Leave;
            TxtDesc.Enter += TxtType_Enter;
            // 
            // labelX2
            // 
            labelX2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            labelX2.BackgroundStyle.Class = "";
            labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX2.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 178);
            labelX2.Location = new Point(259, 50);
            labelX2.Name = "labelX2";
            labelX2.Size = new Size(72, 23);
            labelX2.TabIndex = 2;
            labelX2.Text = "توضیحات :";
            labelX2.TextAlignment = StringAlignment.Far;
            // 
            // TxtType
            // 
            TxtType.Border.Class = "TextBoxBorder";
            TxtType.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            TxtType.Location = new Point(130, 14);
            TxtType.Name = "TxtType";
            TxtType.Size = new Size(123, 21);
            TxtType.TabIndex = 1;
            TxtType.Leave += TxtType_Leave;
            TxtType.Enter += TxtType_Enter;
            // 
            // LabelX1
            // 
            LabelX1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LabelX1.BackgroundStyle.Class = "";
            LabelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            LabelX1.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 178);
            LabelX1.Location = new Point(259, 13);
            LabelX1.Name = "LabelX1";
            LabelX1.Size = new Size(101, 23);
            LabelX1.TabIndex = 0;
            LabelX1.Text = "نوع حساب بانکی :";
            LabelX1.TextAlignment = StringAlignment.Far;
            // 
            // FRMTypeHesab
            // 
            AutoScaleDimensions = new SizeF(7F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(368, 148);
            Controls.Add(PanelEx1);
            Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 178);
            KeyPreview = true;
            MaximizeBox = false;
            MaximumSize = new Size(384, 186);
            MinimizeBox = false;
            MinimumSize = new Size(384, 186);
            Name = "FRMTypeHesab";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "حساب بانکی";
            Load += FRMTypeHesab_Load;
            KeyDown += FRMTypeHesab_KeyDown;
            PanelEx1.ResumeLayout(false);
            PanelEx2.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
