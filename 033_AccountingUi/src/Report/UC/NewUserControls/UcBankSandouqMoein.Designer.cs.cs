/*
 * Designer half of a right-to-left account filter control, built in InitializeComponent. It lays
 * out a 409x69 filter pane and a panel above it, and the panel holds a code text box, a search
 * button, a remove picture and a name label. Their click, text and focus events are wired to
 * handlers in the other half of the class.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AccountingUi.Report.UC.NewUserControls
{
    partial class UcBankSandouqMoein
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.picRemove = new System.Windows.Forms.PictureBox();
            this.btnSearch = new FormCustom.UC.UcButtons();
            this.txtCode = new System.Windows.Forms.TextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.UcPane1 = new AccountingUi.Report.UC.NewUserControls.UcFilterPanelNew();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picRemove)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(9, 31);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(392, 34);
            this.panel1.TabIndex = 0;
            this.panel1.Anchor = AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Left;
            this.panel1.BackColor = Color.FromArgb(249, 250, 255);
            this.panel1.Controls.Add(picRemove);
            this.panel1.Controls.Add(btnSearch);
            this.panel1.Controls.Add(this.txtCode);
            this.panel1.Controls.Add(this.lblName);
            // 
            // picRemove
            // 
            this.picRemove.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            this.picRemove.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picRemove.Image = global::AccountingUi.Properties.Resources.NP_close;
            this.picRemove.Location = new System.Drawing.Point(247, 4);
            this.picRemove.Name = "picRemove";
            this.picRemove.Size = new System.Drawing.Size(34, 27);
            this.picRemove.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picRemove.TabIndex = 10;
            this.picRemove.TabStop = false;
            this.picRemove.Click += new System.EventHandler(this.picRemove_Click);
            // 
            // btnSearch
            // 
            this.btnSearch.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            this.btnSearch.BackColor = System.Drawing.Color.Transparent;
            this.btnSearch.CornerType = FormCustom.UC.EnButtonCornerType.ReferenceForForm;
            this.btnSearch.DisplayText = "...";
            this.btnSearch.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSearch.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnSearch.Id = 0;
            this.btnSearch.IsShowMoreDetails = true;
            this.btnSearch.Location = new System.Drawing.Point(284, 4);
            this.btnSearch.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnSearch.Size = new System.Drawing.Size(35, 28);
            this.btnSearch.TabIndex = 9;
            this.btnSearch.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSearch.Type = FormCustom.UC.EnButtonType.Search;
            this.btnSearch.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnSearch_OnClick);
            // 
            // txtCode
            // 
            this.txtCode.Anchor = AnchorStyles.Right | AnchorStyles.Top;
            this.txtCode.BackColor = System.Drawing.Color.White;
            this.txtCode.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.txtCode.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            this.txtCode.Location = new System.Drawing.Point(321, 4);
            this.txtCode.Name = "txtCode";
            this.txtCode.Size = new System.Drawing.Size(69, 27);
            this.txtCode.TabIndex = 8;
            this.txtCode.TextChanged += new System.EventHandler(this.TXTCode_TextChanged);
            this.txtCode.Enter += new System.EventHandler(this.txtCode_Enter);
            this.txtCode.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtCode_KeyDown);
            this.txtCode.Leave += new System.EventHandler(this.txtCode_Leave);
            // 
            // lblName
            // 
            this.lblName.Anchor = AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Left;
            this.lblName.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblName.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            this.lblName.Location = new System.Drawing.Point(4, 6);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(237, 21);
            this.lblName.TabIndex = 7;
            this.lblName.Text = "---";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // UcPane1
            // 
            this.UcPane1.BackColor = System.Drawing.Color.Transparent;
            this.UcPane1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.UcPane1.Expand = true;
            this.UcPane1.ExpandeHeight = 0;
            this.UcPane1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.UcPane1.Location = new System.Drawing.Point(0, 0);
            this.UcPane1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.UcPane1.Name = "UcPane1";
            this.UcPane1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcPane1.ShowExpandIcon = true;
            this.UcPane1.Size = new System.Drawing.Size(409, 69);
            this.UcPane1.TabIndex = 30;
            this.UcPane1.Title1 = "[حساب معین]";
            this.UcPane1.Title2 = "عنوان] 2]";
            // 
            // UcBankSandouqMoein
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.UcPane1);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UcBankSandouqMoein";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(409, 69);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picRemove)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Internal rather than private, so other code in the assembly can reach the code box; each
        /// change to its text starts a lookup by code.
        /// </summary>
        internal TextBox txtCode;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblName;
        private FormCustom.UC.UcButtons btnSearch;
        private System.Windows.Forms.PictureBox picRemove;
        private UcFilterPanelNew UcPane1;
    }
}
