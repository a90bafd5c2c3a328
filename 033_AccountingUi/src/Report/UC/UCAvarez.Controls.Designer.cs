using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using PacketParser;
using PacketParser.Entities.Interfaces;

namespace AccountingUi.Report.UC
{
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class UCAvarez : UserControl, IHasContext
    {
        //UserControl overrides dispose to clean up the component list.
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

        private System.ComponentModel.IContainer components;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            LBLTo = new System.Windows.Forms.Label();
            LBLFrom = new System.Windows.Forms.Label();
            TXTPrice2 = new FormCustom.CurrencyTextBox.TextBoxFa();
            TXTPrice1 = new FormCustom.CurrencyTextBox.TextBoxFa();
            CMBPrice = new System.Windows.Forms.ComboBox();
            Label3 = new System.Windows.Forms.Label();
            PNLPriceTo = new System.Windows.Forms.Panel();
            PanelPrice = new System.Windows.Forms.Panel();
            UcAvarez1 = new UCPanel();
            PNLPriceTo.SuspendLayout();
            PanelPrice.SuspendLayout();
            SuspendLayout();
            //LBLTo
            //
            LBLTo.AutoSize = true;
            LBLTo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold);
            LBLTo.Location = new System.Drawing.Point(170, 9);
            LBLTo.Name = "LBLTo";
            LBLTo.Size = new System.Drawing.Size(27, 16);
            LBLTo.TabIndex = 10;
            LBLTo.Text = "تا :";
            //
            //LBLFrom
            //
            LBLFrom.AutoSize = true;
            LBLFrom.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold);
            LBLFrom.Location = new System.Drawing.Point(310, 5);
            LBLFrom.Name = "LBLFrom";
            LBLFrom.Size = new System.Drawing.Size(27, 16);
            LBLFrom.TabIndex = 8;
            LBLFrom.Text = "از :";
            //
            //TXTPrice2
            //
            TXTPrice2.AllowEmpty = true;
            TXTPrice2.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            TXTPrice2.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            TXTPrice2.BackcolorTooltip = System.Drawing.Color.Red;
            TXTPrice2.CurrencyFormat = "";
            TXTPrice2.ForeColorTooltip = System.Drawing.Color.Black;
            TXTPrice2.GetColoresFromSettingDLL = true;
            TXTPrice2.HandleKeydown = false;
            TXTPrice2.Location = new System.Drawing.Point(64, 7);
            TXTPrice2.MaxLength = 19;
            TXTPrice2.Name = "TXTPrice2";
            TXTPrice2.SendShiftTabAfterDown = false;
            TXTPrice2.SendShiftTabAfterEnter = false;
            TXTPrice2.SendTabAfterEnter = false;
            TXTPrice2.SendTabAfterUP = false;
            TXTPrice2.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ShowAllInOneTooltip;
            TXTPrice2.ShowToolTipText = true;
            TXTPrice2.Size = new System.Drawing.Size(100, 20);
            TXTPrice2.TabIndex = 9;
            TXTPrice2.TootTipDelay = 1000;
            TXTPrice2.TextChanged += new System.EventHandler(TXTPrice2_TextChanged);
            //
            //TXTPrice1
            //
            TXTPrice1.AllowEmpty = true;
            TXTPrice1.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            TXTPrice1.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            TXTPrice1.BackcolorTooltip = System.Drawing.Color.Red;
            TXTPrice1.CurrencyFormat = "";
            TXTPrice1.ForeColorTooltip = System.Drawing.Color.Black;
            TXTPrice1.GetColoresFromSettingDLL = true;
            TXTPrice1.HandleKeydown = false;
            TXTPrice1.Location = new System.Drawing.Point(209, 3);
            TXTPrice1.MaxLength = 19;
            TXTPrice1.Name = "TXTPrice1";
            TXTPrice1.SendShiftTabAfterDown = false;
            TXTPrice1.SendShiftTabAfterEnter = false;
            TXTPrice1.SendTabAfterEnter = false;
            TXTPrice1.SendTabAfterUP = false;
            TXTPrice1.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ShowAllInOneTooltip;
            TXTPrice1.ShowToolTipText = true;
            TXTPrice1.Size = new System.Drawing.Size(95, 20);
            TXTPrice1.TabIndex = 7;
            TXTPrice1.TootTipDelay = 1000;
            TXTPrice1.TextChanged += new System.EventHandler(TXTPrice1_TextChanged);
            //
            //CMBPrice
            //
            CMBPrice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            CMBPrice.FormattingEnabled = true;
            CMBPrice.Items.AddRange(new object[] { "مساوی", "بزرگتر از", "کوچکتر از", "مابین" });
            CMBPrice.Location = new System.Drawing.Point(343, 2);
            CMBPrice.Name = "CMBPrice";
            CMBPrice.Size = new System.Drawing.Size(99, 21);
            CMBPrice.TabIndex = 5;
            CMBPrice.SelectedIndexChanged += new System.EventHandler(CMBPrice_SelectedIndexChanged);
            //
            //Label3
            //
            Label3.AutoSize = true;
            Label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold);
            Label3.Location = new System.Drawing.Point(443, 4);
            Label3.Name = "Label3";
            Label3.Size = new System.Drawing.Size(58, 16);
            Label3.TabIndex = 6;
            Label3.Text = "عوارض :";
            //
            //PNLPriceTo
            //
            PNLPriceTo.Controls.Add(LBLTo);
            PNLPriceTo.Controls.Add(TXTPrice2);
            PNLPriceTo.Location = new System.Drawing.Point(5, -4);
            PNLPriceTo.Name = "PNLPriceTo";
            PNLPriceTo.Size = new System.Drawing.Size(200, 28);
            PNLPriceTo.TabIndex = 11;
            //
            //PanelPrice
            //
            PanelPrice.BackColor = System.Drawing.Color.Transparent;
            PanelPrice.Controls.Add(LBLFrom);
            PanelPrice.Controls.Add(PNLPriceTo);
            PanelPrice.Controls.Add(TXTPrice1);
            PanelPrice.Controls.Add(Label3);
            PanelPrice.Controls.Add(CMBPrice);
            PanelPrice.Location = new System.Drawing.Point(3, 32);
            PanelPrice.Name = "PanelPrice";
            PanelPrice.Size = new System.Drawing.Size(506, 28);
            PanelPrice.TabIndex = 12;
            //
            //UcAvarez1
            //
            UcAvarez1.ContextGuid = null;
            UcAvarez1.Expand = true;
            UcAvarez1.HeaderText = "عوارض";
            UcAvarez1.HeaderText2 = null;
            UcAvarez1.Location = new System.Drawing.Point(0, 0);
            UcAvarez1.Name = "UcAvarez1";
            UcAvarez1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            UcAvarez1.Size = new System.Drawing.Size(513, 60);
            UcAvarez1.TabIndex = 2;
            UcAvarez1.Resize += new System.EventHandler(UcHesabSelect1_Resize);
            UcAvarez1.OnExpandEvent += new Action(UcHesabSelect1_OnCollapse);
            UcAvarez1.OnCollapseEvent += new Action(UcHesabSelect1_OnCollapse);
            //
            //UCAvarez
            //
            AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(PanelPrice);
            Controls.Add(UcAvarez1);
            Name = "UCAvarez";
            RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            Size = new System.Drawing.Size(513, 62);
            Load += new System.EventHandler(UCPrice_Load);
            PNLPriceTo.ResumeLayout(false);
            PNLPriceTo.PerformLayout();
            PanelPrice.ResumeLayout(false);
            PanelPrice.PerformLayout();
            ResumeLayout(false);
        }

        internal UCPanel UcAvarez1;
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
