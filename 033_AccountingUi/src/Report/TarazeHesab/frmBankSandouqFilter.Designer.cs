using System;
using EntityCache.Enums;
using EntityCache.User;
using FormCustom.Cache;
using PacketParser.Entities;
using AccountingUi.StringOperation;
using FormCustom.UC;
using PacketParser.BusinessLayer.ControlsServices;


namespace AccountingUi.Report.TarazeHesab
{
    public partial class frmBankSandouqFilter
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBankSandouqFilter));
            this.Panel1 = new System.Windows.Forms.Panel();
            this.btnReport = new FormCustom.UC.UcButtons();
            this.ucDateNew1 = new AccountingUi.Report.UC.NewUserControls.UcDateNew();
            this.ucBankSandouqMoein1 = new AccountingUi.Report.UC.NewUserControls.UcBankSandouqMoein();
            this.Panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // Panel1
            // 
            this.Panel1.Controls.Add(this.btnReport);
            this.Panel1.Location = new System.Drawing.Point(8, 226);
            this.Panel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new System.Drawing.Size(527, 41);
            this.Panel1.TabIndex = 7;
            // 
            // btnReport
            // 
            this.btnReport.BackColor = System.Drawing.Color.Transparent;
            this.btnReport.CornerType = FormCustom.UC.EnButtonCornerType.AllCorner;
            this.btnReport.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnReport.DisplayText = "[تهیه گزارش]";
            this.btnReport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnReport.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnReport.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnReport.IsShowMoreDetails = false;
            this.btnReport.Location = new System.Drawing.Point(0, 0);
            this.btnReport.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnReport.Name = "btnReport";
            this.btnReport.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnReport.Size = new System.Drawing.Size(527, 41);
            this.btnReport.TabIndex = 155;
            this.btnReport.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnReport.Type = FormCustom.UC.EnButtonType.Accept;
            this.btnReport.OnClick += btnReport_OnClick;
            // 
            // ucDateNew1
            // 
            this.ucDateNew1.BackColor = System.Drawing.Color.Transparent;
            this.ucDateNew1.Enable = true;
            this.ucDateNew1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucDateNew1.Location = new System.Drawing.Point(2, 2);
            this.ucDateNew1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucDateNew1.Name = "ucDateNew1";
            this.ucDateNew1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucDateNew1.SelectionType = PacketParser.Entities.GardeshHesab.TimeAndBalanceDate;
            this.ucDateNew1.Size = new System.Drawing.Size(538, 153);
            this.ucDateNew1.TabIndex = 2;
            this.ucDateNew1.OnExpandChanged += ucKolNew1_OnExpandChanged;
            this.ucDateNew1.VisibleChanged += ucKolNew1_VisibleChanged;
            // 
            // ucBankSandouqMoein1
            // 
            this.ucBankSandouqMoein1.BackColor = System.Drawing.Color.Transparent;
            this.ucBankSandouqMoein1.Enable = true;
            this.ucBankSandouqMoein1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucBankSandouqMoein1.Location = new System.Drawing.Point(2, 155);
            this.ucBankSandouqMoein1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucBankSandouqMoein1.Name = "ucBankSandouqMoein1";
            this.ucBankSandouqMoein1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucBankSandouqMoein1.SelectedCode = 0;
            this.ucBankSandouqMoein1.Size = new System.Drawing.Size(538, 69);
            this.ucBankSandouqMoein1.TabIndex = 8;
            this.ucBankSandouqMoein1.TextForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.ucBankSandouqMoein1.OnExpandChanged += ucKolNew1_OnExpandChanged;
            this.ucBankSandouqMoein1.VisibleChanged += ucKolNew1_VisibleChanged;
            // 
            // frmBankSandouqFilter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(542, 269);
            this.Controls.Add(this.ucBankSandouqMoein1);
            this.Controls.Add(this.Panel1);
            this.Controls.Add(this.ucDateNew1);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBankSandouqFilter";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[گزارش اسناد]";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmAccountBallanceFilterNew_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmAccountBallanceFilterNew_KeyDown);
            this.Panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private AccountingUi.Report.UC.NewUserControls.UcDateNew ucDateNew1;
        internal System.Windows.Forms.Panel Panel1;
        private UcButtons btnReport;
        private UC.NewUserControls.UcBankSandouqMoein ucBankSandouqMoein1;
    }

    #endregion
}
