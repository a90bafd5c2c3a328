/*
 * A dialog that offers six operations, each as a label with a picture beside it. Clicking either
 * one opens frmBankActivityMain modally, passing the matching EnumBankActivity value, the shared
 * context guid and the same IMenuAccess. After construction, a background task waits for the
 * window handle. It then enables each label and picture pair, on the UI thread, from a flag on the
 * access object. Escape goes through the exit button, and a guard flag keeps the several close and
 * dispose paths from disposing twice.
 */
using AccountingDal.Access.Interfaces;
using FormCustom;
using Serilog;
using System;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Bank.BankActivity
{
    public class frmBankActivityDialog : AccountingBaseForm
    {
        #region Fields

        /// <summary>
        /// Set by the first Dispose call so that later calls return at once. IsDisposed also reads
        /// it, so the access task stops once disposal has begun.
        /// </summary>
        private bool _isDisposed;
        private System.ComponentModel.IContainer components;
        private FormCustom.UC.UcButtons btnExit;
        private DevComponents.DotNetBar.PanelEx pnlHeader;
        private PictureBox picBardashtNaghd;
        private Label btnBardashtNaghd;
        private Label btnSandoughEnteghal;
        private Label btnVarizSood;
        private Label btnBankEnteghal;
        private Label btnVarizNaghd;
        private Label btnKasrKarmozd;
        private PictureBox picSandoughEnteghal;
        private PictureBox picVarizSood;
        private PictureBox picBankEnteghal;
        private PictureBox picVarizNaghd;
        private PictureBox picKasrKarmozd;

        #endregion

        #region Constructor
        public frmBankActivityDialog(string contextGuid, IMenuAccess menu) : base(contextGuid)
        {
            try
            {
                this.InitializeComponent();
                this.Access = menu;
                // Started without awaiting, because no window handle exists yet in the
                // constructor. Access must be assigned before this line, since SetAccessAsync
                // reads it.
                Task.Run(this.SetAccessAsync);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        #endregion Constructor

        #region Properties

        public IMenuAccess Access { get; private set; }
        /// <summary>
        /// Hides the base property so that it turns true as soon as this class's Dispose runs, even
        /// before base disposal completes.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || this._isDisposed;

        #endregion

        #region Methods

        #region AsyncMethods

        /// <summary>
        /// Polls every 100 ms until the handle exists, and gives up if the form is disposed or 60
        /// seconds pass. For example, a handle created after 250 ms is seen after the third delay,
        /// at about 300 ms. Only then are the controls touched, through BeginInvoke.
        /// </summary>
        private async Task SetAccessAsync()
        {
            try
            {
                var cts = new CancellationTokenSource(60000); // 1 دقیقه محدودیت 
                var token = cts.Token;

                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;

                // BeginInvoke needs a created handle, which is why the loop waits first. It queues
                // the update on the UI thread and returns without waiting for it.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Checked again because the form can be disposed between queuing the
                        // delegate and running it.
                        if (IsDisposed || token.IsCancellationRequested) return;

                        // Each label and its picture read the same flag, so both click targets for
                        // an operation are enabled or disabled together.
                        btnSandoughEnteghal.Enabled = picSandoughEnteghal.Enabled = Access.SandoghSandoghEnteghal;
                        btnBardashtNaghd.Enabled = picBardashtNaghd.Enabled = Access.BankBardashteNaghd;
                        btnKasrKarmozd.Enabled = picKasrKarmozd.Enabled = Access.BankKarmozd;
                        btnBankEnteghal.Enabled = picBankEnteghal.Enabled = Access.BanknBankEnteghal;
                        btnVarizNaghd.Enabled = picVarizNaghd.Enabled = Access.BankVarizeNaghd;
                        btnVarizSood.Enabled = picVarizSood.Enabled = Access.BankVarizeSood;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        #endregion

        #region OverrideMethods

        /// <summary>
        /// The flag is set before any disposal work, so a second or re-entrant call returns
        /// immediately. Exceptions are logged rather than thrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;

                if (disposing)
                {
                    this.components?.Dispose();
                }

                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        #endregion

        #region EventHandler

        #region Button Click

        private void btnBardashtNaghd_OnClick(object sender, EventArgs e)
        {
            try
            {
                // ShowDialog(this) blocks this dialog until the child form closes. The other five
                // handlers differ only in the EnumBankActivity value they pass.
                new frmBankActivityMain(this.ContextGuid, EnumBankActivity.BardashtNaqdFromBank, this.Access).ShowDialog(this);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void btnVarizNaghd_OnClick(object sender, EventArgs e)
        {
            try
            {
                new frmBankActivityMain(this.ContextGuid, EnumBankActivity.VarizNaqdToBank, this.Access).ShowDialog(this);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void btnVarizSood_OnClick(object sender, EventArgs e)
        {
            try
            {
                new frmBankActivityMain(this.ContextGuid, EnumBankActivity.VarizSood, this.Access).ShowDialog(this);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void btnKasrKarmozd_OnClick(object sender, EventArgs e)
        {
            try
            {
                new frmBankActivityMain(this.ContextGuid, EnumBankActivity.KasrKarmozd, this.Access).ShowDialog(this);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void btnBankEnteghal_OnClick(object sender, EventArgs e)
        {
            try
            {
                new frmBankActivityMain(this.ContextGuid, EnumBankActivity.EnteqalBetBanks, this.Access).ShowDialog(this);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void btnSandoughEnteghal_OnClick(object sender, EventArgs e)
        {
            try
            {
                new frmBankActivityMain(this.ContextGuid, EnumBankActivity.EnteqalBetSandooqs, this.Access).ShowDialog(this);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void btnExit_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Close raises FormClosed, whose handler already disposes. The Dispose call that
                // follows then returns at once through the _isDisposed guard.
                this.Close();
                this.Dispose();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        #endregion

        /// <summary>
        /// Disposes on every close path, including the window's close box, not only through the
        /// exit button.
        /// </summary>
        private void frmBankActivityDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.Dispose(true);
        }

        private void frmBankActivityDialog_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // KeyPreview is set in InitializeComponent, so the form sees Escape before the
                // focused control does.
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        this.btnExit.PerformClick();
                        break;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        #endregion

        /// <summary>
        /// Shared MouseEnter handler for all six labels, despite its name. The pictures are not
        /// wired to it, and any sender that is not a Label is ignored.
        /// </summary>
        private void btnBardashtNaghd_Enter(object sender, EventArgs e)
        {
            try
            {
                var label = (sender as Label);
                if (label != null)
                {
                    label.ForeColor = Color.Red;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Restores the same blue the designer gives every label, so hovering toggles only between
        /// red and the original colour.
        /// </summary>
        private void btnBardashtNaghd_Leave(object sender, EventArgs e)
        {
            try
            {
                var label = (sender as Label);
                if (label != null)
                {
                    label.ForeColor = Color.FromArgb(65, 81, 220);
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        #endregion

        #region Designer

        /// <summary>
        /// Places pictures in two rows of three, at y 12 and 232, with their labels below at y 185
        /// and 405, and the exit button at the bottom. Each picture's Click goes to the same
        /// handler as its label.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnExit = new FormCustom.UC.UcButtons();
            this.pnlHeader = new DevComponents.DotNetBar.PanelEx();
            this.btnSandoughEnteghal = new Label();
            this.btnVarizSood = new Label();
            this.btnBankEnteghal = new Label();
            this.btnVarizNaghd = new Label();
            this.btnKasrKarmozd = new Label();
            this.btnBardashtNaghd = new Label();
            this.picSandoughEnteghal = new PictureBox();
            this.picVarizSood = new PictureBox();
            this.picBankEnteghal = new PictureBox();
            this.picVarizNaghd = new PictureBox();
            this.picKasrKarmozd = new PictureBox();
            this.picBardashtNaghd = new PictureBox();
            this.pnlHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSandoughEnteghal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picVarizSood)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBankEnteghal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picVarizNaghd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picKasrKarmozd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBardashtNaghd)).BeginInit();
            this.SuspendLayout();
            // 
            // btnExit
            // 
            this.btnExit.BackColor = Color.Transparent;
            this.btnExit.CornerType = FormCustom.UC.EnButtonCornerType.None;
            this.btnExit.DisplayText = "[انصراف]";
            this.btnExit.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnExit.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.btnExit.IsShowMoreDetails = false;
            this.btnExit.Location = new Point(178, 468);
            this.btnExit.Margin = new Padding(4, 5, 4, 5);
            this.btnExit.Name = "btnExit";
            this.btnExit.RightToLeft = RightToLeft.Yes;
            this.btnExit.Size = new Size(222, 37);
            this.btnExit.TabIndex = 146;
            this.btnExit.TitleFont = new Font("PeydaWeb Black", 12F, FontStyle.Bold);
            this.btnExit.Type = FormCustom.UC.EnButtonType.Normal;
            this.btnExit.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnExit_OnClick);
            // 
            // pnlHeader
            // 
            this.pnlHeader.CanvasColor = Color.Transparent;
            this.pnlHeader.Controls.Add(this.btnSandoughEnteghal);
            this.pnlHeader.Controls.Add(this.btnVarizSood);
            this.pnlHeader.Controls.Add(this.btnBankEnteghal);
            this.pnlHeader.Controls.Add(this.btnVarizNaghd);
            this.pnlHeader.Controls.Add(this.btnKasrKarmozd);
            this.pnlHeader.Controls.Add(this.btnBardashtNaghd);
            this.pnlHeader.Controls.Add(this.picSandoughEnteghal);
            this.pnlHeader.Controls.Add(this.picVarizSood);
            this.pnlHeader.Controls.Add(this.picBankEnteghal);
            this.pnlHeader.Controls.Add(this.picVarizNaghd);
            this.pnlHeader.Controls.Add(this.picKasrKarmozd);
            this.pnlHeader.Controls.Add(this.picBardashtNaghd);
            this.pnlHeader.Controls.Add(this.btnExit);
            this.pnlHeader.DisabledBackColor = Color.Empty;
            this.pnlHeader.Dock = DockStyle.Fill;
            this.pnlHeader.Location = new Point(0, 0);
            this.pnlHeader.Margin = new Padding(4, 5, 4, 5);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new Size(593, 515);
            this.pnlHeader.Style.BackColor1.Color = Color.White;
            this.pnlHeader.Style.BackColor2.Color = Color.White;
            this.pnlHeader.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.pnlHeader.Style.BorderColor.Color = Color.FromArgb(65, 81, 220);
            this.pnlHeader.Style.BorderWidth = 2;
            this.pnlHeader.Style.CornerDiameter = 10;
            this.pnlHeader.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.pnlHeader.TabIndex = 150;
            // 
            // btnSandoughEnteghal
            // 
            this.btnSandoughEnteghal.AutoSize = true;
            this.btnSandoughEnteghal.Cursor = Cursors.Hand;
            this.btnSandoughEnteghal.Font = new Font("PeydaWeb Black", 12F, FontStyle.Bold);
            this.btnSandoughEnteghal.ForeColor = Color.FromArgb(65, 81, 220);
            this.btnSandoughEnteghal.Location = new Point(5, 405);
            this.btnSandoughEnteghal.Name = "btnSandoughEnteghal";
            this.btnSandoughEnteghal.Size = new Size(176, 22);
            this.btnSandoughEnteghal.TabIndex = 148;
            this.btnSandoughEnteghal.Text = "[انتقال وجه بین صندوق ها]";
            this.btnSandoughEnteghal.Click += new EventHandler(this.btnSandoughEnteghal_OnClick);
            this.btnSandoughEnteghal.MouseEnter += new EventHandler(this.btnBardashtNaghd_Enter);
            this.btnSandoughEnteghal.MouseLeave += new EventHandler(this.btnBardashtNaghd_Leave);
            // 
            // btnVarizSood
            // 
            this.btnVarizSood.AutoSize = true;
            this.btnVarizSood.Cursor = Cursors.Hand;
            this.btnVarizSood.Font = new Font("PeydaWeb Black", 12F, FontStyle.Bold);
            this.btnVarizSood.ForeColor = Color.FromArgb(65, 81, 220);
            this.btnVarizSood.Location = new Point(28, 185);
            this.btnVarizSood.Name = "btnVarizSood";
            this.btnVarizSood.Size = new Size(130, 22);
            this.btnVarizSood.TabIndex = 148;
            this.btnVarizSood.Text = "[واریز سود به بانک]";
            this.btnVarizSood.Click += new EventHandler(this.btnVarizSood_OnClick);
            this.btnVarizSood.MouseEnter += new EventHandler(this.btnBardashtNaghd_Enter);
            this.btnVarizSood.MouseLeave += new EventHandler(this.btnBardashtNaghd_Leave);
            // 
            // btnBankEnteghal
            // 
            this.btnBankEnteghal.AutoSize = true;
            this.btnBankEnteghal.Cursor = Cursors.Hand;
            this.btnBankEnteghal.Font = new Font("PeydaWeb Black", 12F, FontStyle.Bold);
            this.btnBankEnteghal.ForeColor = Color.FromArgb(65, 81, 220);
            this.btnBankEnteghal.Location = new Point(224, 405);
            this.btnBankEnteghal.Name = "btnBankEnteghal";
            this.btnBankEnteghal.Size = new Size(163, 22);
            this.btnBankEnteghal.TabIndex = 148;
            this.btnBankEnteghal.Text = "[انتقال وجه بین بانک ها]";
            this.btnBankEnteghal.Click += new EventHandler(this.btnBankEnteghal_OnClick);
            this.btnBankEnteghal.MouseEnter += new EventHandler(this.btnBardashtNaghd_Enter);
            this.btnBankEnteghal.MouseLeave += new EventHandler(this.btnBardashtNaghd_Leave);
            // 
            // btnVarizNaghd
            // 
            this.btnVarizNaghd.AutoSize = true;
            this.btnVarizNaghd.Cursor = Cursors.Hand;
            this.btnVarizNaghd.Font = new Font("PeydaWeb Black", 12F, FontStyle.Bold);
            this.btnVarizNaghd.ForeColor = Color.FromArgb(65, 81, 220);
            this.btnVarizNaghd.Location = new Point(230, 185);
            this.btnVarizNaghd.Name = "btnVarizNaghd";
            this.btnVarizNaghd.Size = new Size(151, 22);
            this.btnVarizNaghd.TabIndex = 148;
            this.btnVarizNaghd.Text = "[واریز وجه نقد به بانک]";
            this.btnVarizNaghd.Click += new EventHandler(this.btnVarizNaghd_OnClick);
            this.btnVarizNaghd.MouseEnter += new EventHandler(this.btnBardashtNaghd_Enter);
            this.btnVarizNaghd.MouseLeave += new EventHandler(this.btnBardashtNaghd_Leave);
            // 
            // btnKasrKarmozd
            // 
            this.btnKasrKarmozd.AutoSize = true;
            this.btnKasrKarmozd.Cursor = Cursors.Hand;
            this.btnKasrKarmozd.Font = new Font("PeydaWeb Black", 12F, FontStyle.Bold);
            this.btnKasrKarmozd.ForeColor = Color.FromArgb(65, 81, 220);
            this.btnKasrKarmozd.Location = new Point(434, 405);
            this.btnKasrKarmozd.Name = "btnKasrKarmozd";
            this.btnKasrKarmozd.Size = new Size(145, 22);
            this.btnKasrKarmozd.TabIndex = 148;
            this.btnKasrKarmozd.Text = "[کسر کارمزد از بانک]";
            this.btnKasrKarmozd.Click += new EventHandler(this.btnKasrKarmozd_OnClick);
            this.btnKasrKarmozd.MouseEnter += new EventHandler(this.btnBardashtNaghd_Enter);
            this.btnKasrKarmozd.MouseLeave += new EventHandler(this.btnBardashtNaghd_Leave);
            // 
            // btnBardashtNaghd
            // 
            this.btnBardashtNaghd.AutoSize = true;
            this.btnBardashtNaghd.Cursor = Cursors.Hand;
            this.btnBardashtNaghd.Font = new Font("PeydaWeb Black", 12F, FontStyle.Bold);
            this.btnBardashtNaghd.ForeColor = Color.FromArgb(65, 81, 220);
            this.btnBardashtNaghd.Location = new Point(424, 185);
            this.btnBardashtNaghd.Name = "btnBardashtNaghd";
            this.btnBardashtNaghd.Size = new Size(165, 22);
            this.btnBardashtNaghd.TabIndex = 148;
            this.btnBardashtNaghd.Text = "[برداشت وجه نقد از بانک]";
            this.btnBardashtNaghd.Click += new EventHandler(this.btnBardashtNaghd_OnClick);
            this.btnBardashtNaghd.MouseEnter += new EventHandler(this.btnBardashtNaghd_Enter);
            this.btnBardashtNaghd.MouseLeave += new EventHandler(this.btnBardashtNaghd_Leave);
            // 
            // picSandoughEnteghal
            // 
            this.picSandoughEnteghal.Cursor = Cursors.Hand;
            this.picSandoughEnteghal.Image = AccountingUi.Properties.Resources.S1;
            this.picSandoughEnteghal.Location = new Point(18, 232);
            this.picSandoughEnteghal.Name = "picSandoughEnteghal";
            this.picSandoughEnteghal.Size = new Size(150, 165);
            this.picSandoughEnteghal.SizeMode = PictureBoxSizeMode.Zoom;
            this.picSandoughEnteghal.TabIndex = 147;
            this.picSandoughEnteghal.TabStop = false;
            this.picSandoughEnteghal.Click += new EventHandler(this.btnSandoughEnteghal_OnClick);
            // 
            // picVarizSood
            // 
            this.picVarizSood.Cursor = Cursors.Hand;
            this.picVarizSood.Image = AccountingUi.Properties.Resources.S5;
            this.picVarizSood.Location = new Point(18, 12);
            this.picVarizSood.Name = "picVarizSood";
            this.picVarizSood.Size = new Size(150, 165);
            this.picVarizSood.SizeMode = PictureBoxSizeMode.Zoom;
            this.picVarizSood.TabIndex = 147;
            this.picVarizSood.TabStop = false;
            this.picVarizSood.Click += new EventHandler(this.btnVarizSood_OnClick);
            // 
            // picBankEnteghal
            // 
            this.picBankEnteghal.Cursor = Cursors.Hand;
            this.picBankEnteghal.Image = AccountingUi.Properties.Resources.S6;
            this.picBankEnteghal.Location = new Point(230, 232);
            this.picBankEnteghal.Name = "picBankEnteghal";
            this.picBankEnteghal.Size = new Size(150, 165);
            this.picBankEnteghal.SizeMode = PictureBoxSizeMode.Zoom;
            this.picBankEnteghal.TabIndex = 147;
            this.picBankEnteghal.TabStop = false;
            this.picBankEnteghal.Click += new EventHandler(this.btnBankEnteghal_OnClick);
            // 
            // picVarizNaghd
            // 
            this.picVarizNaghd.Cursor = Cursors.Hand;
            this.picVarizNaghd.Image = AccountingUi.Properties.Resources.S2;
            this.picVarizNaghd.Location = new Point(230, 12);
            this.picVarizNaghd.Name = "picVarizNaghd";
            this.picVarizNaghd.Size = new Size(150, 165);
            this.picVarizNaghd.SizeMode = PictureBoxSizeMode.Zoom;
            this.picVarizNaghd.TabIndex = 147;
            this.picVarizNaghd.TabStop = false;
            this.picVarizNaghd.Click += new EventHandler(this.btnVarizNaghd_OnClick);
            // 
            // picKasrKarmozd
            // 
            this.picKasrKarmozd.Cursor = Cursors.Hand;
            this.picKasrKarmozd.Image = AccountingUi.Properties.Resources.S4;
            this.picKasrKarmozd.Location = new Point(431, 232);
            this.picKasrKarmozd.Name = "picKasrKarmozd";
            this.picKasrKarmozd.Size = new Size(150, 165);
            this.picKasrKarmozd.SizeMode = PictureBoxSizeMode.Zoom;
            this.picKasrKarmozd.TabIndex = 147;
            this.picKasrKarmozd.TabStop = false;
            this.picKasrKarmozd.Click += new EventHandler(this.btnKasrKarmozd_OnClick);
            // 
            // picBardashtNaghd
            // 
            this.picBardashtNaghd.Cursor = Cursors.Hand;
            this.picBardashtNaghd.Image = AccountingUi.Properties.Resources.S3;
            this.picBardashtNaghd.Location = new Point(431, 12);
            this.picBardashtNaghd.Name = "picBardashtNaghd";
            this.picBardashtNaghd.Size = new Size(150, 165);
            this.picBardashtNaghd.SizeMode = PictureBoxSizeMode.Zoom;
            this.picBardashtNaghd.TabIndex = 147;
            this.picBardashtNaghd.TabStop = false;
            this.picBardashtNaghd.Click += new EventHandler(this.btnBardashtNaghd_OnClick);
            // 
            // frmBankActivityDialog
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(593, 515);
            this.Controls.Add(this.pnlHeader);
            this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.KeyPreview = true;
            this.Margin = new Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBankActivityDialog";
            this.RightToLeft = RightToLeft.Yes;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormClosed += new FormClosedEventHandler(this.frmBankActivityDialog_FormClosed);
            this.KeyDown += new KeyEventHandler(this.frmBankActivityDialog_KeyDown);
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSandoughEnteghal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picVarizSood)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBankEnteghal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picVarizNaghd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picKasrKarmozd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBardashtNaghd)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
