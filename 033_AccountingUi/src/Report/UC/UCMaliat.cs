/*
 * Builds a collapsible filter for a tax amount. A combo picks the comparison, one or two currency
 * boxes hold the bounds, and the whole row is moved into the MainPanel of a UCPanel header. Price1
 * and Price2 turn the current comparison and text into a lower and upper bound, and fall back to 0
 * and MaxPrice when the filter is collapsed or hidden. Enable does not store its argument: its
 * setter re-reads the panel's Expand state and rebuilds the header summary. Combo, text and
 * expand/collapse events all trigger that refresh by writing "Enable = Enable".
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace AccountingUi.Report.UC
{
    [DesignerGenerated]
    public class UCMaliat : UserControl, IHasContext
    {
        /// <summary>
        /// Written by the SearchType setter, but the getter overwrites it from the combo on every
        /// read, so the combo index is what actually decides the comparison.
        /// </summary>
        private ENNumberSelectionType _searchType;
        public const decimal MinPrice = 0m;
        /// <summary>
        /// Upper bound that Price2 returns when no upper limit applies; Price2 repeats this number
        /// as a literal, so both must change together.
        /// </summary>
        public const decimal MaxPrice = 9999999999999m;

        /// <summary>
        /// Holds the panel's Expand state as of the last refresh; only the Enable setter assigns
        /// it.
        /// </summary>
        private bool _Enable;

        private string _contextGuid;

        /// <summary>
        /// Setting the combo index to 1 after InitializeComponent raises SelectedIndexChanged,
        /// which selects MoreThan and runs the first header refresh.
        /// </summary>
        public UCMaliat()
        {
            // This call is required by the designer.
            InitializeComponent();
            // Add any initialization after the InitializeComponent() call.
            CMBPrice.SelectedIndex = 1;
            // Moves the price row into the collapsible panel's body so it hides with the panel;
            // Top = 0 then places it at the top of that body instead of at its designer offset of
            // 32.
            UcMaliat1.MainPanel.Controls.Add(PanelPrice);
            PanelPrice.Top = 0;
        }

        // UserControl overrides dispose to clean up the component list.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            // The finally block makes sure base disposal runs even if disposing the component
            // container throws.
            try
            {
                if (disposing && components != null)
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
            LBLTo = new Label();
            LBLFrom = new Label();
            TXTPrice2 = new FormCustom.CurrencyTextBox.TextBoxFa();
            TXTPrice1 = new FormCustom.CurrencyTextBox.TextBoxFa();
            CMBPrice = new ComboBox();
            Label3 = new Label();
            PNLPriceTo = new Panel();
            PanelPrice = new Panel();
            UcMaliat1 = new UCPanel();
            PNLPriceTo.SuspendLayout();
            PanelPrice.SuspendLayout();
            SuspendLayout();
            // 
            // LBLTo
            // 
            LBLTo.AutoSize = true;
            LBLTo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold);
            LBLTo.Location = new System.Drawing.Point(204, 18);
            LBLTo.Name = "LBLTo";
            LBLTo.Size = new System.Drawing.Size(36, 16);
            LBLTo.TabIndex = 10;
            LBLTo.Text = "[تا :]";
            // 
            // LBLFrom
            // 
            LBLFrom.AutoSize = true;
            LBLFrom.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold);
            LBLFrom.Location = new System.Drawing.Point(310, 5);
            LBLFrom.Name = "LBLFrom";
            LBLFrom.Size = new System.Drawing.Size(36, 16);
            LBLFrom.TabIndex = 8;
            LBLFrom.Text = "[از :]";
            // 
            // TXTPrice2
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
            TXTPrice2.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.Horof;
            TXTPrice2.ShowToolTipText = true;
            TXTPrice2.Size = new System.Drawing.Size(100, 20);
            TXTPrice2.TabIndex = 9;
            TXTPrice2.ToolTipFont = new System.Drawing.Font("B Traffic", 15f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
            TXTPrice2.ToolTipPostFix = "";
            TXTPrice2.TootTipDelay = 1000;
            TXTPrice2.Value = new decimal(new int[] { 0, 0, 0, 0 });
            TXTPrice2.TextChanged += TXTPrice2_TextChanged;
            // 
            // TXTPrice1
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
            TXTPrice1.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.Horof;
            TXTPrice1.ShowToolTipText = true;
            TXTPrice1.Size = new System.Drawing.Size(95, 20);
            TXTPrice1.TabIndex = 7;
            TXTPrice1.ToolTipFont = new System.Drawing.Font("B Traffic", 15f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
            TXTPrice1.ToolTipPostFix = "";
            TXTPrice1.TootTipDelay = 1000;
            TXTPrice1.Value = new decimal(new int[] { 0, 0, 0, 0 });
            TXTPrice1.TextChanged += TXTPrice1_TextChanged;
            // 
            // CMBPrice
            // 
            CMBPrice.DropDownStyle = ComboBoxStyle.DropDownList;
            CMBPrice.FormattingEnabled = true;
            CMBPrice.Items.AddRange(new object[] { "مساوی", "بزرگتر از", "کوچکتر از", "مابین" });
            CMBPrice.Location = new System.Drawing.Point(343, 2);
            CMBPrice.Name = "CMBPrice";
            CMBPrice.Size = new System.Drawing.Size(99, 21);
            CMBPrice.TabIndex = 5;
            CMBPrice.SelectedIndexChanged += CMBPrice_SelectedIndexChanged;
            // 
            // Label3
            // 
            Label3.AutoSize = true;
            Label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold);
            Label3.Location = new System.Drawing.Point(445, 4);
            Label3.Name = "Label3";
            Label3.Size = new System.Drawing.Size(63, 16);
            Label3.TabIndex = 6;
            Label3.Text = "[مالیات :]";
            // 
            // PNLPriceTo
            // 
            PNLPriceTo.Controls.Add(LBLTo);
            PNLPriceTo.Controls.Add(TXTPrice2);
            PNLPriceTo.Location = new System.Drawing.Point(5, -4);
            PNLPriceTo.Name = "PNLPriceTo";
            PNLPriceTo.Size = new System.Drawing.Size(200, 28);
            PNLPriceTo.TabIndex = 11;
            // 
            // PanelPrice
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
            // UcMaliat1
            // 
            UcMaliat1.ContextGuid = null;
            UcMaliat1.Expand = true;
            UcMaliat1.HeaderText = "[مالیات]";
            UcMaliat1.HeaderText2 = null;
            UcMaliat1.IsShowPic = true;
            UcMaliat1.Location = new System.Drawing.Point(0, 0);
            UcMaliat1.Name = "UcMaliat1";
            UcMaliat1.RightToLeft = RightToLeft.Yes;
            UcMaliat1.Size = new System.Drawing.Size(513, 60);
            UcMaliat1.TabIndex = 2;
            UcMaliat1.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
            UcMaliat1.Resize += UcHesabSelect1_Resize;
            UcMaliat1.OnExpandEvent += UcHesabSelect1_OnCollapse;
            UcMaliat1.OnCollapseEvent += UcHesabSelect1_OnCollapse;
            // 
            // UCMaliat
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(PanelPrice);
            Controls.Add(UcMaliat1);
            Name = "UCMaliat";
            RightToLeft = RightToLeft.Yes;
            Size = new System.Drawing.Size(513, 62);
            Load += UCPrice_Load;
            PNLPriceTo.ResumeLayout(false);
            PNLPriceTo.PerformLayout();
            PanelPrice.ResumeLayout(false);
            PanelPrice.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// Collapsible header panel hosting the price row; its Expand state is what Enable reports.
        /// </summary>
        internal UCPanel UcMaliat1;

        internal Label LBLTo;
        internal Label LBLFrom;
        internal FormCustom.CurrencyTextBox.TextBoxFa TXTPrice2;
        internal FormCustom.CurrencyTextBox.TextBoxFa TXTPrice1;
        internal ComboBox CMBPrice;
        internal Label Label3;
        internal Panel PNLPriceTo;
        internal Panel PanelPrice;

        /// <summary>
        /// Keeps this control exactly as large as the collapsible panel, so collapsing it also
        /// shrinks the space the host reserves.
        /// </summary>
        public void UcHesabSelect1_Resize(object sender, EventArgs e)
        {
            this.Size = UcMaliat1.Size;
        }

        /// <summary>
        /// Same size sync on first load, since the designer size of this control (62 high) differs
        /// from the panel's (60).
        /// </summary>
        public void UCPrice_Load(object sender, EventArgs e)
        {
            this.Size = UcMaliat1.Size;
        }

        /// <summary>
        /// Lower bound for the query. With TXTPrice1 holding 500: MoreThan, Equel and Between give
        /// 500, and LessThan gives 0 whatever is typed. Disabled or hidden yields 0, and an enum
        /// value outside the four cases falls through to 0.
        /// </summary>
        public decimal Price1
        {
            get
            {
                if (Enable & Visible == true)
                {
                    switch (SearchType)
                    {
                        case ENNumberSelectionType.Between:
                            {
                                return PacketParser.Utilities.ParseToDecimal(TXTPrice1.Text);
                            }
                        case ENNumberSelectionType.Equel:
                            {
                                return PacketParser.Utilities.ParseToDecimal(TXTPrice1.Text);
                            }
                        case ENNumberSelectionType.LessThan:
                            {
                                return 0m;
                            }
                        case ENNumberSelectionType.MoreThan:
                            {
                                return PacketParser.Utilities.ParseToDecimal(TXTPrice1.Text);
                            }
                    }
                }
                else
                {
                    return 0m;
                }
                return 0m;
            }
            set
            {
                // Assigning Text raises TextChanged, so setting a price also refreshes the header
                // summary.
                TXTPrice1.Text = value.ToString();
            }
        }

        /// <summary>
        /// Upper bound. With TXTPrice1 holding 500: Equel gives 500 (range 500..500), LessThan
        /// gives 500, and MoreThan gives 9999999999999. Only Between reads TXTPrice2. Disabled or
        /// hidden yields the maximum, so Price1 and Price2 together then span everything; an
        /// unmatched enum value returns 0.
        /// </summary>
        public decimal Price2
        {
            get
            {
                if (Visible == true && Enable)
                {
                    switch (SearchType)
                    {
                        case ENNumberSelectionType.Between:
                            {
                                return PacketParser.Utilities.ParseToDecimal(TXTPrice2.Text);
                            }
                        case ENNumberSelectionType.Equel:
                            {
                                return PacketParser.Utilities.ParseToDecimal(TXTPrice1.Text);
                            }
                        case ENNumberSelectionType.LessThan:
                            {
                                return PacketParser.Utilities.ParseToDecimal(TXTPrice1.Text);
                            }
                        case ENNumberSelectionType.MoreThan:
                            {
                                return 9999999999999m;
                            }
                    }
                }
                else
                {
                    return 9999999999999m;
                }
                return 0m;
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
                // The assigned value is ignored; the enabled state always comes from whether the
                // panel is expanded, which is why callers assign Enable to itself just to refresh.
                _Enable = UcMaliat1.Expand;
                if (_Enable)
                {
                    // The summary reads Price1 and Price2, which check Enable and Visible
                    // themselves; while the control is not yet visible they return 0 and the
                    // maximum, so the header shows those values until a later refresh.
                    switch (SearchType)
                    {
                        case ENNumberSelectionType.Between:
                            {
                                UcMaliat1.HeaderText2 = PacketParser.Utilities.GetTranslate("مبلغ مابین ") + Price1.ToString() + PacketParser.Utilities.GetTranslate(" و ") + Price2.ToString() + PacketParser.Utilities.GetTranslate(" باشد ");
                                break;
                            }
                        case ENNumberSelectionType.Equel:
                            {
                                UcMaliat1.HeaderText2 = PacketParser.Utilities.GetTranslate("مبلغ مساوی ") + Price1.ToString() + PacketParser.Utilities.GetTranslate(" باشد");
                                break;
                            }
                        case ENNumberSelectionType.LessThan:
                            {
                                UcMaliat1.HeaderText2 = PacketParser.Utilities.GetTranslate("مبلغ کمتر از ") + Price2.ToString() + PacketParser.Utilities.GetTranslate(" باشد");
                                break;
                            }
                        case ENNumberSelectionType.MoreThan:
                            {
                                UcMaliat1.HeaderText2 = PacketParser.Utilities.GetTranslate("مبلغ بیشتر از ") + Price1.ToString() + PacketParser.Utilities.GetTranslate(" باشد ");
                                break;
                            }
                    }
                }
                else
                {
                    // A collapsed panel shows the translated disabled text in place of a range.
                    UcMaliat1.HeaderText2 = PacketParser.Utilities.GetTranslate("غیر فعال");
                }
            }
        }

        /// <summary>
        /// Wired to both expand and collapse events; re-evaluates Enable against the new Expand
        /// state and redraws the header.
        /// </summary>
        public void UcHesabSelect1_OnCollapse()
        {
            Enable = Enable;
        }



        public ENNumberSelectionType SearchType
        {
            get
            {
                // The result is the combo's selected index cast to the enum, not the value last
                // stored by the setter.
                _searchType = (ENNumberSelectionType)CMBPrice.SelectedIndex;
                return _searchType;
            }

            set
            {
                _searchType = value;
                // This switch reads the getter, so the labels follow the combo's current selection
                // rather than the value just assigned; only Between shows the second box.
                switch (SearchType)
                {
                    case ENNumberSelectionType.Between:
                        {
                            LBLFrom.Text = "";
                            LBLTo.Text = PacketParser.Utilities.GetTranslate("و");
                            PNLPriceTo.Visible = true;
                            break;
                        }
                    case ENNumberSelectionType.Equel:
                        {
                            LBLFrom.Text = PacketParser.Utilities.GetTranslate("با");
                            PNLPriceTo.Visible = false;
                            break;
                        }
                    case ENNumberSelectionType.LessThan:
                        {
                            LBLFrom.Text = PacketParser.Utilities.GetTranslate("از");
                            PNLPriceTo.Visible = false;
                            break;
                        }
                    case ENNumberSelectionType.MoreThan:
                        {
                            LBLFrom.Text = PacketParser.Utilities.GetTranslate("از");
                            PNLPriceTo.Visible = false;
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Maps combo positions to modes explicitly (0 Equel, 1 MoreThan, 2 LessThan, 3 Between),
        /// updates the labels through SearchType, then refreshes the header.
        /// </summary>
        public void CMBPrice_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (CMBPrice.SelectedIndex)
            {
                case 0:
                    {
                        SearchType = ENNumberSelectionType.Equel;
                        break;
                    }
                case 1:
                    {
                        SearchType = ENNumberSelectionType.MoreThan;
                        break;
                    }
                case 2:
                    {
                        SearchType = ENNumberSelectionType.LessThan;
                        break;
                    }
                case 3:
                    {
                        SearchType = ENNumberSelectionType.Between;
                        break;
                    }
            }
            Enable = Enable;
        }

        /// <summary>
        /// An edit to the lower bound rebuilds the summary text immediately.
        /// </summary>
        public void TXTPrice1_TextChanged(object sender, EventArgs e)
        {
            Enable = Enable;
        }

        /// <summary>
        /// An edit to the upper bound rebuilds the summary text immediately.
        /// </summary>
        public void TXTPrice2_TextChanged(object sender, EventArgs e)
        {
            Enable = Enable;
        }

        /// <summary>
        /// Passes straight through to the header panel's title.
        /// </summary>
        public string HeaderText
        {
            get
            {
                return UcMaliat1.HeaderText;
            }

            set
            {
                UcMaliat1.HeaderText = value;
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
                // Hands the same context on to the header panel.
                UcMaliat1.ContextGuid = ContextGuid;
            }
        }
    }
}
