using PacketParser.Entities;

namespace AccountingUi.Sell_.Forms
{
    partial class frmCardTemplates
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.UcTemplate1 = new AccountingUi.Sell_.UC.UcTemplateCard();
            this.UcTemplate2 = new AccountingUi.Sell_.UC.UcTemplateCard();
            this.UcTemplate3 = new AccountingUi.Sell_.UC.UcTemplateCard();
            this.UcTemplate4 = new AccountingUi.Sell_.UC.UcTemplateCard();
            this.UcTemplate5 = new AccountingUi.Sell_.UC.UcTemplateCard();
            this.UcTemplate6 = new AccountingUi.Sell_.UC.UcTemplateCard();
            this.UcTemplate7 = new AccountingUi.Sell_.UC.UcTemplateCard();
            this.UcTemplate8 = new AccountingUi.Sell_.UC.UcTemplateCard();
            this.UcTemplate9 = new AccountingUi.Sell_.UC.UcTemplateCard();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.AutoScroll = true;
            this.panel2.Controls.Add(this.UcTemplate1);
            this.panel2.Controls.Add(this.UcTemplate2);
            this.panel2.Controls.Add(this.UcTemplate3);
            this.panel2.Controls.Add(this.UcTemplate4);
            this.panel2.Controls.Add(this.UcTemplate5);
            this.panel2.Controls.Add(this.UcTemplate6);
            this.panel2.Controls.Add(this.UcTemplate7);
            this.panel2.Controls.Add(this.UcTemplate8);
            this.panel2.Controls.Add(this.UcTemplate9);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(782, 561);
            this.panel2.TabIndex = 6;
            // 
            // UcTemplate1
            // 
            this.UcTemplate1.BackColor = System.Drawing.Color.Transparent;
            this.UcTemplate1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.UcTemplate1.Location = new System.Drawing.Point(387, 5);
            this.UcTemplate1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.UcTemplate1.Name = "UcTemplate1";
            this.UcTemplate1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcTemplate1.Size = new System.Drawing.Size(374, 231);
            this.UcTemplate1.TabIndex = 330;
            this.UcTemplate1.Theme = EnCardTheme.Theme1;
            // 
            // UcTemplate2
            // 
            this.UcTemplate2.BackColor = System.Drawing.Color.Transparent;
            this.UcTemplate2.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.UcTemplate2.Location = new System.Drawing.Point(5, 5);
            this.UcTemplate2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.UcTemplate2.Name = "UcTemplate2";
            this.UcTemplate2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcTemplate2.Size = new System.Drawing.Size(374, 231);
            this.UcTemplate2.TabIndex = 331;
            this.UcTemplate2.Theme = EnCardTheme.Theme2;
            // 
            // UcTemplate3
            // 
            this.UcTemplate3.BackColor = System.Drawing.Color.Transparent;
            this.UcTemplate3.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.UcTemplate3.Location = new System.Drawing.Point(387, 246);
            this.UcTemplate3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.UcTemplate3.Name = "UcTemplate3";
            this.UcTemplate3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcTemplate3.Size = new System.Drawing.Size(374, 231);
            this.UcTemplate3.TabIndex = 332;
            this.UcTemplate3.Theme = EnCardTheme.Theme3;
            // 
            // UcTemplate4
            // 
            this.UcTemplate4.BackColor = System.Drawing.Color.Transparent;
            this.UcTemplate4.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.UcTemplate4.Location = new System.Drawing.Point(5, 246);
            this.UcTemplate4.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.UcTemplate4.Name = "UcTemplate4";
            this.UcTemplate4.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcTemplate4.Size = new System.Drawing.Size(374, 231);
            this.UcTemplate4.TabIndex = 333;
            this.UcTemplate4.Theme = EnCardTheme.Theme4;
            // 
            // UcTemplate5
            // 
            this.UcTemplate5.BackColor = System.Drawing.Color.Transparent;
            this.UcTemplate5.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.UcTemplate5.Location = new System.Drawing.Point(387, 487);
            this.UcTemplate5.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.UcTemplate5.Name = "UcTemplate5";
            this.UcTemplate5.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcTemplate5.Size = new System.Drawing.Size(374, 231);
            this.UcTemplate5.TabIndex = 334;
            this.UcTemplate5.Theme = EnCardTheme.Theme5;
            // 
            // UcTemplate6
            // 
            this.UcTemplate6.BackColor = System.Drawing.Color.Transparent;
            this.UcTemplate6.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.UcTemplate6.Location = new System.Drawing.Point(5, 487);
            this.UcTemplate6.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.UcTemplate6.Name = "UcTemplate6";
            this.UcTemplate6.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcTemplate6.Size = new System.Drawing.Size(374, 231);
            this.UcTemplate6.TabIndex = 335;
            this.UcTemplate6.Theme = EnCardTheme.Theme6;
            // 
            // UcTemplate7
            // 
            this.UcTemplate7.BackColor = System.Drawing.Color.Transparent;
            this.UcTemplate7.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.UcTemplate7.Location = new System.Drawing.Point(387, 728);
            this.UcTemplate7.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.UcTemplate7.Name = "UcTemplate7";
            this.UcTemplate7.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcTemplate7.Size = new System.Drawing.Size(374, 231);
            this.UcTemplate7.TabIndex = 336;
            this.UcTemplate7.Theme = EnCardTheme.Theme7;
            // 
            // UcTemplate8
            // 
            this.UcTemplate8.BackColor = System.Drawing.Color.Transparent;
            this.UcTemplate8.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.UcTemplate8.Location = new System.Drawing.Point(5, 728);
            this.UcTemplate8.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.UcTemplate8.Name = "UcTemplate8";
            this.UcTemplate8.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcTemplate8.Size = new System.Drawing.Size(374, 231);
            this.UcTemplate8.TabIndex = 337;
            this.UcTemplate8.Theme = EnCardTheme.Theme8;
            // 
            // UcTemplate9
            // 
            this.UcTemplate9.BackColor = System.Drawing.Color.Transparent;
            this.UcTemplate9.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.UcTemplate9.Location = new System.Drawing.Point(387, 969);
            this.UcTemplate9.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.UcTemplate9.Name = "UcTemplate9";
            this.UcTemplate9.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcTemplate9.Size = new System.Drawing.Size(374, 231);
            this.UcTemplate9.TabIndex = 338;
            this.UcTemplate9.Theme = EnCardTheme.Theme9;
            // 
            // frmCardTemplates
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(782, 561);
            this.Controls.Add(this.panel2);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "frmCardTemplates";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmCardTemplates_KeyDown);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.FlowLayoutPanel panel2;
        private AccountingUi.Sell_.UC.UcTemplateCard UcTemplate2;
        private AccountingUi.Sell_.UC.UcTemplateCard UcTemplate3;
        private AccountingUi.Sell_.UC.UcTemplateCard UcTemplate4;
        private AccountingUi.Sell_.UC.UcTemplateCard UcTemplate5;
        private AccountingUi.Sell_.UC.UcTemplateCard UcTemplate1;
        private AccountingUi.Sell_.UC.UcTemplateCard UcTemplate6;
        private AccountingUi.Sell_.UC.UcTemplateCard UcTemplate7;
        private AccountingUi.Sell_.UC.UcTemplateCard UcTemplate8;
        private AccountingUi.Sell_.UC.UcTemplateCard UcTemplate9;
    }
}
