/*
 * Filters a report by an amount range. A combo box chooses equal, more than, less than or between,
 * and one or two currency boxes hold the amounts. Price1 and Price2 turn that choice into a lower
 * and an upper bound; when the filter is collapsed or hidden they return 0 and MaxPrice. Every
 * combo change, text change and expand or collapse runs the Enable = Enable idiom, which re-reads
 * the panel's Expand state and rewrites the header summary. The host control copies the size of
 * the wrapped UCPanel, so collapsing the panel shrinks the whole filter.
 */
using System;
using System.Windows.Forms;
using PacketParser.Entities.Interfaces;

namespace AccountingUi.Report.UC
{
    public partial class UCAvarez : IHasContext
    {
        // MinPrice قیمت کمتینه 
        public const decimal MinPrice = 0m;

        // MaxPrice قیمت بیشترینه
        public const decimal MaxPrice = 9999999999999m;

        /// <summary>
        /// Both SearchType accessors write this field, and the getter overwrites it from the combo
        /// index on every read.
        /// </summary>
        private ENNumberSelectionType _SearchType;

        // _Enable ؛ آیا جستجو بر اساس عوارض و عوارضات هست یا خیر؟
        private bool _Enable;


        public UCAvarez()
        {
            try
            {
                InitializeComponent();
                // Index 1 fires SelectedIndexChanged, which maps it to MoreThan, so a new control
                // starts as a "more than" filter.
                CMBPrice.SelectedIndex = 1;
                // Moves the price row into the collapsible panel's body; Top = 0 places it at the
                // body's top instead of its designer offset of 32.
                UcAvarez1.MainPanel.Controls.Add(PanelPrice);
                PanelPrice.Top = 0;
            }
            catch (Exception ex)
            {
                // Construction failures are logged and swallowed, so the control can exist only
                // partly set up.
                Serilog.Log.Error(ex, "");
            }
        }

        public void UCPrice_Load(object sender, EventArgs e)
        {
            // The host takes the wrapped panel's size so that no empty space is left around it.
            Size = UcAvarez1.Size;
        }

        public decimal Price1
        {
            get
            {
                // When the filter is off or hidden the lower bound is 0, and Price2 then returns
                // MaxPrice, so the pair spans the full range.
                if (Enable & Visible == true)
                    switch (SearchType)
                    {
                        case ENNumberSelectionType.Between: return PacketParser.Utilities.ParseToDecimal(TXTPrice1.Text, decimal.Zero, default); // از
                        case ENNumberSelectionType.Equel: return PacketParser.Utilities.ParseToDecimal(TXTPrice1.Text, decimal.Zero, default);
                        // LessThan has only an upper bound. For example, text 500 gives the range
                        // 0 to 500, and Price2 supplies the 500.
                        case ENNumberSelectionType.LessThan: return decimal.Zero; // مهم مهم مهم حتما به صفر تغییر یابد
                        case ENNumberSelectionType.MoreThan: return PacketParser.Utilities.ParseToDecimal(TXTPrice1.Text, decimal.Zero, default);
                        default:
                            {
                                return decimal.Zero;
                            }
                    }

                return decimal.Zero;
            }
            set
            {
                // Setting the text raises TextChanged, which refreshes the header summary.
                TXTPrice1.Text = value.ToString();
            }
        }

