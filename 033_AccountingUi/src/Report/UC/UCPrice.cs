/*
 * Presents a collapsible amount filter for reports and turns its settings into a decimal range. A
 * combo picks one of four comparisons, and that choice shows or hides the second amount box and
 * sets the wording of the labels. Price1 and Price2 map the boxes to a lower and an upper bound,
 * filling an open end with MinPrice or MaxPrice. Each change of combo, text or panel state assigns
 * Enable to itself, which rereads whether the panel is expanded and rewrites the panel's second
 * header line with a summary of the filter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Serilog;
using FormCustom.CurrencyTextBox;
using PacketParser.Entities.Interfaces;
using PacketParser;

namespace AccountingUi.Report.UC
{
    public partial class UCPrice : UserControl, IHasContext
    {
        /// <summary>
        /// Builds the designer controls, then selects the second combo entry; that raises
        /// SelectedIndexChanged, whose handler maps index 1 to MoreThan and refreshes the header
        /// before the constructor returns.
        /// </summary>
        public UCPrice()
        {
            // Any exception here is logged with Serilog and not rethrown, so the caller still gets
            // a control even if setup stopped partway.
            try
            {
                // This call is required by the Windows Form Designer.
                InitializeComponent();

                // Add any initialization after the InitializeComponent() call
                CMBPrice.SelectedIndex = 1;
                // Adding PanelPrice to the panel's MainPanel takes it out of this control's own
                // Controls, so it collapses with the panel. Top is reset because the designer
                // placed it 33 pixels down, relative to the user control.
                UcHesabSelect1.MainPanel.Controls.Add(PanelPrice);
                PanelPrice.Top = 0;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Matches this control's size to the collapsible panel, the same step the Resize handler
        /// takes.
        /// </summary>
        public void UCPrice_Load(object sender, EventArgs e)
        {
            Size = UcHesabSelect1.Size;
        }

        /// <summary>
        /// Lower bound of the filter. With Enable and Visible both true it reads TXTPrice1 for
        /// Between, Equel and MoreThan, and uses MinPrice for LessThan; otherwise it returns
        /// MinPrice. For example, MoreThan with 500 typed gives 500, while a collapsed panel gives
        /// -99999999999999.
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

                        // A search type outside the four cases yields 0 rather than MinPrice.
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

            // Only writes the text box; the wired TextChanged handler is what rebuilds the header
            // summary.
            set
            {
                TXTPrice1.Text = value.ToString();
            }
        }

        /// <summary>
        /// Upper bound, mirroring Price1: Between reads TXTPrice2, Equel and LessThan reuse
        /// TXTPrice1, MoreThan uses MaxPrice, and a collapsed or hidden control gives MaxPrice.
        /// With Equel and 500 typed, both bounds are 500, so the range is a single amount.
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
        /// Set only from the panel's Expand flag, never from the value assigned to Enable.
        /// </summary>
        private bool _enable;

        public bool Enable
        {
            get
            {
                return _enable;
            }
            // The assigned value is ignored and the flag is recomputed from UcHesabSelect1.Expand,
            // which is why handlers write Enable = Enable as a refresh. _enable is stored before
            // Price1 and Price2 are read below, because their getters test it.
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
                                // Shows Price2 because, for LessThan, that is the bound filled
                                // from TXTPrice1; Price1 would only be MinPrice.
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
                    // A collapsed panel replaces the summary with a fixed text, and the getters
                    // then return the full MinPrice to MaxPrice range.
                    UcHesabSelect1.HeaderText2 = "غیر فعال";
                }
            }
        }

        /// <summary>
        /// Wired to both the collapse and the expand event, so either change reruns the Enable
        /// refresh against the new Expand state.
        /// </summary>
        private void UcHesabSelect1_OnCollapse()
        {
            Enable = Enable;
        }

        /// <summary>
        /// Keeps the user control the same size as the panel, so collapsing the panel shrinks the
        /// whole control.
        /// </summary>
        private void UcHesabSelect1_Resize(object sender, EventArgs e)
        {
            Size = UcHesabSelect1.Size;
        }

        /// <summary>
        /// Written by both accessors, but the getter overwrites it from the combo on every read, so
        /// the combo index is what counts.
        /// </summary>
        private ENNumberSelectionType _searchType;

        public ENNumberSelectionType SearchType
        {
            get
            {
                // Casts SelectedIndex straight to the enum, while the change handler maps index 0
                // to Equel, 1 to MoreThan, 2 to LessThan and 3 to Between.
                _searchType = (ENNumberSelectionType)(short)CMBPrice.SelectedIndex;
                return _searchType;
            }

            set
            {
                _searchType = value;
                // The combo is moved to the passed value, so the getter, the labels and the
                // amounts all follow it.
                CMBPrice.SelectedIndex = (short)value;
                switch (SearchType)
                {
                    case ENNumberSelectionType.Between:
                        {
                            // Only Between shows PNLPriceTo with TXTPrice2, clearing the first
                            // label and putting the joining word in the second; every other type
                            // hides the second box.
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
        /// Turns the user's combo choice into a search type and then refreshes the header;
        /// exceptions are logged and not thrown out of the event handler.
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

                // Runs after SearchType is set, so the summary uses the new comparison and its
                // label layout.
                Enable = Enable;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Any change to either amount rewrites the header summary through the Enable refresh.
        /// </summary>
        private void TXTPrice1_TextChanged(object sender, EventArgs e)
        {
            Enable = Enable;
        }

        private void TXTPrice2_TextChanged(object sender, EventArgs e)
        {
            Enable = Enable;
        }

        /// <summary>
        /// Passes straight through to the panel's first header line; the second line belongs to the
        /// Enable setter.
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
                // The context id is kept here and also passed to the panel, so both carry the same
                // value.
                _contextGuid = value;
                UcHesabSelect1.ContextGuid = ContextGuid;
            }
        }

        /// <summary>
        /// Fourteen nines, negative; used for an open lower end and whenever the filter is off.
        /// </summary>
        public static readonly decimal MinPrice = -99999999999999m;

        /// <summary>
        /// Matching upper bound, so a switched-off filter spans -99999999999999 to 99999999999999.
        /// </summary>
        public static readonly decimal MaxPrice = 99999999999999m;
    }
}
