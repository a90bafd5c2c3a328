/*
 * Offers a collapsible filter for credit amounts and turns it into a decimal range. It works like
 * UCPrice, but its open ends are 0 and 9999999999999. A combo picks the comparison and decides
 * whether the second box is shown, and Price1 and Price2 map the boxes to bounds. Each combo, text
 * or panel change assigns Enable to itself, which rereads the panel's Expand flag and rewrites the
 * summary header. Setting SearchType stores the value without moving the combo, so the combo index
 * still decides the type.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using AccountingUi.Report.UC;
using Serilog;
using FormCustom.CurrencyTextBox;
using PacketParser.Entities.Interfaces;
using PacketParser;

namespace AccountingUi.Report.UC
{
    public partial class UCPriceCredit : UserControl, IHasContext
    {
        /// <summary>
        /// Lower bound for an open lower end or a switched-off filter; at 0, negative amounts fall
        /// outside the default range.
        /// </summary>
        private static readonly decimal MinPrice = 0m;
        /// <summary>
        /// Thirteen nines, one digit shorter than UCPrice.MaxPrice; used for an open upper end and
        /// when the filter is off.
        /// </summary>
        private static readonly decimal MaxPrice = 9999999999999m;
        /// <summary>
        /// Builds the designer controls and selects the second combo entry, whose change handler
        /// maps it to MoreThan and fills the header.
        /// </summary>
        public UCPriceCredit()
        {
            // Exceptions are logged with Serilog and not rethrown, so construction still returns a
            // control.
            try
            {
                // This call is required by the Windows Form Designer.
                InitializeComponent();

                // Add any initialization after the InitializeComponent() call
                CMBPrice.SelectedIndex = 1;
                // Reparents PanelPrice into the panel's MainPanel so it hides on collapse; Top is
                // zeroed because its designer position was relative to the user control.
                UcHesabSelect1.MainPanel.Controls.Add(PanelPrice);
                PanelPrice.Top = 0;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Sizes this control to the collapsible panel, as the Resize handler also does.
        /// </summary>
        public void UCPrice_Load(object sender, EventArgs e)
        {
            Size = UcHesabSelect1.Size;
        }

        /// <summary>
        /// Lower bound: TXTPrice1 for Between, Equel and MoreThan, and MinPrice for LessThan or
        /// when the control is collapsed or hidden. For example, LessThan with 800 typed gives 0
        /// here and 800 from Price2.
        /// </summary>
        public decimal Price1
        {
            get
            {
                if (Enable && Visible)
                {
                    switch (SearchType)
                    {
                        case ENNumberSelectionType.Between:
                            {
                                return TXTPrice1.Text.ParseToDecimal(handleError: 0);
                            }

                        case ENNumberSelectionType.Equel:
                            {
                                return TXTPrice1.Text.ParseToDecimal(handleError: 0);
                            }

                        case ENNumberSelectionType.LessThan:
                            {
                                return MinPrice;
                            }

                        case ENNumberSelectionType.MoreThan:
                            {
                                return TXTPrice1.Text.ParseToDecimal(handleError: 0);
                            }

                        // Any type outside the four cases gives 0, which here equals MinPrice.
                        default:
                            {
                                return 0m;
                            }
                    }
                }
                else
                {
                    return MinPrice;
                }
            }

            // Writing the box raises the wired TextChanged handler, which refreshes the header.
            set
            {
                TXTPrice1.Text = value.ToString();
            }
        }

        /// <summary>
        /// Upper bound: TXTPrice2 for Between, TXTPrice1 for Equel and LessThan, and MaxPrice for
        /// MoreThan or when the control is off. With MoreThan and 300 typed, the range is 300 to
        /// 9999999999999.
        /// </summary>
        public decimal Price2
        {
            get
            {
                if (Visible && Enable)
                {
                    switch (SearchType)
                    {
                        case ENNumberSelectionType.Between:
                            {
                                return TXTPrice2.Text.ParseToDecimal(handleError: 0);
                            }

                        case ENNumberSelectionType.Equel:
                            {
                                return TXTPrice1.Text.ParseToDecimal(handleError: 0);
                            }

                        case ENNumberSelectionType.LessThan:
                            {
                                return TXTPrice1.Text.ParseToDecimal(handleError: 0);
                            }

                        case ENNumberSelectionType.MoreThan:
                            {
                                return MaxPrice;
                            }

                        default:
                            {
                                return 0m;
                            }
                    }
                }
                else
                {
                    return MaxPrice;
                }
            }

            set
            {
                TXTPrice2.Text = value.ToString();
            }
        }

        /// <summary>
        /// Holds the last Expand state read by the Enable setter.
        /// </summary>
        private bool _enable;

        public bool Enable
        {
            get
            {
                return _enable;
            }
            // Ignores the assigned value and copies UcHesabSelect1.Expand, so Enable = Enable acts
            // as a refresh. The flag is stored first because Price1 and Price2, read below, test
            // it.
            set
            {
                _enable = UcHesabSelect1.Expand;

                if (_enable)
                {
                    switch (SearchType)
                    {
                        case ENNumberSelectionType.Between:
                            {
                                UcHesabSelect1.HeaderText2 = "مبلغ مابین " + Price1.ToString() + " و " + Price2.ToString() + " باشد ";
                                break;
                            }

                        case ENNumberSelectionType.Equel:
                            {
                                UcHesabSelect1.HeaderText2 = "مبلغ مساوی " + Price1.ToString() + " باشد";
                                break;
                            }

                        case ENNumberSelectionType.LessThan:
                            {
                                // LessThan reports Price2, since that is the bound taken from
                                // TXTPrice1 for this type.
                                UcHesabSelect1.HeaderText2 = "مبلغ کمتر از " + Price2.ToString() + " باشد";
                                break;
                            }

                        case ENNumberSelectionType.MoreThan:
                            {
                                UcHesabSelect1.HeaderText2 = "مبلغ بیشتر از " + Price1.ToString() + " باشد ";
                                break;
                            }
                    }
                }
                else
                {
                    // When collapsed, the summary becomes a fixed text and both bounds fall back
                    // to 0 and MaxPrice.
                    UcHesabSelect1.HeaderText2 = "غیر فعال";
                }
            }
        }

        /// <summary>
        /// Wired to both collapse and expand, so either one rebuilds the header from the new state.
        /// </summary>
        private void UcHesabSelect1_OnCollapse()
        {
            Enable = Enable;
        }

        /// <summary>
        /// Keeps the user control as tall as the panel, shrinking it when the panel collapses.
        /// </summary>
        private void UcHesabSelect1_Resize(object sender, EventArgs e)
        {
            Size = UcHesabSelect1.Size;
        }

        /// <summary>
        /// Overwritten from the combo each time the getter runs, so its stored value is not what
        /// later reads return.
        /// </summary>
        private ENNumberSelectionType _searchType;

        public ENNumberSelectionType SearchType
        {
            get
            {
                // The combo index is cast directly to the enum, while the change handler maps 0 to
                // Equel, 1 to MoreThan, 2 to LessThan and 3 to Between.
                _searchType = (ENNumberSelectionType)(short)CMBPrice.SelectedIndex;
                return _searchType;
            }

            // Stores the value but leaves the combo as it is; the switch reads the getter, so the
            // labels follow the combo's current index when the two differ.
            set
            {
                _searchType = value;
                switch (SearchType)
                {
                    case ENNumberSelectionType.Between:
                        {
                            // Between alone shows PNLPriceTo with the second box and its joining
                            // word; the other types hide it.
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

        /// <summary>
        /// Maps the chosen combo entry to a search type, then refreshes the summary; exceptions are
        /// logged and not rethrown.
        /// </summary>
        private void CMBPrice_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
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

                // Placed after the switch so the header reflects the new comparison.
                Enable = Enable;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Public here, but wired to TXTPrice1 so each edit rewrites the summary.
        /// </summary>
        public void TXTPrice1_TextChanged(object sender, EventArgs e)
        {
            Enable = Enable;
        }

        public void TXTPrice2_TextChanged(object sender, EventArgs e)
        {
            Enable = Enable;
        }

        /// <summary>
        /// Reads and writes the panel's first header line; the Enable setter owns the second.
        /// </summary>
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

        private string _contextGuid;

        public string ContextGuid
        {
            get
            {
                return _contextGuid;
            }

            set
            {
                // Stores the context id and passes it on to the panel, keeping both in step.
                _contextGuid = value;
                UcHesabSelect1.ContextGuid = ContextGuid;
            }
        }
    }
}