        public decimal Price2
        {
            get
            {
                if (Visible == true && Enable)
                {
                    switch (SearchType)
                    {
                        case ENNumberSelectionType.Between: return PacketParser.Utilities.ParseToDecimal(TXTPrice2.Text, decimal.Zero, default); // تا
                        // Equal uses the first box for both bounds, so text 500 yields the range
                        // 500 to 500.
                        case ENNumberSelectionType.Equel: return PacketParser.Utilities.ParseToDecimal(TXTPrice1.Text, decimal.Zero, default);
                        case ENNumberSelectionType.LessThan: return PacketParser.Utilities.ParseToDecimal(TXTPrice1.Text, decimal.Zero, default);
                        // MoreThan with text 500 gives 500 to 9999999999999, the same number as
                        // MaxPrice.
                        case ENNumberSelectionType.MoreThan: return 9999999999999m; // مهم مهم مهم حتما عدد ماکسمم تغییر یابد
                        default:
                            {
                                return decimal.Zero;
                            }
                    }
                }

                // An inactive filter returns MaxPrice as its upper bound, unlike the switch
                // default, which returns 0.
                return MaxPrice;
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
                // The incoming value is ignored, and the flag always mirrors whether the panel is
                // expanded. It is set before the switch because the Price getters below read
                // Enable.
                _Enable = UcAvarez1.Expand;
                if (_Enable)
                {
                    switch (SearchType)
                    {
                        case ENNumberSelectionType.Between:
                            {
                                UcAvarez1.HeaderText2 = "مبلغ مابین " + Price1.ToString() + " و " + Price2.ToString() + " باشد ";  // وقتی دو تا وجود دارد همیشه موجودی بین دو عدد می باشد
                                break;
                            }
                        case ENNumberSelectionType.Equel:
                            {
                                UcAvarez1.HeaderText2 = "مبلغ مساوی " + Price1.ToString() + " باشد";  // وقتی اولی وجود دارد همیشه موجودی مساوی می باشد
                                break;
                            }
                        case ENNumberSelectionType.LessThan:
                            {
                                UcAvarez1.HeaderText2 = "مبلغ کمتر از " + Price2.ToString() + " باشد";  // وقتی دومی وجود دارد همیشه موجودی کمتر از آن است
                                break;
                            }
                        case ENNumberSelectionType.MoreThan:
                            {
                                UcAvarez1.HeaderText2 = "مبلغ بیشتر از " + Price1.ToString() + " باشد ";  // وقتی اولی وجود دارد همیشه موجودی بیشتر از آن است
                                break;
                            }

                        default:
                            {
                                break;
                            }
                    }
                }
                else
                {
                    // A collapsed panel shows an inactive label instead of a range.
                    UcAvarez1.HeaderText2 = "غیر فعال";
                }
            }
        }

        public void UcHesabSelect1_OnCollapse()
        {
            // Both expand and collapse are wired to this handler, and each one resyncs the flag
            // and the header.
            Enable = Enable;
        }

        public void UcHesabSelect1_Resize(object sender, EventArgs e)
        {
            Size = UcAvarez1.Size;
        }

        public ENNumberSelectionType SearchType
        {
            get
            {
                // Reads cast the combo index straight to the enum instead of using the stored
                // field, so they depend on the enum's numbers following the item order.
                _SearchType = (ENNumberSelectionType)CMBPrice.SelectedIndex;
                return _SearchType;
            }
            set
            {
                _SearchType = value;
                // The switch reads SearchType back through the getter, so it acts on the combo's
                // current index, not on value.
                switch (SearchType)
                {
                    case ENNumberSelectionType.Between:
                        {
                            // Between shows the second box, labeled "and", for the upper amount.
                            LBLFrom.Text = "";
                            LBLTo.Text = "و";
                            PNLPriceTo.Visible = true;
                            break;
                        }
                    case ENNumberSelectionType.Equel:
                        {
                            LBLFrom.Text = "با";
                            // The single-amount modes hide the second box, because Price2 takes
                            // its amount from the first box.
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

                    default:
                        {
                            break;
                        }
                }
            }
        }

        public void CMBPrice_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Maps item order to modes: 0 equal, 1 more than, 2 less than, 3 between.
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

            // Recomputes the header after the mode change so the summary matches the new bounds.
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

        public string HeaderText
        {
            get
            {
                // The header text belongs to the wrapped panel; this control only passes it
                // through.
                return UcAvarez1.HeaderText;
            }

            set
            {
                UcAvarez1.HeaderText = value;
            }
        }

        private string _contextGuid;

        public string ContextGuid
        {
            get => _contextGuid;
            set
            {
                _contextGuid = value;
                // The wrapped panel receives the same context value.
                UcAvarez1.ContextGuid = ContextGuid;
            }
        }

    }
}
