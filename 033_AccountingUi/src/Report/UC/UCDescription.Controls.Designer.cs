using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace AccountingUi.Report.UC
{
    [DesignerGenerated()]
    public partial class UCDescription : UserControl
    {

        // UserControl overrides dispose to clean up the component list.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components is object)
                {
                    components.Dispose();
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        // Required by the Windows Form Designer
        private System.ComponentModel.Container components;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            PanelDescriptionMai = new Panel();
            TXTDescription = new TextBox();
            TXTDescription.TextChanged += new EventHandler(TXTDescription_TextChanged);
            CMDSearch = new ComboBox();
            CMDSearch.SelectedIndexChanged += new EventHandler(CMDSearch_SelectedIndexChanged);
            Label1 = new Label();
            LBLTitle = new Label();
            UcHesabSelect1 = new UCPanel();
            UcHesabSelect1.OnExpandEvent += new Action(UcHesabSelect1_OnExpand);
            UcHesabSelect1.OnCollapseEvent += new Action(UcHesabSelect1_OnExpand);
            UcHesabSelect1.Resize += new EventHandler(UcHesabSelect1_Resized);
            PanelDescriptionMai.SuspendLayout();
            SuspendLayout();
            // 
            // PanelDescriptionMai
            // 
            PanelDescriptionMai.BackColor = Color.Transparent;
            PanelDescriptionMai.Controls.Add(TXTDescription);
            PanelDescriptionMai.Controls.Add(CMDSearch);
            PanelDescriptionMai.Controls.Add(Label1);
            PanelDescriptionMai.Controls.Add(LBLTitle);
            PanelDescriptionMai.Location = new Point(0, 32);
            PanelDescriptionMai.Name = "PanelDescriptionMai";
            PanelDescriptionMai.Size = new Size(513, 27);
            PanelDescriptionMai.TabIndex = 3;
            // 
            // TXTDescription
            // 
            TXTDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            TXTDescription.Location = new Point(12, 2);
            TXTDescription.Name = "TXTDescription";
            TXTDescription.Size = new Size(223, 20);
            TXTDescription.TabIndex = 3;
            // 
            // CMDSearch
            // 
            CMDSearch.DropDownStyle = ComboBoxStyle.DropDownList;
            CMDSearch.FormattingEnabled = true;
            CMDSearch.Items.AddRange(new object[] { "ابتدا", "انتها", "هرکجا", "همسان" });
            CMDSearch.Location = new Point(308, 2);
            CMDSearch.Name = "CMDSearch";
            CMDSearch.Size = new Size(103, 21);
            CMDSearch.TabIndex = 1;
            // 
            // Label1
            // 
            Label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Label1.BackColor = Color.Transparent;
            Label1.Location = new Point(417, 0);
            Label1.Name = "Label1";
            Label1.Size = new Size(93, 23);
            Label1.TabIndex = 0;
            Label1.Text = "شیوه جستجو :";
            Label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // LBLTitle
            // 
            LBLTitle.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            LBLTitle.BackColor = Color.Transparent;
            LBLTitle.Location = new Point(241, 0);
            LBLTitle.Name = "LBLTitle";
            LBLTitle.Size = new Size(93, 23);
            LBLTitle.TabIndex = 2;
            LBLTitle.Text = "شرح سند :";
            LBLTitle.TextAlign = ContentAlignment.MiddleRight;
            // 
            // UcHesabSelect1
            // 
            UcHesabSelect1.Expand = true;
            UcHesabSelect1.HeaderText = "شرح سند";
            UcHesabSelect1.HeaderText2 = "";
            UcHesabSelect1.Location = new Point(0, 0);
            UcHesabSelect1.Name = "UcHesabSelect1";
            UcHesabSelect1.RightToLeft = RightToLeft.Yes;
            UcHesabSelect1.Size = new Size(513, 59);
            UcHesabSelect1.TabIndex = 2;
            // 
            // UCDescription
            // 
            AutoScaleDimensions = new SizeF(6.0f, 13.0f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(PanelDescriptionMai);
            Controls.Add(UcHesabSelect1);
            Name = "UCDescription";
            RightToLeft = RightToLeft.Yes;
            Size = new Size(513, 60);
            PanelDescriptionMai.ResumeLayout(false);
            PanelDescriptionMai.PerformLayout();
            ResumeLayout(false);
        }

        internal UCPanel UcHesabSelect1;
        internal Panel PanelDescriptionMai;
        internal ComboBox CMDSearch;
        internal Label Label1;
        internal TextBox TXTDescription;
        internal Label LBLTitle;
    }
}
