using System;
using System.Collections.Generic;
using System.ComponentModel;

using System.Diagnostics;
using System.Drawing;
using Microsoft.VisualBasic.CompilerServices;

using System.Windows.Forms;
namespace AccountingUi.Report.UC
{
    [DesignerGenerated()]
    public partial class UCPrice
    {
        // UCPrice overrides dispose to clean up the component list.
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

        private System.ComponentModel.Container components = null;
        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            LBLTo = new Label();
            LBLFrom = new Label();
            TXTPrice2 = new FormCustom.CurrencyTextBox.TextBoxFa();
            TXTPrice2.TextChanged += new EventHandler(TXTPrice2_TextChanged);
            TXTPrice1 = new FormCustom.CurrencyTextBox.TextBoxFa();
            TXTPrice1.TextChanged += new EventHandler(TXTPrice1_TextChanged);
            CMBPrice = new ComboBox();
            CMBPrice.SelectedIndexChanged += new EventHandler(CMBPrice_SelectedIndexChanged);
            Label3 = new Label();
            PNLPriceTo = new Panel();
            PanelPrice = new Panel();
            UcHesabSelect1 = new UCPanel();
            UcHesabSelect1.Resize += new EventHandler(UcHesabSelect1_Resize);
            UcHesabSelect1.OnCollapseEvent += new Action(UcHesabSelect1_OnCollapse);
            UcHesabSelect1.OnExpandEvent += new Action(UcHesabSelect1_OnCollapse);
            PNLPriceTo.SuspendLayout();
            PanelPrice.SuspendLayout();
            SuspendLayout();
            // 
            // LBLTo
            // 
            LBLTo.AutoSize = true;
            LBLTo.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold);
            LBLTo.Location = new Point(170, 9);
            LBLTo.Name = "LBLTo";
            LBLTo.Size = new Size(27, 16);
            LBLTo.TabIndex = 10;
            LBLTo.Text = "تا :";
            // 
            // LBLFrom
            // 
            LBLFrom.AutoSize = true;
            LBLFrom.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold);
            LBLFrom.Location = new Point(320, 5);
            LBLFrom.Name = "LBLFrom";
            LBLFrom.Size = new Size(27, 16);
            LBLFrom.TabIndex = 8;
            LBLFrom.Text = "از :";
            // 
            // TXTPrice2
            // 
            TXTPrice2.AllowEmpty = true;
            TXTPrice2.BackColorTextBoxWhenFocus = Color.Yellow;
            TXTPrice2.BackColorTextBoxWhenLostFocus = Color.White;
            TXTPrice2.BackcolorTooltip = Color.Red;
            TXTPrice2.CurrencyFormat = "";
            TXTPrice2.ForeColorTooltip = Color.Black;
            TXTPrice2.GetColoresFromSettingDLL = true;
            TXTPrice2.HandleKeydown = false;
            TXTPrice2.Location = new Point(64, 7);
            TXTPrice2.MaxLength = 19;
            TXTPrice2.Name = "TXTPrice2";
            TXTPrice2.SendShiftTabAfterDown = false;
            TXTPrice2.SendShiftTabAfterEnter = false;
            TXTPrice2.SendTabAfterEnter = false;
            TXTPrice2.SendTabAfterUP = false;
            TXTPrice2.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.StrByStrFalseMoneyFalse;
            TXTPrice2.ShowToolTipText = true;
            TXTPrice2.Size = new Size(100, 20);
            TXTPrice2.TabIndex = 9;
            TXTPrice2.TootTipDelay = 1000;
            // 
            // TXTPrice1
            // 
            TXTPrice1.AllowEmpty = true;
            TXTPrice1.BackColorTextBoxWhenFocus = Color.Yellow;
            TXTPrice1.BackColorTextBoxWhenLostFocus = Color.White;
            TXTPrice1.BackcolorTooltip = Color.Red;
            TXTPrice1.CurrencyFormat = "";
            TXTPrice1.ForeColorTooltip = Color.Black;
            TXTPrice1.GetColoresFromSettingDLL = true;
            TXTPrice1.HandleKeydown = false;
            TXTPrice1.Location = new Point(219, 3);
            TXTPrice1.MaxLength = 19;
            TXTPrice1.Name = "TXTPrice1";
            TXTPrice1.SendShiftTabAfterDown = false;
            TXTPrice1.SendShiftTabAfterEnter = false;
            TXTPrice1.SendTabAfterEnter = false;
            TXTPrice1.SendTabAfterUP = false;
            TXTPrice1.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.StrByStrFalseMoneyFalse;
            TXTPrice1.ShowToolTipText = true;
            TXTPrice1.Size = new Size(95, 20);
            TXTPrice1.TabIndex = 7;
            TXTPrice1.TootTipDelay = 1000;
            // 
            // CMBPrice
            // 
            CMBPrice.DropDownStyle = ComboBoxStyle.DropDownList;
            CMBPrice.FormattingEnabled = true;
            CMBPrice.Items.AddRange(new object[] { "مساوی", "بزرگتر از", "کوچکتر از", "مابین" });
            CMBPrice.Location = new Point(353, 2);
            CMBPrice.Name = "CMBPrice";
            CMBPrice.Size = new Size(99, 21);
            CMBPrice.TabIndex = 5;
            // 
            // Label3
            // 
            Label3.AutoSize = true;
            Label3.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold);
            Label3.Location = new Point(458, 4);
            Label3.Name = "Label3";
            Label3.Size = new Size(41, 16);
            Label3.TabIndex = 6;
            Label3.Text = "مبلغ :";
            // 
            // PNLPriceTo
            // 
            PNLPriceTo.Controls.Add(LBLTo);
            PNLPriceTo.Controls.Add(TXTPrice2);
            PNLPriceTo.Location = new Point(15, -4);
            PNLPriceTo.Name = "PNLPriceTo";
            PNLPriceTo.Size = new Size(200, 28);
            PNLPriceTo.TabIndex = 11;
            // 
            // PanelPrice
            // 
            PanelPrice.BackColor = Color.Transparent;
            PanelPrice.Controls.Add(LBLFrom);
            PanelPrice.Controls.Add(PNLPriceTo);
            PanelPrice.Controls.Add(TXTPrice1);
            PanelPrice.Controls.Add(Label3);
            PanelPrice.Controls.Add(CMBPrice);
            PanelPrice.Location = new Point(4, 33);
            PanelPrice.Name = "PanelPrice";
            PanelPrice.Size = new Size(506, 28);
            PanelPrice.TabIndex = 12;
            // 
            // UcHesabSelect1
            // 
            UcHesabSelect1.Expand = true;
            UcHesabSelect1.HeaderText = "مبلغ";
            UcHesabSelect1.HeaderText2 = null;
            UcHesabSelect1.Location = new Point(0, 0);
            UcHesabSelect1.Name = "UcHesabSelect1";
            UcHesabSelect1.RightToLeft = RightToLeft.Yes;
            UcHesabSelect1.Size = new Size(513, 61);
            UcHesabSelect1.TabIndex = 2;
            // 
            // UCPrice
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(PanelPrice);
            Controls.Add(UcHesabSelect1);
            Name = "UCPrice";
            RightToLeft = RightToLeft.Yes;
            Size = new Size(513, 62);
            PNLPriceTo.ResumeLayout(false);
            PNLPriceTo.PerformLayout();
            PanelPrice.ResumeLayout(false);
            PanelPrice.PerformLayout();
            ResumeLayout(false);
        }

        internal UCPanel UcHesabSelect1;
        internal Label LBLTo;
        internal Label LBLFrom;
        internal FormCustom.CurrencyTextBox.TextBoxFa TXTPrice2;
        internal FormCustom.CurrencyTextBox.TextBoxFa TXTPrice1;
        internal ComboBox CMBPrice;
        internal Label Label3;
        internal Panel PNLPriceTo;
        internal Panel PanelPrice;
    }
}
