using FormCustom.CurrencyTextBox;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace AccountingUi.Report.UC
{
    [DesignerGenerated]
    public class UCPriceDebit : UserControl, PacketParser.Entities.Interfaces.IHasContext
    {
        public const decimal MinPrice = 0m;

        public const decimal MaxPrice = 9999999999999m;

        private ENNumberSelectionType _SearchType;

        private bool _Enable;

        private string _contextGuid;

        private Container components;

        internal UCPanel UcHesabSelect1;

        internal Label LBLTo;

        internal Label LBLFrom;

        internal TextBoxFa TXTPrice2;

        internal TextBoxFa TXTPrice1;

        internal ComboBox CMBPrice;

        internal Label Label3;

        internal Panel PNLPriceTo;

        internal Panel PanelPrice;

        public decimal Price1
        {
            get
            {
                if (Enable && Visible)
                {
                    switch (SearchType)
                    {
                        case ENNumberSelectionType.Between:
                            return PacketParser.Utilities.ParseToDecimal(TXTPrice1.Text, 0m, 0);

                        case ENNumberSelectionType.Equel:
                            return PacketParser.Utilities.ParseToDecimal(TXTPrice1.Text, 0m, 0);

                        case ENNumberSelectionType.LessThan:
                            break;

                        case ENNumberSelectionType.MoreThan:
                            return PacketParser.Utilities.ParseToDecimal(TXTPrice1.Text, 0m, 0);
                    }
                    return 0m;
                }
                return 0m;
            }
            set
            {
                TXTPrice1.Text = value.ToString();
            }
        }

        public decimal Price2
        {
            get
            {
                if (Visible && Enable)
                {
                    switch (SearchType)
                    {
                        case ENNumberSelectionType.Between:
                            return PacketParser.Utilities.ParseToDecimal(TXTPrice2.Text, 0m, 0);

                        case ENNumberSelectionType.Equel:
                            return PacketParser.Utilities.ParseToDecimal(TXTPrice1.Text, 0m, 0);

                        case ENNumberSelectionType.LessThan:
                            return PacketParser.Utilities.ParseToDecimal(TXTPrice1.Text, 0m, 0);

                        case ENNumberSelectionType.MoreThan:
                            return 9999999999999m;
                    }
                    return 0m;
                }
                return 9999999999999m;
            }
            set
            {
                TXTPrice2.Text = value.ToString();
            }
        }

        public bool Enable
        {
            get
            {
                return _Enable;
            }
            set
            {
                checked
                {
                    bool enable = UcHesabSelect1.Expand;
                    _Enable = enable;
                    if (_Enable)
                    {
                        switch (SearchType)
                        {
                            case ENNumberSelectionType.Between:
                                {
                                    UcHesabSelect1.HeaderText2 = "مبلغ مابین " + Price1.ToString() + " و " + Price2.ToString() + " باشد ";
                                    break;
                                }
                            case ENNumberSelectionType.Equel:
                                UcHesabSelect1.HeaderText2 = "مبلغ مساوی " + Price1.ToString() + " باشد";
                                break;

                            case ENNumberSelectionType.LessThan:
                                UcHesabSelect1.HeaderText2 = "مبلغ کمتر از " + Price2.ToString() + " باشد";
                                break;

                            case ENNumberSelectionType.MoreThan:
                                UcHesabSelect1.HeaderText2 = "مبلغ بیشتر از " + Price1.ToString() + " باشد ";
                                break;
                        }
                    }
                    else
                    {
                        UcHesabSelect1.HeaderText2 = "غیر فعال";
                    }
                }
            }
        }

        public ENNumberSelectionType SearchType
        {
            get
            {
                _SearchType = (ENNumberSelectionType)((short)CMBPrice.SelectedIndex);
                return _SearchType;
            }
            set
            {
                _SearchType = value;
                // The combo follows the assigned type, so the amounts read the same type as the labels.
                CMBPrice.SelectedIndex = (short)value;
                switch (_SearchType)
                {
                    case ENNumberSelectionType.Between:
                        {
                            LBLFrom.Text = "";
                            LBLTo.Text = "و";
                            PNLPriceTo.Visible = true;
                            break;
                        }
                    case ENNumberSelectionType.Equel:
                        {
                            LBLFrom.Text = "با";
                            PNLPriceTo.Visible = false;
                            break;
                        }
                    case ENNumberSelectionType.LessThan:
                        {
                            LBLFrom.Text = "از";
                            PNLPriceTo.Visible = false;
                            break;
                        }
                    case ENNumberSelectionType.MoreThan:
                        {
                            LBLFrom.Text = "از";
                            PNLPriceTo.Visible = false;
                            break;
                        }
                }
            }
        }

        public string HeaderText
        {
            get
            {
                return UcHesabSelect1.HeaderText;
            }
            set
            {
                UcHesabSelect1.HeaderText = value;
            }
        }

        public string ContextGuid
        {
            get
            {
                return _contextGuid;
            }
            set
            {
                _contextGuid = value;
                UcHesabSelect1.ContextGuid = ContextGuid;
            }
        }

        public UCPriceDebit()
        {
            InitializeComponent();
            CMBPrice.SelectedIndex = 1;
            UcHesabSelect1.MainPanel.Controls.Add(PanelPrice);
            PanelPrice.Top = 0;
        }

        [DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (!disposing)
                {
                    return;
                }
                Container container = components;
                if (container == null)
                {
                    return;
                }
                container.Dispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            LBLTo = new Label();
            LBLFrom = new Label();
            TXTPrice2 = new TextBoxFa();
            TXTPrice2.TextChanged += TXTPrice2_TextChanged;
            TXTPrice1 = new TextBoxFa();
            TXTPrice1.TextChanged += TXTPrice1_TextChanged;
            CMBPrice = new ComboBox();
            CMBPrice.SelectedIndexChanged += CMBPrice_SelectedIndexChanged;
            Label3 = new Label();
            PNLPriceTo = new Panel();
            PanelPrice = new Panel();
            UcHesabSelect1 = new UCPanel();
            UcHesabSelect1.Resize += UcHesabSelect1_Resize;
            UcHesabSelect1.OnCollapseEvent += UcHesabSelect1_OnCollapse;
            UcHesabSelect1.OnExpandEvent += UcHesabSelect1_OnCollapse;
            PNLPriceTo.SuspendLayout();
            PanelPrice.SuspendLayout();
            SuspendLayout();
            LBLTo.AutoSize = true;
            LBLTo.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold);
            LBLTo.Location = new Point(170, 9);
            LBLTo.Name = "LBLTo";
            LBLTo.Size = new Size(27, 16);
            LBLTo.TabIndex = 10;
            LBLTo.Text = "تا :";
            LBLFrom.AutoSize = true;
            LBLFrom.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold);
            LBLFrom.Location = new Point(320, 5);
            LBLFrom.Name = "LBLFrom";
            LBLFrom.Size = new Size(27, 16);
            LBLFrom.TabIndex = 8;
            LBLFrom.Text = "از :";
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
            TXTPrice2.ShowHorofi = TextBoxFa.ENShowHorofi.PanelNumberWordShow;
            TXTPrice2.ShowToolTipText = true;
            TXTPrice2.Size = new Size(100, 20);
            TXTPrice2.TabIndex = 9;
            TXTPrice2.TootTipDelay = 1000;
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
            TXTPrice1.ShowHorofi = TextBoxFa.ENShowHorofi.PanelNumberWordShow;
            TXTPrice1.ShowToolTipText = true;
            TXTPrice1.Size = new Size(95, 20);
            TXTPrice1.TabIndex = 7;
            TXTPrice1.TootTipDelay = 1000;
            CMBPrice.DropDownStyle = ComboBoxStyle.DropDownList;
            CMBPrice.FormattingEnabled = true;
            CMBPrice.Items.AddRange(new object[4]
            {
            "مساوی",
            "بزرگتر از",
            "کوچکتر از",
            "مابین"
            });
            CMBPrice.Location = new Point(353, 2);
            CMBPrice.Name = "CMBPrice";
            CMBPrice.Size = new Size(99, 21);
            CMBPrice.TabIndex = 5;
            Label3.AutoSize = true;
            Label3.Font = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Bold);
            Label3.Location = new Point(458, 4);
            Label3.Name = "Label3";
            Label3.Size = new Size(41, 16);
            Label3.TabIndex = 6;
            Label3.Text = "مبلغ :";
            PNLPriceTo.Controls.Add(LBLTo);
            PNLPriceTo.Controls.Add(TXTPrice2);
            PNLPriceTo.Location = new Point(15, -4);
            PNLPriceTo.Name = "PNLPriceTo";
            PNLPriceTo.Size = new Size(200, 28);
            PNLPriceTo.TabIndex = 11;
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
            UcHesabSelect1.Expand = true;
            UcHesabSelect1.HeaderText = "مبلغ بدهکار";
            UcHesabSelect1.HeaderText2 = null;
            UcHesabSelect1.Location = new Point(0, 0);
            UcHesabSelect1.Name = "UcHesabSelect1";
            UcHesabSelect1.RightToLeft = RightToLeft.Yes;
            UcHesabSelect1.Size = new Size(513, 61);
            UcHesabSelect1.TabIndex = 2;
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(PanelPrice);
            Controls.Add(UcHesabSelect1);
            Name = "UCPriceDebit";
            RightToLeft = RightToLeft.Yes;
            Size = new Size(513, 62);
            PNLPriceTo.ResumeLayout(false);
            PNLPriceTo.PerformLayout();
            PanelPrice.ResumeLayout(false);
            PanelPrice.PerformLayout();
            ResumeLayout(false);
        }

        public void UCPrice_Load(object sender, EventArgs e)
        {
            Size = UcHesabSelect1.Size;
        }

        public void UcHesabSelect1_OnCollapse()
        {
            Enable = Enable;
        }

        public void UcHesabSelect1_Resize(object sender, EventArgs e)
        {
            Size = UcHesabSelect1.Size;
        }

        public void CMBPrice_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (CMBPrice.SelectedIndex)
            {
                case 0:
                    SearchType = ENNumberSelectionType.Equel;
                    break;

                case 1:
                    SearchType = ENNumberSelectionType.MoreThan;
                    break;

                case 2:
                    SearchType = ENNumberSelectionType.LessThan;
                    break;

                case 3:
                    SearchType = ENNumberSelectionType.Between;
                    break;
            }
            Enable = Enable;
        }

        public void TXTPrice1_TextChanged(object sender, EventArgs e)
        {
            Enable = Enable;
        }

        public void TXTPrice2_TextChanged(object sender, EventArgs e)
        {
            Enable = Enable;
        }
    }
}
