using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace AccountingUi.Sell_.UC
{
    // Designer/field piece of the sale panel: creates the controls UCFactor.cs lists, in a plain layout
    // (customer box on top, grid in the first tab, placement tabs, totals and buttons below), and hooks the
    // handlers the kept pieces hold.
    partial class UCFactor
    {
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            toolTip1 = new System.Windows.Forms.ToolTip(components);
            PriceTypeBindingSource = new BindingSource(components);

            GPCustomer = new GroupPanel { Dock = DockStyle.Top, Height = 120, Text = "" };
            GPGrid = new GroupPanel { Dock = DockStyle.Fill };
            groupPanel1 = new GroupPanel { Dock = DockStyle.Bottom, Height = 150 };

            LBLCode = new Label { Text = "کد :", AutoSize = true };
            TxtCode = new TextBoxX();
            LblCustomer = new Label { Text = "خریدار :", AutoSize = true };
            TxtCustomer = new TextBoxX();
            BTNCustomer = new ButtonX { Text = "...", Width = 30 };
            picInsertCustomer = new PictureBox { Width = 24, Height = 24, Cursor = Cursors.Hand };
            Lbltel = new Label { Text = "تلفن :", AutoSize = true };
            TxtTel = new TextBoxX();
            LblMob = new Label { Text = "موبایل :", AutoSize = true };
            TxtMob1 = new TextBoxX();
            LblAddres = new Label { Text = "آدرس :", AutoSize = true };
            TxtAddress = new TextBoxX { Width = 300 };
            ucCustomers1 = new UCCustomers { Visible = false, Width = 400, Height = 150 };
            RBtnPeyk = new RadioButton { AutoSize = true };
            RBtnSalon = new RadioButton { AutoSize = true };
            RBtnOut = new RadioButton { AutoSize = true };
            labelX5 = new Label { Text = "شماره :", AutoSize = true };
            lblSanadNo = new Label { AutoSize = true, Cursor = Cursors.Hand };
            labelX6 = new Label { Text = "شماره دوم :", AutoSize = true };
            lblId2 = new Label { AutoSize = true, Cursor = Cursors.Hand };
            label1 = new Label { Text = "تاریخ :", AutoSize = true };
            lblDate = new Label { AutoSize = true, Cursor = Cursors.Hand };
            chbIsTemp = new CheckBox { Text = "موقت", AutoSize = true };
            chbBackSell = new CheckBox { Text = "برگشت از فروش", AutoSize = true };
            CMBPriceType = new ComboBoxEx { DropDownStyle = ComboBoxStyle.DropDownList, DataSource = PriceTypeBindingSource };
            Label25 = new Label { Text = "بازاریاب :", AutoSize = true };
            LBLVisitor = new LinkLabel { Text = "بازاریاب", AutoSize = true };
            TXTVisitor = new AccountingUi.factor.UC.UCSelectBazaryab();

            var customerFlow = new FlowLayoutPanel { Dock = DockStyle.Fill, RightToLeft = RightToLeft.Yes, WrapContents = true };
            customerFlow.Controls.AddRange(new Control[]
            {
                LBLCode, TxtCode, LblCustomer, TxtCustomer, BTNCustomer, picInsertCustomer, Lbltel, TxtTel, LblMob, TxtMob1,
                LblAddres, TxtAddress, RBtnPeyk, RBtnSalon, RBtnOut, labelX5, lblSanadNo, labelX6, lblId2, label1, lblDate,
                chbIsTemp, chbBackSell, CMBPriceType, Label25, LBLVisitor, TXTVisitor
            });
            GPCustomer.Controls.Add(ucCustomers1);
            GPCustomer.Controls.Add(customerFlow);

            DGrid = new AccountingUi.factor.ClsFactorGrid { Dock = DockStyle.Fill };
            GPGrid.Controls.Add(DGrid);

            tabControl1 = new System.Windows.Forms.TabControl { Dock = DockStyle.Fill, RightToLeftLayout = true, RightToLeft = RightToLeft.Yes };
            tabPage1 = new System.Windows.Forms.TabPage { Text = "فاکتور" };
            tabPage2 = new System.Windows.Forms.TabPage { Text = "میزها" };
            tabPage3 = new System.Windows.Forms.TabPage { Text = "سفارش های باز" };
            tabPage1.Controls.Add(GPGrid);
            ucPlacement1 = new AccountingUi.Sell_.Forms.Placement.UcPlacement { Dock = DockStyle.Fill };
            chbSearchBasedOnPeopleCount = new CheckBox { Text = "بر اساس تعداد نفرات", AutoSize = true, Dock = DockStyle.Top };
            ucNumericUpDown1 = new FormCustom.UC.UcNumericUpDown { Dock = DockStyle.Top };
            tabPage2.Controls.Add(ucPlacement1);
            tabPage2.Controls.Add(ucNumericUpDown1);
            tabPage2.Controls.Add(chbSearchBasedOnPeopleCount);
            ucPlacementOrderRelation1 = new UcPlacementOrderRelation { Dock = DockStyle.Fill };
            tabPage3.Controls.Add(ucPlacementOrderRelation1);
            tabControl1.TabPages.AddRange(new[] { tabPage1, tabPage2, tabPage3 });

            LblSum1 = new Label { Text = "جمع :", AutoSize = true };
            TXTSum = new FormCustom.CurrencyTextBox.TextBoxFa { ReadOnly = true };
            LblTakhfif = new Label { Text = "تخفیف :", AutoSize = true };
            TXTDiscount = new FormCustom.CurrencyTextBox.TextBoxFa();
            LBLPersentage = new Label { Text = "%", AutoSize = true };
            TXTDiscountPercent = new TextBoxX { Width = 50 };
            labelX2 = new Label { Text = "هزینه :", AutoSize = true };
            TXTHazine = new FormCustom.CurrencyTextBox.TextBoxFa();
            labelX3 = new Label { Text = "%", AutoSize = true };
            TXTHazinePercent = new TextBoxX { Width = 50 };
            TXTKeraye = new FormCustom.CurrencyTextBox.TextBoxFa { Visible = false };
            LblPardakht = new Label { Text = "قابل پرداخت :", AutoSize = true };
            TXTTotalSum = new FormCustom.CurrencyTextBox.TextBoxFa { ReadOnly = true };
            labelX4 = new Label { Text = "دریافتی :", AutoSize = true };
            TXTReceptionSum = new FormCustom.CurrencyTextBox.TextBoxFa { ReadOnly = true };
            lblMande = new Label { Text = "مانده :", AutoSize = true };
            TXTMande = new FormCustom.CurrencyTextBox.TextBoxFa { ReadOnly = true };
            currencyTextBox1 = new FormCustom.CurrencyTextBox.TextBoxFa { Visible = false };
            label4 = new Label { Text = "مالیات :", AutoSize = true };
            lblTax = new Label { Text = "0", AutoSize = true };
            label5 = new Label { Text = "تعداد :", AutoSize = true };
            lblProductAmount = new Label { Text = "0", AutoSize = true };
            label3 = new Label { Text = "تعداد فاکتور :", AutoSize = true };
            LBLFactorCount = new Label { AutoSize = true };
            LBLUnitPrice_Discounted = new Label { AutoSize = true };
            LBLDiscountPrice = new Label { AutoSize = true };
            labelX1 = new Label { AutoSize = true };
            LBLTozih = new Label { Text = "توضیحات :", AutoSize = true };
            TXTDescription = new AccountingUi.Desc.DescriptionTextBox { Width = 300 };
            BTNSave = new ButtonX { Text = "ذخیره", Width = 80 };
            BTNNaghd = new ButtonX { Text = "نقدی", Width = 80 };
            BTNNew = new ButtonX { Text = "جدید", Width = 80 };
            btnPrint = new ButtonX { Text = "چاپ", Width = 80 };
            BTNFirst = new ButtonX { Text = "|<", Width = 30 };
            BTNPre = new ButtonX { Text = "<", Width = 30 };
            BTNNext = new ButtonX { Text = ">", Width = 30 };
            BTNLast = new ButtonX { Text = ">|", Width = 30 };

            var totalsFlow = new FlowLayoutPanel { Dock = DockStyle.Fill, RightToLeft = RightToLeft.Yes, WrapContents = true };
            totalsFlow.Controls.AddRange(new Control[]
            {
                LblSum1, TXTSum, LblTakhfif, TXTDiscount, LBLPersentage, TXTDiscountPercent, labelX2, TXTHazine, labelX3,
                TXTHazinePercent, TXTKeraye, LblPardakht, TXTTotalSum, labelX4, TXTReceptionSum, lblMande, TXTMande,
                currencyTextBox1, label4, lblTax, label5, lblProductAmount, label3, LBLFactorCount, LBLUnitPrice_Discounted,
                LBLDiscountPrice, labelX1, LBLTozih, TXTDescription, BTNSave, BTNNaghd, BTNNew, btnPrint, BTNFirst, BTNPre,
                BTNNext, BTNLast
            });
            groupPanel1.Controls.Add(totalsFlow);

            // Handlers held by the kept pieces.
            TxtCode.TextChanged += TxtCode_TextChanged;
            TxtCode.KeyDown += TxtCode_KeyDown;
            TxtCustomer.Enter += TxtCustomer_Enter;
            TxtCustomer.Leave += TxtCustomer_Leave;
            TxtCustomer.KeyDown += TxtCustomer_KeyDown;
            foreach (var box in new TextBox[] { TxtTel, TxtMob1, TxtAddress })
            {
                box.Enter += TxtCustomer_Enter_1;
                box.Leave += TxtCustomer_Leave_1;
            }
            TxtTel.KeyDown += TxtTel_KeyDown;
            TxtMob1.KeyDown += TxtMob1_KeyDown;
            TxtAddress.KeyDown += TxtAddress_KeyDown;
            ucCustomers1.SelectedGuidEvent += UcCustomers1_SelectedGuidEvent;
            ucCustomers1.Leave += ucCustomers1_Leave;
            ucCustomers1.VisibleChanged += ucCustomers1_VisibleChanged;
            BTNCustomer.Click += BTNCustomer_Click;
            picInsertCustomer.Click += picInsertCustomer_Click;
            RBtnPeyk.CheckedChanged += RBtnPeyk_CheckedChanged;
            RBtnSalon.CheckedChanged += RBtnSalon_CheckedChanged;
            RBtnOut.CheckedChanged += RBtnOut_CheckedChanged;
            lblDate.Click += lblDate_Click;
            lblId2.Click += lblId2_Click;
            lblSanadNo.Click += lblSanadNo_Click;
            chbBackSell.CheckedChanged += chbBackSell_CheckedChanged;
            TXTVisitor.Enter += TXTVisitor_Enter;
            TXTVisitor.TextChanged += TXTVisitor_TextChanged;
            DGrid.Enter += DGrid_Enter;
            chbSearchBasedOnPeopleCount.CheckedChanged += chbSearchBasedOnPeopleCount_CheckedChanged;
            TXTDiscount.TextChanged += TXTDiscount_TextChanged;
            TXTDiscountPercent.TextChanged += TxtTakhfif_TextChanged;
            TXTDiscountPercent.KeyDown += TXTDiscountPercent_KeyDown;
            TXTDiscountPercent.Enter += TXTDiscountPercent_Enter;
            TXTDiscountPercent.Leave += TXTDiscountPercent_Leave;
            TXTHazine.TextChanged += TXTHazine_TextChanged;
            TXTHazinePercent.TextChanged += TXTHazinePercent_TextChanged;
            TXTHazinePercent.KeyDown += TXTHazinePercent_KeyDown;
            TXTHazinePercent.Enter += TXTHazinePercent_Enter;
            TXTHazinePercent.Leave += TXTHazinePercent_Leave;
            TXTTotalSum.TextChanged += TXTTotalSum_TextChanged;
            TXTReceptionSum.TextChanged += TXTReceptionSum_TextChanged;
            BTNSave.Click += BTNSave_Click_1;
            BTNNaghd.Click += BTNNaghd_Click;
            BTNNew.Click += BTNNew_Click;
            btnPrint.Click += btnPrint_Click;
            BTNFirst.Click += BTNFirst_Click;
            BTNPre.Click += BTNPre_Click;
            BTNNext.Click += BTNNext_Click;
            BTNLast.Click += BTNLast_Click;

            SuspendLayout();
            RightToLeft = RightToLeft.Yes;
            Controls.Add(tabControl1);
            Controls.Add(groupPanel1);
            Controls.Add(GPCustomer);
            Size = new Size(900, 600);
            ResumeLayout(false);
        }
    }
}
