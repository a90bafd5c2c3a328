/*
 * Provides a collapsible amount filter for reports: the user picks a comparison from a combo box
 * and types one or two amounts, and the control turns them into a lower bound Price1 and an upper
 * bound Price2. At construction the amount row is moved into the host panel's main area, and the
 * panel's Expand state decides whether the filter is active. Each combo change, text edit, expand
 * and collapse runs the Enable = Enable refresh. That refresh recomputes the active flag and
 * rewrites the panel's second header line to summarise the current range. SearchType is read back
 * from the combo index, so the combo holds the state the other members use.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace AccountingUi.Report.UC
{
    using AccountingUi;
    using PacketParser.Entities;
    using PacketParser.Entities.Interfaces;
    using PacketParser;

    using System;

    [DesignerGenerated()]
    public class UCPriceCredit : System.Windows.Forms.UserControl, IHasContext
    {
        /// <summary>
        /// Written by the SearchType setter, but the getter overwrites it from the combo index
        /// before returning.
        /// </summary>
        private ENNumberSelectionType _searchType;
        private const decimal MinPrice = 0M;

        private const decimal MaxPrice = 9999999999999M;
        /// <summary>
        /// Only the Enable setter writes this, and it copies the host panel's Expand state.
        /// </summary>
        private bool _enable;

        private System.ComponentModel.Container components;
        internal UCPanel UcHesabSelect1;
        internal System.Windows.Forms.Label LBLTo;
        internal System.Windows.Forms.Label LBLFrom;
        internal FormCustom.CurrencyTextBox.TextBoxFa TXTPrice2;
        internal FormCustom.CurrencyTextBox.TextBoxFa TXTPrice1;
        internal System.Windows.Forms.ComboBox CMBPrice;
        internal System.Windows.Forms.Label Label3;
        internal System.Windows.Forms.Panel PNLPriceTo;
        internal System.Windows.Forms.Panel PanelPrice;

        public UCPriceCredit()
        {
            try
            {
                this.InitializeComponent();
                // Selecting index 1 raises SelectedIndexChanged, which sets SearchType to MoreThan
                // and runs the first header refresh.
                this.CMBPrice.SelectedIndex = 1;
                // Reparents the amount row into the panel's content area; Top = 0 replaces the
                // designer offset of 33.
                UcHesabSelect1.MainPanel.Controls.Add(this.PanelPrice);
                this.PanelPrice.Top = 0;
            }
            catch (Exception ex)
            {
                // A construction failure is logged and swallowed, so the control can be left
                // partly set up.
                Serilog.Log.Error(ex, "");
            }

        }
        public void UCPrice_Load(System.Object sender, System.EventArgs e)
        {
            // Matches this control's size to the host panel.
            this.Size = this.UcHesabSelect1.Size;
        }

        /// <summary>
        /// Lower bound of the range. A hidden or inactive control gives 0, and so does LessThan,
        /// because there only the upper bound limits. Equel, MoreThan and Between read the first
        /// box. Example: MoreThan with 500 typed gives Price1 = 500 and Price2 = 9999999999999.
        /// </summary>
        public decimal Price1
        {
            get
            {
                if (Enable && this.Visible)
                {
                    switch (SearchType)
                    {
                        case var @case when @case == ENNumberSelectionType.Between:
                            return (decimal)Utilities.ParseToDecimal(TXTPrice1.Text, 0m, safeMode: false);

                        case var case1 when case1 == ENNumberSelectionType.Equel:
                            return (decimal)Utilities.ParseToDecimal(TXTPrice1.Text, 0m, safeMode: false);

                        case var case2 when case2 == ENNumberSelectionType.LessThan:
                            return 0;

                        case var case3 when case3 == ENNumberSelectionType.MoreThan:
                            return (decimal)Utilities.ParseToDecimal(TXTPrice1.Text, 0m, safeMode: false);

                        default:
                            return 0;
                    }
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                // Only writes the box text; the getter still filters by SearchType, so setting 700
                // under LessThan reads back as 0.
                TXTPrice1.Text = value.ToString();
            }
        }

        /// <summary>
        /// Upper bound of the range. Between reads the second box, while Equel and LessThan reuse
        /// the first box, and MoreThan is open-ended. Example: Equel with 250 gives 250..250, and
        /// LessThan with 250 gives 0..250.
        /// </summary>
        public decimal Price2
        {
            get
            {
                if (this.Visible && Enable == true)
                {
                    switch (SearchType)
                    {
                        case var case1 when case1 == ENNumberSelectionType.Between:
                            return (decimal)Utilities.ParseToDecimal(TXTPrice2.Text, 0m, safeMode: false);

                        case var case2 when case2 == ENNumberSelectionType.Equel:
                            return (decimal)Utilities.ParseToDecimal(TXTPrice1.Text, 0m, safeMode: false);

                        case var case3 when case3 == ENNumberSelectionType.LessThan:
                            return (decimal)Utilities.ParseToDecimal(TXTPrice1.Text, 0m, safeMode: false);

                        case var case4 when case4 == ENNumberSelectionType.MoreThan:
                            return 9999999999999m;

                        default:
                            return 0;
                    }
                }
                else
                {
                    // Together with Price1 returning 0 in the same state, a hidden or inactive
                    // filter spans 0 to 9999999999999.
                    return 9999999999999m;
                }
            }
            set
            {
                TXTPrice2.Text = value.ToString();
            }
        }

        /// <summary>
        /// The setter ignores the assigned value and copies UcHesabSelect1.Expand, so Enable =
        /// Enable acts as a refresh of the flag and of the summary text.
        /// </summary>
        public bool Enable
        {
            get
            {
                return _enable;
            }
            set
            {
                // Must come before the switch, because Price1 and Price2 read Enable and would
                // otherwise return bounds for the old state.
                _enable = this.UcHesabSelect1.Expand;
                if (_enable == true)
                {
                    switch (SearchType)
                    {
                        case var @case when @case == ENNumberSelectionType.Between:
                            // Example: Between with 100 and 200 typed builds the translated
                            // between phrase around 100 and 200.
                            this.UcHesabSelect1.HeaderText2 = Utilities.GetTranslate("مبلغ مابین ") + Price1.ToString() + Utilities.GetTranslate(" و ") + Price2.ToString() + Utilities.GetTranslate(" باشد ");
                            break;
                        case var case1 when case1 == ENNumberSelectionType.Equel:
                            this.UcHesabSelect1.HeaderText2 = Utilities.GetTranslate("مبلغ مساوی ") + Price1.ToString() + Utilities.GetTranslate(" باشد");
                            break;
                        case var case2 when case2 == ENNumberSelectionType.LessThan:
                            // LessThan shows Price2, because in that case Price2 returns the typed
                            // amount while Price1 is 0.
                            this.UcHesabSelect1.HeaderText2 = Utilities.GetTranslate("مبلغ کمتر از ") + Price2.ToString() + Utilities.GetTranslate(" باشد");
                            break;
                        case var case3 when case3 == ENNumberSelectionType.MoreThan:
                            this.UcHesabSelect1.HeaderText2 = Utilities.GetTranslate("مبلغ بیشتر از ") + Price1.ToString() + Utilities.GetTranslate(" باشد ");
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // When collapsed, the header says the filter is off, and the bounds fall back
                    // to 0 and 9999999999999.
                    this.UcHesabSelect1.HeaderText2 = Utilities.GetTranslate("غیر فعال");
                }
            }
        }
        private void UcHesabSelect1_OnCollapse()
        {
            // Bound to both the expand and collapse events, so each toggle resyncs Enable with
            // Expand and refreshes the header.
            Enable = Enable;
        }
        private void UcHesabSelect1_Resize(System.Object sender, System.EventArgs e)
        {
            // Keeps this control the same size as the panel each time the panel resizes.
            this.Size = this.UcHesabSelect1.Size;
        }

        public ENNumberSelectionType SearchType
        {
            get
            {
                // Always recomputed by casting CMBPrice.SelectedIndex straight to the enum.
                _searchType = (ENNumberSelectionType)CMBPrice.SelectedIndex;
                return _searchType;
            }
            set
            {
                _searchType = value;
                // Switches on the getter rather than on value, so the labels follow the combo's
                // current index. Between shows the second amount box, and the other types hide it
                // because they use one amount.
                switch (SearchType)
                {
                    case var @case when @case == ENNumberSelectionType.Between:
                        LBLFrom.Text = "";
                        LBLTo.Text = Utilities.GetTranslate("و");
                        PNLPriceTo.Visible = true;
                        break;
                    case var case1 when case1 == ENNumberSelectionType.Equel:
                        LBLFrom.Text = Utilities.GetTranslate("با");
                        PNLPriceTo.Visible = false;
                        break;
                    case var case2 when case2 == ENNumberSelectionType.LessThan:
                        LBLFrom.Text = Utilities.GetTranslate("از");
                        PNLPriceTo.Visible = false;
                        break;
                    case var case3 when case3 == ENNumberSelectionType.MoreThan:
                        LBLFrom.Text = Utilities.GetTranslate("از");
                        PNLPriceTo.Visible = false;
                        break;
                    default:
                        break;
                }
            }
        }

        private void CMBPrice_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Maps the combo items in order: 0 is Equel, 1 is MoreThan, 2 is LessThan and 3 is
                // Between. An index of -1 leaves the type unchanged.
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
                    default:
                        break;
                }
                // Refreshes after the type change so the header shows the new comparison.
                Enable = Enable;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        public void TXTPrice1_TextChanged(System.Object sender, System.EventArgs e)
        {
            // Each edit rebuilds the header summary with the new amount.
            Enable = Enable;
        }

        public void TXTPrice2_TextChanged(System.Object sender, System.EventArgs e)
        {
            Enable = Enable;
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
        string _contextGuid;
        public string ContextGuid
        {
            get => _contextGuid;
            set
            {
                _contextGuid = value;
                // Forwards the id so the panel shares this control's context.
                UcHesabSelect1.ContextGuid = ContextGuid;
            }
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            finally
            {
                // Sits in finally so the base control is still disposed if disposing components
                // throws.
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Designer layout: PanelPrice holds the title label, the comparison combo, the first
        /// amount box and PNLPriceTo, which holds the second box and its label. The panel starts
        /// expanded, so the filter starts active, and its expand and collapse events both go to the
        /// same refresh handler.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.LBLTo = new System.Windows.Forms.Label();
            this.LBLFrom = new System.Windows.Forms.Label();
            this.TXTPrice2 = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.TXTPrice1 = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.CMBPrice = new System.Windows.Forms.ComboBox();
            this.Label3 = new System.Windows.Forms.Label();
            this.PNLPriceTo = new System.Windows.Forms.Panel();
            this.PanelPrice = new System.Windows.Forms.Panel();
            this.UcHesabSelect1 = new UCPanel();
            this.PNLPriceTo.SuspendLayout();
            this.PanelPrice.SuspendLayout();
            this.SuspendLayout();
            // 
            // LBLTo
            // 
            this.LBLTo.AutoSize = true;
            this.LBLTo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.LBLTo.Location = new System.Drawing.Point(170, 9);
            this.LBLTo.Name = "LBLTo";
            this.LBLTo.Size = new System.Drawing.Size(36, 16);
            this.LBLTo.TabIndex = 10;
            this.LBLTo.Text = "[تا :]";
            // 
            // LBLFrom
            // 
            this.LBLFrom.AutoSize = true;
            this.LBLFrom.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.LBLFrom.Location = new System.Drawing.Point(320, 5);
            this.LBLFrom.Name = "LBLFrom";
            this.LBLFrom.Size = new System.Drawing.Size(36, 16);
            this.LBLFrom.TabIndex = 8;
            this.LBLFrom.Text = "[از :]";
            // 
            // TXTPrice2
            // 
            this.TXTPrice2.AllowEmpty = true;
            this.TXTPrice2.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TXTPrice2.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TXTPrice2.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTPrice2.CurrencyFormat = "";
            this.TXTPrice2.ForeColorTooltip = System.Drawing.Color.Black;
            this.TXTPrice2.GetColoresFromSettingDLL = true;
            this.TXTPrice2.HandleKeydown = false;
            this.TXTPrice2.Location = new System.Drawing.Point(64, 7);
            this.TXTPrice2.MaxLength = 19;
            this.TXTPrice2.Name = "TXTPrice2";
            this.TXTPrice2.SendShiftTabAfterDown = false;
            this.TXTPrice2.SendShiftTabAfterEnter = false;
            this.TXTPrice2.SendTabAfterEnter = false;
            this.TXTPrice2.SendTabAfterUP = false;
            this.TXTPrice2.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.Both;
            this.TXTPrice2.ShowToolTipText = true;
            this.TXTPrice2.Size = new System.Drawing.Size(100, 20);
            this.TXTPrice2.TabIndex = 9;
            this.TXTPrice2.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTPrice2.ToolTipPostFix = "";
            this.TXTPrice2.TootTipDelay = 1000;
            this.TXTPrice2.Value = new decimal(new int[] { 0, 0, 0, 0 });
            this.TXTPrice2.TextChanged += new System.EventHandler(this.TXTPrice2_TextChanged);
            // 
            // TXTPrice1
            // 
            this.TXTPrice1.AllowEmpty = true;
            this.TXTPrice1.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TXTPrice1.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TXTPrice1.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTPrice1.CurrencyFormat = "";
            this.TXTPrice1.ForeColorTooltip = System.Drawing.Color.Black;
            this.TXTPrice1.GetColoresFromSettingDLL = true;
            this.TXTPrice1.HandleKeydown = false;
            this.TXTPrice1.Location = new System.Drawing.Point(219, 3);
            this.TXTPrice1.MaxLength = 19;
            this.TXTPrice1.Name = "TXTPrice1";
            this.TXTPrice1.SendShiftTabAfterDown = false;
            this.TXTPrice1.SendShiftTabAfterEnter = false;
            this.TXTPrice1.SendTabAfterEnter = false;
            this.TXTPrice1.SendTabAfterUP = false;
            this.TXTPrice1.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.Both;
            this.TXTPrice1.ShowToolTipText = true;
            this.TXTPrice1.Size = new System.Drawing.Size(95, 20);
            this.TXTPrice1.TabIndex = 7;
            this.TXTPrice1.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTPrice1.ToolTipPostFix = "";
            this.TXTPrice1.TootTipDelay = 1000;
            this.TXTPrice1.Value = new decimal(new int[] { 0, 0, 0, 0 });
            this.TXTPrice1.TextChanged += new System.EventHandler(this.TXTPrice1_TextChanged);
            // 
            // CMBPrice
            // 
            this.CMBPrice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CMBPrice.FormattingEnabled = true;
            this.CMBPrice.Items.AddRange(new object[] { "مساوی", "بزرگتر از", "کوچکتر از", "مابین" });
            this.CMBPrice.Location = new System.Drawing.Point(353, 2);
            this.CMBPrice.Name = "CMBPrice";
            this.CMBPrice.Size = new System.Drawing.Size(99, 21);
            this.CMBPrice.TabIndex = 5;
            this.CMBPrice.SelectedIndexChanged += new System.EventHandler(this.CMBPrice_SelectedIndexChanged);
            // 
            // Label3
            // 
            this.Label3.AutoSize = true;
            this.Label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.Label3.Location = new System.Drawing.Point(458, 4);
            this.Label3.Name = "Label3";
            this.Label3.Size = new System.Drawing.Size(50, 16);
            this.Label3.TabIndex = 6;
            this.Label3.Text = "[مبلغ :]";
            // 
            // PNLPriceTo
            // 
            this.PNLPriceTo.Controls.Add(this.LBLTo);
            this.PNLPriceTo.Controls.Add(this.TXTPrice2);
            this.PNLPriceTo.Location = new System.Drawing.Point(15, -4);
            this.PNLPriceTo.Name = "PNLPriceTo";
            this.PNLPriceTo.Size = new System.Drawing.Size(200, 28);
            this.PNLPriceTo.TabIndex = 11;
            // 
            // PanelPrice
            // 
            this.PanelPrice.BackColor = System.Drawing.Color.Transparent;
            this.PanelPrice.Controls.Add(this.LBLFrom);
            this.PanelPrice.Controls.Add(this.PNLPriceTo);
            this.PanelPrice.Controls.Add(this.TXTPrice1);
            this.PanelPrice.Controls.Add(this.Label3);
            this.PanelPrice.Controls.Add(this.CMBPrice);
            this.PanelPrice.Location = new System.Drawing.Point(4, 33);
            this.PanelPrice.Name = "PanelPrice";
            this.PanelPrice.Size = new System.Drawing.Size(506, 28);
            this.PanelPrice.TabIndex = 12;
            // 
            // UcHesabSelect1
            // 
            this.UcHesabSelect1.ContextGuid = null;
            this.UcHesabSelect1.Expand = true;
            this.UcHesabSelect1.HeaderText = "[مبلغ بستانکار]";
            this.UcHesabSelect1.HeaderText2 = null;
            this.UcHesabSelect1.IsShowPic = true;
            this.UcHesabSelect1.Location = new System.Drawing.Point(0, 0);
            this.UcHesabSelect1.Name = "UcHesabSelect1";
            this.UcHesabSelect1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcHesabSelect1.Size = new System.Drawing.Size(513, 61);
            this.UcHesabSelect1.TabIndex = 2;
            this.UcHesabSelect1.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.UcHesabSelect1.Resize += new System.EventHandler(this.UcHesabSelect1_Resize);
            this.UcHesabSelect1.OnExpandEvent += this.UcHesabSelect1_OnCollapse;
            this.UcHesabSelect1.OnCollapseEvent += this.UcHesabSelect1_OnCollapse;
            // 
            // UCPriceCredit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.PanelPrice);
            this.Controls.Add(this.UcHesabSelect1);
            this.Name = "UCPriceCredit";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(513, 62);
            this.PNLPriceTo.ResumeLayout(false);
            this.PNLPriceTo.PerformLayout();
            this.PanelPrice.ResumeLayout(false);
            this.PanelPrice.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
