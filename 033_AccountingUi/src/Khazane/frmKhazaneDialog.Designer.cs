using System.Drawing;
using System.Windows.Forms;
using FormCustom.UC;

namespace AccountingUi.Khazane
{
    partial class frmKhazaneDialog
    {
        private System.ComponentModel.IContainer components;
        private UcButtons btnNaghd;
        private UcButtons btnChequeSh;
        private UcButtons btnChequeM;
        private UcButtons btnHavale;
        private UcButtons btnEnteghal;
        private UcButtons btnExit;
        private UcGroupBox pnlHeader;
        private FlowLayoutPanel flowLayoutPanel1;

        private void InitializeComponent()
        {
            this.btnNaghd = new UcButtons();
            this.btnChequeSh = new UcButtons();
            this.btnChequeM = new UcButtons();
            this.btnHavale = new UcButtons();
            this.btnEnteghal = new UcButtons();
            this.btnExit = new UcButtons();
            this.pnlHeader = new UcGroupBox();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnNaghd
            // 
            this.btnNaghd.BackColor = Color.FromArgb(249, 250, 255);
            this.btnNaghd.CornerType = EnButtonCornerType.Round;
            this.btnNaghd.DisplayText = "";
            this.btnNaghd.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnNaghd.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnNaghd.IsShowMoreDetails = false;
            this.btnNaghd.Location = new Point(6, 5);
            this.btnNaghd.Margin = new Padding(4, 5, 4, 5);
            this.btnNaghd.Name = "btnNaghd";
            this.btnNaghd.RightToLeft = RightToLeft.Yes;
            this.btnNaghd.Size = new Size(222, 37);
            this.btnNaghd.TabIndex = 0;
            this.btnNaghd.TitleFont = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnNaghd.Type = EnButtonType.Normal;
            this.btnNaghd.OnClick += new UcButtons.OnClickEventHandler(this.btnNaghd_OnClick);
            // 
            // btnChequeSh
            // 
            this.btnChequeSh.BackColor = Color.FromArgb(249, 250, 255);
            this.btnChequeSh.CornerType = EnButtonCornerType.Round;
            this.btnChequeSh.DisplayText = "";
            this.btnChequeSh.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnChequeSh.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnChequeSh.IsShowMoreDetails = false;
            this.btnChequeSh.Location = new Point(6, 99);
            this.btnChequeSh.Margin = new Padding(4, 5, 4, 5);
            this.btnChequeSh.Name = "btnChequeSh";
            this.btnChequeSh.RightToLeft = RightToLeft.Yes;
            this.btnChequeSh.Size = new Size(222, 37);
            this.btnChequeSh.TabIndex = 2;
            this.btnChequeSh.TitleFont = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnChequeSh.Type = EnButtonType.Normal;
            this.btnChequeSh.OnClick += new UcButtons.OnClickEventHandler(this.btnChequeSh_OnClick);
            // 
            // btnChequeM
            // 
            this.btnChequeM.BackColor = Color.FromArgb(249, 250, 255);
            this.btnChequeM.CornerType = EnButtonCornerType.Round;
            this.btnChequeM.DisplayText = "";
            this.btnChequeM.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnChequeM.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnChequeM.IsShowMoreDetails = false;
            this.btnChequeM.Location = new Point(6, 146);
            this.btnChequeM.Margin = new Padding(4, 5, 4, 5);
            this.btnChequeM.Name = "btnChequeM";
            this.btnChequeM.RightToLeft = RightToLeft.Yes;
            this.btnChequeM.Size = new Size(222, 37);
            this.btnChequeM.TabIndex = 3;
            this.btnChequeM.TitleFont = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnChequeM.Type = EnButtonType.Normal;
            this.btnChequeM.OnClick += new UcButtons.OnClickEventHandler(this.btnChequeM_OnClick);
            // 
            // btnHavale
            // 
            this.btnHavale.BackColor = Color.FromArgb(249, 250, 255);
            this.btnHavale.CornerType = EnButtonCornerType.Round;
            this.btnHavale.DisplayText = "";
            this.btnHavale.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnHavale.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnHavale.IsShowMoreDetails = false;
            this.btnHavale.Location = new Point(6, 52);
            this.btnHavale.Margin = new Padding(4, 5, 4, 5);
            this.btnHavale.Name = "btnHavale";
            this.btnHavale.RightToLeft = RightToLeft.Yes;
            this.btnHavale.Size = new Size(222, 37);
            this.btnHavale.TabIndex = 1;
            this.btnHavale.TitleFont = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnHavale.Type = EnButtonType.Normal;
            this.btnHavale.OnClick += new UcButtons.OnClickEventHandler(this.btnHavale_OnClick);
            // 
            // btnEnteghal
            // 
            this.btnEnteghal.BackColor = Color.FromArgb(249, 250, 255);
            this.btnEnteghal.CornerType = EnButtonCornerType.Round;
            this.btnEnteghal.DisplayText = "[انتقال حساب (F5)]";
            this.btnEnteghal.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnEnteghal.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnEnteghal.IsShowMoreDetails = false;
            this.btnEnteghal.Location = new Point(6, 193);
            this.btnEnteghal.Margin = new Padding(4, 5, 4, 5);
            this.btnEnteghal.Name = "btnEnteghal";
            this.btnEnteghal.RightToLeft = RightToLeft.Yes;
            this.btnEnteghal.Size = new Size(222, 37);
            this.btnEnteghal.TabIndex = 4;
            this.btnEnteghal.TitleFont = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnEnteghal.Type = EnButtonType.Normal;
            this.btnEnteghal.OnClick += new UcButtons.OnClickEventHandler(this.btnEnteghal_OnClick);
            // 
            // btnExit
            // 
            this.btnExit.BackColor = Color.FromArgb(249, 250, 255);
            this.btnExit.CornerType = EnButtonCornerType.Round;
            this.btnExit.DisplayText = "[انصراف]";
            this.btnExit.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnExit.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnExit.IsShowMoreDetails = false;
            this.btnExit.Location = new Point(24, 282);
            this.btnExit.Margin = new Padding(4, 5, 4, 5);
            this.btnExit.Name = "btnExit";
            this.btnExit.RightToLeft = RightToLeft.Yes;
            this.btnExit.Size = new Size(222, 37);
            this.btnExit.TabIndex = 1;
            this.btnExit.TitleFont = new Font("B Yekan", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.btnExit.Type = EnButtonType.Normal;
            this.btnExit.OnClick += new UcButtons.OnClickEventHandler(this.btnExit_OnClick);
            // 
            // pnlHeader
            // 
            this.pnlHeader.BackColor = Color.Transparent;
            this.pnlHeader.DisplayFont = new Font("PeydaWeb Black", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.pnlHeader.Dock = DockStyle.Fill;
            this.pnlHeader.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.pnlHeader.HeadHeight = 40;
            this.pnlHeader.IsShowHeader = false;
            this.pnlHeader.Location = new Point(0, 0);
            this.pnlHeader.Margin = new Padding(4, 5, 4, 5);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.RightToLeft = RightToLeft.Yes;
            this.pnlHeader.Size = new Size(263, 339);
            this.pnlHeader.TabIndex = 0;
            this.pnlHeader.Title = "        عنوان";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.BackColor = Color.FromArgb(249, 250, 255);
            this.flowLayoutPanel1.Controls.Add(this.btnNaghd);
            this.flowLayoutPanel1.Controls.Add(this.btnHavale);
            this.flowLayoutPanel1.Controls.Add(this.btnChequeSh);
            this.flowLayoutPanel1.Controls.Add(this.btnChequeM);
            this.flowLayoutPanel1.Controls.Add(this.btnEnteghal);
            this.flowLayoutPanel1.Location = new Point(19, 12);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(232, 232);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // frmKhazaneDialog
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(263, 339);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.pnlHeader);
            this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Margin = new Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmKhazaneDialog";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormClosed += new FormClosedEventHandler(this.frmBankActivityDialog_FormClosed);
            this.Load += new System.EventHandler(this.frmKhazaneDialog_Load);
            this.KeyDown += new KeyEventHandler(this.frmBankActivityDialog_KeyDown);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
