using System.Drawing;
using System.Windows.Forms;
using AccountingUi.Report.UC.NewUserControls;

namespace AccountingUi.Setting.Setting.Forms
{
    // The layout of the automatic voucher settings page (no designer piece is in the tree): one row a ledger, its
    // Moein picker and its Tafsil picker side by side, each under a label that names it.
    partial class frm17_AutoSanadSetting
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.fPanelContent = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
            this.tableLayoutPanel1 = NewRow(this.panel1 = new Panel(), this.ucSellAvarezTafsil = new UcSelectHesab(), this.label1 = new Label { Text = "فروش عوارض - تفصیل" }, this.panel2 = new Panel(), this.ucSellAvarezMoein = new UcSelectHesab(), this.label3 = new Label { Text = "فروش عوارض - معین" });
            this.tableLayoutPanel4 = NewRow(this.panel10 = new Panel(), this.ucSellTaxTafsil = new UcSelectHesab(), this.label10 = new Label { Text = "فروش مالیات - تفصیل" }, this.panel11 = new Panel(), this.ucSellTaxMoein = new UcSelectHesab(), this.label11 = new Label { Text = "فروش مالیات - معین" });
            this.tableLayoutPanel3 = NewRow(this.panel6 = new Panel(), this.ucSellDiscountTafsil = new UcSelectHesab(), this.label7 = new Label { Text = "فروش تخفیف - تفصیل" }, this.panel9 = new Panel(), this.ucSellDiscountMoein = new UcSelectHesab(), this.label8 = new Label { Text = "فروش تخفیف - معین" });
            this.tableLayoutPanel2 = NewRow(this.panel7 = new Panel(), this.ucSellProductTafsil = new UcSelectHesab(), this.label2 = new Label { Text = "فروش کالا - تفصیل" }, this.panel8 = new Panel(), this.ucSellProductMoein = new UcSelectHesab(), this.label5 = new Label { Text = "فروش کالا - معین" });
            this.tableLayoutPanel9 = NewRow(this.panel17 = new Panel(), this.ucBuyHazineTafsil = new UcSelectHesab(), this.label25 = new Label { Text = "خرید هزینه - تفصیل" }, this.panel20 = new Panel(), this.ucBuyHazineMoein = new UcSelectHesab(), this.label26 = new Label { Text = "خرید هزینه - معین" });
            this.tableLayoutPanel5 = NewRow(this.panel15 = new Panel(), this.ucBuyAvarezTafsil = new UcSelectHesab(), this.label13 = new Label { Text = "خرید عوارض - تفصیل" }, this.panel16 = new Panel(), this.ucBuyAvarezMoein = new UcSelectHesab(), this.label14 = new Label { Text = "خرید عوارض - معین" });
            this.tableLayoutPanel6 = NewRow(this.panel18 = new Panel(), this.ucBuyTaxTafsil = new UcSelectHesab(), this.label16 = new Label { Text = "خرید مالیات - تفصیل" }, this.panel19 = new Panel(), this.ucBuyTaxMoein = new UcSelectHesab(), this.label17 = new Label { Text = "خرید مالیات - معین" });
            this.tableLayoutPanel7 = NewRow(this.panel13 = new Panel(), this.ucBuyDiscountTafsil = new UcSelectHesab(), this.label19 = new Label { Text = "خرید تخفیف - تفصیل" }, this.panel14 = new Panel(), this.ucBuyDiscountMoein = new UcSelectHesab(), this.label20 = new Label { Text = "خرید تخفیف - معین" });
            this.tableLayoutPanel8 = NewRow(this.panel3 = new Panel(), this.ucBuyProductTafsil = new UcSelectHesab(), this.label22 = new Label { Text = "خرید کالا - تفصیل" }, this.panel12 = new Panel(), this.ucBuyProductMoein = new UcSelectHesab(), this.label23 = new Label { Text = "خرید کالا - معین" });
            this.tableLayoutPanel10 = NewRow(this.panel22 = new Panel(), this.ucBackSellAvarezTafsil = new UcSelectHesab(), this.label28 = new Label { Text = "برگشت از فروش عوارض - تفصیل" }, this.panel23 = new Panel(), this.ucBackSellAvarezMoein = new UcSelectHesab(), this.label29 = new Label { Text = "برگشت از فروش عوارض - معین" });
            this.tableLayoutPanel11 = NewRow(this.panel24 = new Panel(), this.ucBackSellTaxTafsil = new UcSelectHesab(), this.label30 = new Label { Text = "برگشت از فروش مالیات - تفصیل" }, this.panel25 = new Panel(), this.ucBackSellTaxMoein = new UcSelectHesab(), this.label31 = new Label { Text = "برگشت از فروش مالیات - معین" });
            this.tableLayoutPanel12 = NewRow(this.panel26 = new Panel(), this.ucBackSellDiscountTafsil = new UcSelectHesab(), this.label33 = new Label { Text = "برگشت از فروش تخفیف - تفصیل" }, this.panel27 = new Panel(), this.ucBackSellDiscountMoein = new UcSelectHesab(), this.label34 = new Label { Text = "برگشت از فروش تخفیف - معین" });
            this.tableLayoutPanel13 = NewRow(this.panel28 = new Panel(), this.ucBackSellProductTafsil = new UcSelectHesab(), this.label36 = new Label { Text = "برگشت از فروش کالا - تفصیل" }, this.panel29 = new Panel(), this.ucBackSellProductMoein = new UcSelectHesab(), this.label37 = new Label { Text = "برگشت از فروش کالا - معین" });
            this.tableLayoutPanel14 = NewRow(this.panel31 = new Panel(), this.ucBackBuyHazineTafsil = new UcSelectHesab(), this.label40 = new Label { Text = "برگشت از خرید هزینه - تفصیل" }, this.panel32 = new Panel(), this.ucBackBuyHazineMoein = new UcSelectHesab(), this.label41 = new Label { Text = "برگشت از خرید هزینه - معین" });
            this.tableLayoutPanel15 = NewRow(this.panel33 = new Panel(), this.ucBackBuyAvarezTafsil = new UcSelectHesab(), this.label42 = new Label { Text = "برگشت از خرید عوارض - تفصیل" }, this.panel34 = new Panel(), this.ucBackBuyAvarezMoein = new UcSelectHesab(), this.label43 = new Label { Text = "برگشت از خرید عوارض - معین" });
            this.tableLayoutPanel16 = NewRow(this.panel35 = new Panel(), this.ucBackBuyTaxTafsil = new UcSelectHesab(), this.label45 = new Label { Text = "برگشت از خرید مالیات - تفصیل" }, this.panel36 = new Panel(), this.ucBackBuyTaxMoein = new UcSelectHesab(), this.label46 = new Label { Text = "برگشت از خرید مالیات - معین" });
            this.tableLayoutPanel17 = NewRow(this.panel37 = new Panel(), this.ucBackBuyDiscountTafsil = new UcSelectHesab(), this.label48 = new Label { Text = "برگشت از خرید تخفیف - تفصیل" }, this.panel38 = new Panel(), this.ucBackBuyDiscountMoein = new UcSelectHesab(), this.label49 = new Label { Text = "برگشت از خرید تخفیف - معین" });
            this.tableLayoutPanel18 = NewRow(this.panel39 = new Panel(), this.ucBackBuyProductTafsil = new UcSelectHesab(), this.label51 = new Label { Text = "برگشت از خرید کالا - تفصیل" }, this.panel40 = new Panel(), this.ucBackBuyProductMoein = new UcSelectHesab(), this.label52 = new Label { Text = "برگشت از خرید کالا - معین" });
            this.tableLayoutPanel22 = NewRow(this.panel48 = new Panel(), this.ucChequeMTafsil = new UcSelectHesab(), this.label63 = new Label { Text = "چک دریافتی - تفصیل" }, this.panel49 = new Panel(), this.ucChequeMMoein = new UcSelectHesab(), this.label64 = new Label { Text = "چک دریافتی - معین" });
            this.tableLayoutPanel21 = NewRow(this.panel47 = new Panel(), this.ucKarmozdTafsil = new UcSelectHesab(), this.label60 = new Label { Text = "کارمزد بانکی - تفصیل" }, this.panel50 = new Panel(), this.ucKarmozdMoein = new UcSelectHesab(), this.label61 = new Label { Text = "کارمزد بانکی - معین" });
            this.tableLayoutPanel23 = NewRow(this.panel51 = new Panel(), this.ucSoodTafsil = new UcSelectHesab(), this.label65 = new Label { Text = "سود بانکی - تفصیل" }, this.panel52 = new Panel(), this.ucSoodMoein = new UcSelectHesab(), this.label67 = new Label { Text = "سود بانکی - معین" });
            this.tableLayoutPanel19 = NewRow(this.panel44 = new Panel(), this.ucTolidMavadTafsil = new UcSelectHesab(), this.label55 = new Label { Text = "مواد تولید - تفصیل" }, this.panel45 = new Panel(), this.ucTolidMavadMoein = new UcSelectHesab(), this.label56 = new Label { Text = "مواد تولید - معین" });
            this.tableLayoutPanel20 = NewRow(this.panel46 = new Panel(), this.ucTolidExportTafsil = new UcSelectHesab(), this.label57 = new Label { Text = "صادره تولید - تفصیل" }, this.panel53 = new Panel(), this.ucTolidExportMoein = new UcSelectHesab(), this.label58 = new Label { Text = "صادره تولید - معین" });
            this.Controls.Add(this.fPanelContent);
            this.ClientSize = new Size(760, 600);
            this.RightToLeft = RightToLeft.Yes;
            this.Text = "تنظیمات سند خودکار";
            this.FormClosed += new FormClosedEventHandler(this.frm09_KioskSetting_FormClosed);
        }

        private TableLayoutPanel NewRow(Panel panel1, UcSelectHesab picker1, Label label1, Panel panel2, UcSelectHesab picker2, Label label2)
        {
            var row = new TableLayoutPanel { ColumnCount = 2, RowCount = 1, Width = 720, Height = 70 };
            row.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            row.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            foreach (var (panel, picker, label) in new[] { (panel1, picker1, label1), (panel2, picker2, label2) })
            {
                panel.Dock = DockStyle.Fill;
                picker.Dock = DockStyle.Fill;
                label.Dock = DockStyle.Top;
                panel.Controls.Add(picker);
                panel.Controls.Add(label);
                row.Controls.Add(panel);
            }
            this.fPanelContent.Controls.Add(row);
            return row;
        }
    }
}
