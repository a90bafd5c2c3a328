/*
 * Builds a maximized right-to-left cheque window. It has a top bar with two operation buttons that
 * highlight on hover, two clickable tab labels, and a hosted UcChequeM control that fills the main
 * panel. The constructor creates the controls, marks the M tab active, calls SetUi on the hosted
 * control and then starts its InitAsync on the thread pool without waiting for it. Clicking a tab
 * label swaps the active and inactive colors between the two tabs. Each restyling method and the
 * constructor catch any exception and log it through Serilog.
 */
using AccountingUi.CustomMedia;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar.Metro.ColorTables;
using DevComponents.DotNetBar.Rendering;
using FormCustom;
using global::Check.Check.CheckM.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Check.Check
{
    public class frmCheque : AccountingBaseForm
    {
        private IContainer components;
        private Panel statusPanel;
        private PanelEx pnlHeader;
        private PanelEx pnlChequeShOperation;
        private PanelEx pnlChequeMOperation;
        private Label lblChequeShOperation;
        private Label lblChequeMOperation;
        private PanelEx pnlChequeMTabPage;
        private Label lblChequeMTabPage;
        private PanelEx pnlChequeShTabPage;
        private Label lblChequeShTabPage;
        /// <summary>
        /// The only content control. It is docked inside pnlHeader, and the constructor calls SetUi
        /// on it before InitAsync.
        /// </summary>
        private UcChequeM ucChequeM;

        #region Properties

        /// <summary>
        /// Light color used for the text of the active tab and for the hovered panel background. It
        /// pairs with ContextMenuLeaveColor, the status bar blue, and hovering swaps the two.
        /// </summary>
        public Color ContextMenuFocusColor => Color.FromArgb(241, 245, 254);
        public Color ContextMenuLeaveColor => Color.FromArgb(65, 81, 220);

        #endregion


        #region Method
        /// <summary>
        /// Marks the M tab active: it focuses ucChequeM, paints this tab with light text on the
        /// blue fill and resets the Sh tab to the pale inactive colors the designer starts with.
        /// BackColor1 and BackColor2 are set equal so the PanelEx gradient draws as one flat color.
        /// </summary>
        private void ActiveChequeM()
        {
            try
            {
                ucChequeM.Focus();

                lblChequeMTabPage.ForeColor = Color.FromArgb(241, 245, 254);
                pnlChequeMTabPage.Style.BackColor1.Color = Color.FromArgb(65, 81, 220);
                pnlChequeMTabPage.Style.BackColor2.Color = Color.FromArgb(65, 81, 220);

                lblChequeShTabPage.ForeColor = Color.FromArgb(158, 167, 238);
                pnlChequeShTabPage.Style.BackColor1.Color = Color.FromArgb(211, 220, 251);
                pnlChequeShTabPage.Style.BackColor2.Color = Color.FromArgb(211, 220, 251);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Mirror of ActiveChequeM for the Sh tab, but it changes only colors, so focus and the
        /// hosted ucChequeM stay as they are.
        /// </summary>
        private void ActiveChequeSh()
        {
            try
            {
                lblChequeShTabPage.ForeColor = Color.FromArgb(241, 245, 254);
                pnlChequeShTabPage.Style.BackColor1.Color = Color.FromArgb(65, 81, 220);
                pnlChequeShTabPage.Style.BackColor2.Color = Color.FromArgb(65, 81, 220);

                lblChequeMTabPage.ForeColor = Color.FromArgb(158, 167, 238);
                pnlChequeMTabPage.Style.BackColor1.Color = Color.FromArgb(211, 220, 251);
                pnlChequeMTabPage.Style.BackColor2.Color = Color.FromArgb(211, 220, 251);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        #endregion

        public frmCheque(String contextGuid) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                // Runs before InitAsync so the M tab is already highlighted, matching the control
                // shown in pnlHeader.
                ActiveChequeM();

                ucChequeM.SetUi();
                // InitAsync runs on a pool thread and is not awaited, so the constructor returns
                // before it finishes, and an exception it throws does not reach the catch below.
                Task.Run(() => ucChequeM.InitAsync(ContextGuid, null));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// On hover the text takes the blue and the panel the light color. MouseLeave swaps them
        /// back, which is the state the designer sets.
        /// </summary>
        private void lblChequeMOperation_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                lblChequeMOperation.ForeColor = ContextMenuLeaveColor;
                pnlChequeMOperation.Style.BackColor1.Color = ContextMenuFocusColor;
                pnlChequeMOperation.Style.BackColor2.Color = ContextMenuFocusColor;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        private void lblChequeMOperation_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                lblChequeMOperation.ForeColor = ContextMenuFocusColor;
                pnlChequeMOperation.Style.BackColor1.Color = ContextMenuLeaveColor;
                pnlChequeMOperation.Style.BackColor2.Color = ContextMenuLeaveColor;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Same hover swap as the M operation button, applied to the Sh button.
        /// </summary>
        private void lblChequeShOperation_MouseEnter(object sender, EventArgs e)
        {
            try
            {
                lblChequeShOperation.ForeColor = ContextMenuLeaveColor;
                pnlChequeShOperation.Style.BackColor1.Color = ContextMenuFocusColor;
                pnlChequeShOperation.Style.BackColor2.Color = ContextMenuFocusColor;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        private void lblChequeShOperation_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                lblChequeShOperation.ForeColor = ContextMenuFocusColor;
                pnlChequeShOperation.Style.BackColor1.Color = ContextMenuLeaveColor;
                pnlChequeShOperation.Style.BackColor2.Color = ContextMenuLeaveColor;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Both tab clicks go through the Active methods, which do their own exception logging.
        /// </summary>
        private void lblChequeMTabPage_Click(object sender, EventArgs e)
        {
            ActiveChequeM();
        }
        private void lblChequeShTabPage_Click(object sender, EventArgs e)
        {
            ActiveChequeSh();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The whole build sits between SuspendLayout and ResumeLayout, so layout runs once at the
        /// end. The tab and operation panels are anchored top-right and follow the right edge of
        /// the right-to-left form as it resizes. pnlHeader is anchored on all four sides, and
        /// ucChequeM fills it.
        /// </summary>
        private void InitializeComponent()
        {
            this.statusPanel = new Panel();
            this.pnlChequeShOperation = new PanelEx();
            this.lblChequeShOperation = new Label();
            this.pnlChequeMOperation = new PanelEx();
            this.lblChequeMOperation = new Label();
            this.pnlHeader = new PanelEx();
            this.ucChequeM = new UcChequeM();
            this.pnlChequeMTabPage = new PanelEx();
            this.lblChequeMTabPage = new Label();
            this.pnlChequeShTabPage = new PanelEx();
            this.lblChequeShTabPage = new Label();
            this.statusPanel.SuspendLayout();
            this.pnlChequeShOperation.SuspendLayout();
            this.pnlChequeMOperation.SuspendLayout();
            this.pnlHeader.SuspendLayout();
            this.pnlChequeMTabPage.SuspendLayout();
            this.pnlChequeShTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusPanel
            // 
            this.statusPanel.BackColor = Color.FromArgb(65, 81, 220);
            this.statusPanel.Controls.Add(this.pnlChequeShOperation);
            this.statusPanel.Controls.Add(this.pnlChequeMOperation);
            this.statusPanel.Dock = DockStyle.Top;
            this.statusPanel.Location = new Point(0, 0);
            this.statusPanel.Name = "statusPanel";
            this.statusPanel.Size = new Size(1142, 46);
            this.statusPanel.TabIndex = 48;
            // 
            // pnlChequeShOperation
            // 
            this.pnlChequeShOperation.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.pnlChequeShOperation.CanvasColor = Color.Transparent;
            this.pnlChequeShOperation.Controls.Add(this.lblChequeShOperation);
            this.pnlChequeShOperation.DisabledBackColor = Color.Empty;
            this.pnlChequeShOperation.Location = new Point(778, 4);
            this.pnlChequeShOperation.Margin = new Padding(4, 5, 4, 5);
            this.pnlChequeShOperation.Name = "pnlChequeShOperation";
            this.pnlChequeShOperation.Size = new Size(175, 39);
            this.pnlChequeShOperation.Style.BackColor1.Color = Color.FromArgb(65, 81, 220);
            this.pnlChequeShOperation.Style.BackColor2.Color = Color.FromArgb(65, 81, 220);
            this.pnlChequeShOperation.Style.BorderColor.Color = Color.FromArgb(241, 245, 254);
            this.pnlChequeShOperation.Style.BorderWidth = 0;
            this.pnlChequeShOperation.Style.CornerType = eCornerType.Rounded;
            this.pnlChequeShOperation.TabIndex = 143;
            // 
            // lblChequeShOperation
            // 
            this.lblChequeShOperation.Cursor = Cursors.Hand;
            this.lblChequeShOperation.Dock = DockStyle.Fill;
            this.lblChequeShOperation.Font = new Font("PeydaWeb Black", 12F, FontStyle.Bold);
            this.lblChequeShOperation.ForeColor = Color.FromArgb(241, 245, 254);
            this.lblChequeShOperation.Location = new Point(0, 0);
            this.lblChequeShOperation.Margin = new Padding(4, 0, 4, 0);
            this.lblChequeShOperation.Name = "lblChequeShOperation";
            this.lblChequeShOperation.Size = new Size(175, 39);
            this.lblChequeShOperation.TabIndex = 2;
            this.lblChequeShOperation.Text = "[عملیات اسناد پرداختنی]";
            this.lblChequeShOperation.TextAlign = ContentAlignment.MiddleCenter;
            this.lblChequeShOperation.MouseEnter += new EventHandler(this.lblChequeShOperation_MouseEnter);
            this.lblChequeShOperation.MouseLeave += new EventHandler(this.lblChequeShOperation_MouseLeave);
            // 
            // pnlChequeMOperation
            // 
            this.pnlChequeMOperation.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.pnlChequeMOperation.CanvasColor = Color.Transparent;
            this.pnlChequeMOperation.Controls.Add(this.lblChequeMOperation);
            this.pnlChequeMOperation.DisabledBackColor = Color.Empty;
            this.pnlChequeMOperation.Location = new Point(960, 4);
            this.pnlChequeMOperation.Margin = new Padding(4, 5, 4, 5);
            this.pnlChequeMOperation.Name = "pnlChequeMOperation";
            this.pnlChequeMOperation.Size = new Size(175, 39);
            this.pnlChequeMOperation.Style.BackColor1.Color = Color.FromArgb(65, 81, 220);
            this.pnlChequeMOperation.Style.BackColor2.Color = Color.FromArgb(65, 81, 220);
            this.pnlChequeMOperation.Style.BorderColor.Color = Color.FromArgb(241, 245, 254);
            this.pnlChequeMOperation.Style.BorderWidth = 0;
            this.pnlChequeMOperation.Style.CornerType = eCornerType.Rounded;
            this.pnlChequeMOperation.TabIndex = 139;
            // 
            // lblChequeMOperation
            // 
            this.lblChequeMOperation.Cursor = Cursors.Hand;
            this.lblChequeMOperation.Dock = DockStyle.Fill;
            this.lblChequeMOperation.Font = new Font("PeydaWeb Black", 12F, FontStyle.Bold);
            this.lblChequeMOperation.ForeColor = Color.FromArgb(241, 245, 254);
            this.lblChequeMOperation.Location = new Point(0, 0);
            this.lblChequeMOperation.Margin = new Padding(4, 0, 4, 0);
            this.lblChequeMOperation.Name = "lblChequeMOperation";
            this.lblChequeMOperation.Size = new Size(175, 39);
            this.lblChequeMOperation.TabIndex = 1;
            this.lblChequeMOperation.Text = "[عملیات اسناد دریافتنی]";
            this.lblChequeMOperation.TextAlign = ContentAlignment.MiddleCenter;
            this.lblChequeMOperation.MouseEnter += new EventHandler(this.lblChequeMOperation_MouseEnter);
            this.lblChequeMOperation.MouseLeave += new EventHandler(this.lblChequeMOperation_MouseLeave);
            // 
            // pnlHeader
            // 
            this.pnlHeader.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pnlHeader.CanvasColor = Color.Transparent;
            this.pnlHeader.Controls.Add(this.ucChequeM);
            this.pnlHeader.DisabledBackColor = Color.Empty;
            this.pnlHeader.Location = new Point(23, 102);
            this.pnlHeader.Margin = new Padding(4, 5, 4, 5);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new Size(1097, 445);
            this.pnlHeader.Style.BackColor1.Color = Color.FromArgb(249, 250, 255);
            this.pnlHeader.Style.BackColor2.Color = Color.FromArgb(249, 250, 255);
            this.pnlHeader.Style.Border = eBorderType.SingleLine;
            this.pnlHeader.Style.BorderColor.Color = Color.FromArgb(241, 245, 254);
            this.pnlHeader.Style.BorderWidth = 0;
            this.pnlHeader.Style.CornerType = eCornerType.Rounded;
            this.pnlHeader.TabIndex = 135;
            // 
            // ucChequeM
            // 
            this.ucChequeM.BackColor = Color.Transparent;
            this.ucChequeM.Dock = DockStyle.Fill;
            this.ucChequeM.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucChequeM.Location = new Point(0, 0);
            this.ucChequeM.Margin = new Padding(4, 5, 4, 5);
            this.ucChequeM.Name = "ucChequeM";
            this.ucChequeM.RightToLeft = RightToLeft.Yes;
            this.ucChequeM.Size = new Size(1097, 445);
            this.ucChequeM.TabIndex = 0;
            // 
            // pnlChequeMTabPage
            // 
            this.pnlChequeMTabPage.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.pnlChequeMTabPage.CanvasColor = Color.Transparent;
            this.pnlChequeMTabPage.Controls.Add(this.lblChequeMTabPage);
            this.pnlChequeMTabPage.DisabledBackColor = Color.Empty;
            this.pnlChequeMTabPage.Location = new Point(923, 63);
            this.pnlChequeMTabPage.Margin = new Padding(4, 5, 4, 5);
            this.pnlChequeMTabPage.Name = "pnlChequeMTabPage";
            this.pnlChequeMTabPage.Size = new Size(175, 39);
            this.pnlChequeMTabPage.Style.BackColor1.Color = Color.FromArgb(211, 220, 251);
            this.pnlChequeMTabPage.Style.BackColor2.Color = Color.FromArgb(211, 220, 251);
            this.pnlChequeMTabPage.Style.BorderColor.Color = Color.FromArgb(241, 245, 254);
            this.pnlChequeMTabPage.Style.BorderWidth = 0;
            this.pnlChequeMTabPage.TabIndex = 143;
            // 
            // lblChequeMTabPage
            // 
            this.lblChequeMTabPage.Cursor = Cursors.Hand;
            this.lblChequeMTabPage.Dock = DockStyle.Fill;
            this.lblChequeMTabPage.Font = new Font("PeydaWeb Black", 12F, FontStyle.Bold);
            this.lblChequeMTabPage.ForeColor = Color.FromArgb(158, 167, 238);
            this.lblChequeMTabPage.Location = new Point(0, 0);
            this.lblChequeMTabPage.Margin = new Padding(4, 0, 4, 0);
            this.lblChequeMTabPage.Name = "lblChequeMTabPage";
            this.lblChequeMTabPage.Size = new Size(175, 39);
            this.lblChequeMTabPage.TabIndex = 1;
            this.lblChequeMTabPage.Text = "[اسناد دریافتنی (مشتریان)]";
            this.lblChequeMTabPage.TextAlign = ContentAlignment.MiddleCenter;
            this.lblChequeMTabPage.Click += new EventHandler(this.lblChequeMTabPage_Click);
            // 
            // pnlChequeShTabPage
            // 
            this.pnlChequeShTabPage.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.pnlChequeShTabPage.CanvasColor = Color.Transparent;
            this.pnlChequeShTabPage.Controls.Add(this.lblChequeShTabPage);
            this.pnlChequeShTabPage.DisabledBackColor = Color.Empty;
            this.pnlChequeShTabPage.Location = new Point(738, 63);
            this.pnlChequeShTabPage.Margin = new Padding(4, 5, 4, 5);
            this.pnlChequeShTabPage.Name = "pnlChequeShTabPage";
            this.pnlChequeShTabPage.Size = new Size(175, 39);
            this.pnlChequeShTabPage.Style.BackColor1.Color = Color.FromArgb(211, 220, 251);
            this.pnlChequeShTabPage.Style.BackColor2.Color = Color.FromArgb(211, 220, 251);
            this.pnlChequeShTabPage.Style.BorderColor.Color = Color.FromArgb(241, 245, 254);
            this.pnlChequeShTabPage.Style.BorderWidth = 0;
            this.pnlChequeShTabPage.TabIndex = 147;
            // 
            // lblChequeShTabPage
            // 
            this.lblChequeShTabPage.Cursor = Cursors.Hand;
            this.lblChequeShTabPage.Dock = DockStyle.Fill;
            this.lblChequeShTabPage.Font = new Font("PeydaWeb Black", 12F, FontStyle.Bold);
            this.lblChequeShTabPage.ForeColor = Color.FromArgb(158, 167, 238);
            this.lblChequeShTabPage.Location = new Point(0, 0);
            this.lblChequeShTabPage.Margin = new Padding(4, 0, 4, 0);
            this.lblChequeShTabPage.Name = "lblChequeShTabPage";
            this.lblChequeShTabPage.Size = new Size(175, 39);
            this.lblChequeShTabPage.TabIndex = 1;
            this.lblChequeShTabPage.Text = "[اسناد پرداختنی (شخصی)]";
            this.lblChequeShTabPage.TextAlign = ContentAlignment.MiddleCenter;
            this.lblChequeShTabPage.Click += new EventHandler(this.lblChequeShTabPage_Click);
            // 
            // frmCheque
            // 
            this.AutoScaleDimensions = new SizeF(12F, 30F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImageLayout = ImageLayout.Stretch;
            this.ClientSize = new Size(1142, 561);
            this.Controls.Add(this.pnlChequeShTabPage);
            this.Controls.Add(this.pnlChequeMTabPage);
            this.Controls.Add(this.pnlHeader);
            this.Controls.Add(this.statusPanel);
            this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.KeyPreview = true;
            this.Margin = new Padding(4, 5, 4, 5);
            this.MinimumSize = new Size(800, 600);
            this.Name = "frmCheque";
            this.RightToLeft = RightToLeft.Yes;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "[دفتر اسناد دریافتنی و پرداختنی]";
            this.WindowState = FormWindowState.Maximized;
            this.statusPanel.ResumeLayout(false);
            this.pnlChequeShOperation.ResumeLayout(false);
            this.pnlChequeMOperation.ResumeLayout(false);
            this.pnlHeader.ResumeLayout(false);
            this.pnlChequeMTabPage.ResumeLayout(false);
            this.pnlChequeShTabPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
