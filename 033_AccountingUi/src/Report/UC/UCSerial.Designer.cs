using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace AccountingUi.Report.UC
{
    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class UCSerial : UserControl
    {

        // UserControl overrides dispose to clean up the component list.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (components is object)
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }

            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private Container components;
        internal UCPanel UcHesabSelect1;
        internal Panel PanelDescriptionMai;
        internal ComboBox CMDSearch;
        internal Label Label1;
        internal TextBox TXTDescription;
        internal Label LBLTitle;

        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            PanelDescriptionMai = new Panel();
            TXTDescription = new TextBox();
            CMDSearch = new ComboBox();
            Label1 = new Label();
            LBLTitle = new Label();
            UcHesabSelect1 = new UCPanel();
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
            TXTDescription.TextChanged += TXTDescription_TextChanged;
            TXTDescription.Enter += TXTDescription_Enter;
            TXTDescription.Leave += TXTDescription_Leave;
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
            CMDSearch.SelectedIndexChanged += CMDSearch_SelectedIndexChanged;
            // 
            // Label1
            // 
            Label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Label1.BackColor = Color.Transparent;
            Label1.Location = new Point(417, 0);
            Label1.Name = "Label1";
            Label1.Size = new Size(93, 23);
            Label1.TabIndex = 0;
            Label1.Text = "[شیوه جستجو :]";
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
            LBLTitle.Text = "[سریال :]";
            LBLTitle.TextAlign = ContentAlignment.MiddleRight;
            // 
            // UcHesabSelect1
            // 
            UcHesabSelect1.ContextGuid = null;
            UcHesabSelect1.Expand = true;
            UcHesabSelect1.HeaderText = "[سریال]";
            UcHesabSelect1.HeaderText2 = "";
            UcHesabSelect1.IsShowPic = true;
            UcHesabSelect1.Location = new Point(0, 0);
            UcHesabSelect1.Name = "UcHesabSelect1";
            UcHesabSelect1.RightToLeft = RightToLeft.Yes;
            UcHesabSelect1.Size = new Size(513, 59);
            UcHesabSelect1.TabIndex = 2;
            UcHesabSelect1.TitleFont = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold, GraphicsUnit.Point, 178);
            UcHesabSelect1.Resize += UcHesabSelect1_Resized;
            UcHesabSelect1.OnExpandEvent += UcHesabSelect1_OnExpand;
            UcHesabSelect1.OnCollapseEvent += UcHesabSelect1_OnExpand;
            // 
            // UCSerial
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(PanelDescriptionMai);
            Controls.Add(UcHesabSelect1);
            Name = "UCSerial";
            RightToLeft = RightToLeft.Yes;
            Size = new Size(513, 60);
            PanelDescriptionMai.ResumeLayout(false);
            PanelDescriptionMai.PerformLayout();
            ResumeLayout(false);
        }
    }
}
