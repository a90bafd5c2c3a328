using System.Drawing;
using System.Windows.Forms;
using AccountingUi.Setting.Setting.UserControls;
using PacketParser.Entities;

namespace AccountingUi.User.Forms.SubForms
{
    partial class frm12_UserSanadKardexInfo
    {
        private System.ComponentModel.IContainer components = null;
        private FlowLayoutPanel flowLayoutPanel1;
        private UcSanadAndKardexAffective ucSellAffective;
        private UcSanadAndKardexAffective ucBuyAffective;
        private UcSanadAndKardexAffective ucBackSellAffective;
        private UcSanadAndKardexAffective ucBackBuyAffective;
        private UcSanadAndKardexAffective ucAmaniVorodAffective;
        private UcSanadAndKardexAffective ucAmaniKhorojAffective;
        private UcSanadAndKardexAffective ucTolidAffective;
        private UcSanadAndKardexAffective ucZayeatAffective;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.ucSellAffective = new UcSanadAndKardexAffective();
            this.ucBuyAffective = new UcSanadAndKardexAffective();
            this.ucBackSellAffective = new UcSanadAndKardexAffective();
            this.ucBackBuyAffective = new UcSanadAndKardexAffective();
            this.ucAmaniVorodAffective = new UcSanadAndKardexAffective();
            this.ucAmaniKhorojAffective = new UcSanadAndKardexAffective();
            this.ucTolidAffective = new UcSanadAndKardexAffective();
            this.ucZayeatAffective = new UcSanadAndKardexAffective();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.BackColor = Color.FromArgb(249, 250, 255);
            this.flowLayoutPanel1.Controls.Add(this.ucSellAffective);
            this.flowLayoutPanel1.Controls.Add(this.ucBuyAffective);
            this.flowLayoutPanel1.Controls.Add(this.ucBackSellAffective);
            this.flowLayoutPanel1.Controls.Add(this.ucBackBuyAffective);
            this.flowLayoutPanel1.Controls.Add(this.ucAmaniVorodAffective);
            this.flowLayoutPanel1.Controls.Add(this.ucAmaniKhorojAffective);
            this.flowLayoutPanel1.Controls.Add(this.ucTolidAffective);
            this.flowLayoutPanel1.Controls.Add(this.ucZayeatAffective);
            this.flowLayoutPanel1.Dock = DockStyle.Fill;
            this.flowLayoutPanel1.Location = new Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(353, 464);
            this.flowLayoutPanel1.TabIndex = 1082;
            // 
            // ucSellAffective
            // 
            this.ucSellAffective.AsType = Document.Sell;
            this.ucSellAffective.BackColor = Color.Transparent;
            this.ucSellAffective.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucSellAffective.Kardexffective = false;
            this.ucSellAffective.Location = new Point(5, 5);
            this.ucSellAffective.Margin = new Padding(4, 5, 4, 5);
            this.ucSellAffective.Name = "ucSellAffective";
            this.ucSellAffective.SanadAffective = false;
            this.ucSellAffective.Size = new Size(327, 68);
            this.ucSellAffective.TabIndex = 1;
            // 
            // ucBuyAffective
            // 
            this.ucBuyAffective.AsType = Document.Buy;
            this.ucBuyAffective.BackColor = Color.Transparent;
            this.ucBuyAffective.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucBuyAffective.Kardexffective = false;
            this.ucBuyAffective.Location = new Point(5, 83);
            this.ucBuyAffective.Margin = new Padding(4, 5, 4, 5);
            this.ucBuyAffective.Name = "ucBuyAffective";
            this.ucBuyAffective.SanadAffective = false;
            this.ucBuyAffective.Size = new Size(327, 68);
            this.ucBuyAffective.TabIndex = 2;
            // 
            // ucBackSellAffective
            // 
            this.ucBackSellAffective.AsType = Document.BackSell;
            this.ucBackSellAffective.BackColor = Color.Transparent;
            this.ucBackSellAffective.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucBackSellAffective.Kardexffective = false;
            this.ucBackSellAffective.Location = new Point(5, 161);
            this.ucBackSellAffective.Margin = new Padding(4, 5, 4, 5);
            this.ucBackSellAffective.Name = "ucBackSellAffective";
            this.ucBackSellAffective.SanadAffective = false;
            this.ucBackSellAffective.Size = new Size(327, 68);
            this.ucBackSellAffective.TabIndex = 3;
            // 
            // ucBackBuyAffective
            // 
            this.ucBackBuyAffective.AsType = Document.BackBuy;
            this.ucBackBuyAffective.BackColor = Color.Transparent;
            this.ucBackBuyAffective.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucBackBuyAffective.Kardexffective = false;
            this.ucBackBuyAffective.Location = new Point(5, 239);
            this.ucBackBuyAffective.Margin = new Padding(4, 5, 4, 5);
            this.ucBackBuyAffective.Name = "ucBackBuyAffective";
            this.ucBackBuyAffective.SanadAffective = false;
            this.ucBackBuyAffective.Size = new Size(327, 68);
            this.ucBackBuyAffective.TabIndex = 4;
            // 
            // ucAmaniVorodAffective
            // 
            this.ucAmaniVorodAffective.AsType = Document.AmaniVarede;
            this.ucAmaniVorodAffective.BackColor = Color.Transparent;
            this.ucAmaniVorodAffective.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucAmaniVorodAffective.Kardexffective = false;
            this.ucAmaniVorodAffective.Location = new Point(5, 317);
            this.ucAmaniVorodAffective.Margin = new Padding(4, 5, 4, 5);
            this.ucAmaniVorodAffective.Name = "ucAmaniVorodAffective";
            this.ucAmaniVorodAffective.SanadAffective = false;
            this.ucAmaniVorodAffective.Size = new Size(327, 68);
            this.ucAmaniVorodAffective.TabIndex = 5;
            // 
            // ucAmaniKhorojAffective
            // 
            this.ucAmaniKhorojAffective.AsType = Document.AmaniSadere;
            this.ucAmaniKhorojAffective.BackColor = Color.Transparent;
            this.ucAmaniKhorojAffective.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucAmaniKhorojAffective.Kardexffective = false;
            this.ucAmaniKhorojAffective.Location = new Point(5, 395);
            this.ucAmaniKhorojAffective.Margin = new Padding(4, 5, 4, 5);
            this.ucAmaniKhorojAffective.Name = "ucAmaniKhorojAffective";
            this.ucAmaniKhorojAffective.SanadAffective = false;
            this.ucAmaniKhorojAffective.Size = new Size(327, 68);
            this.ucAmaniKhorojAffective.TabIndex = 6;
            // 
            // ucTolidAffective
            // 
            this.ucTolidAffective.AsType = Document.Tolid;
            this.ucTolidAffective.BackColor = Color.Transparent;
            this.ucTolidAffective.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucTolidAffective.Kardexffective = false;
            this.ucTolidAffective.Location = new Point(5, 473);
            this.ucTolidAffective.Margin = new Padding(4, 5, 4, 5);
            this.ucTolidAffective.Name = "ucTolidAffective";
            this.ucTolidAffective.SanadAffective = false;
            this.ucTolidAffective.Size = new Size(327, 68);
            this.ucTolidAffective.TabIndex = 7;
            // 
            // ucZayeatAffective
            // 
            this.ucZayeatAffective.AsType = Document.Zayeat;
            this.ucZayeatAffective.BackColor = Color.Transparent;
            this.ucZayeatAffective.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.ucZayeatAffective.Kardexffective = false;
            this.ucZayeatAffective.Location = new Point(5, 551);
            this.ucZayeatAffective.Margin = new Padding(4, 5, 4, 5);
            this.ucZayeatAffective.Name = "ucZayeatAffective";
            this.ucZayeatAffective.SanadAffective = false;
            this.ucZayeatAffective.Size = new Size(327, 68);
            this.ucZayeatAffective.TabIndex = 8;
            // 
            // frm12_UserSanadKardexInfo
            // 
            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(249, 250, 255);
            this.ClientSize = new Size(353, 464);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frm12_UserSanadKardexInfo";
            this.FormClosed += new FormClosedEventHandler(this.frm01_ProductPublicInfo_FormClosed);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
