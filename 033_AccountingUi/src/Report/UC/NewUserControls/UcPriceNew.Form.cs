/*
 * A collapsible amount filter for reports: a mode combo (equal, greater than, less than, between)
 * and one or two amount boxes are turned into a lower and upper bound, read through PriceFrom and
 * PriceTo. A change in the combo sets SearchType, which swaps the labels and shows the second box
 * only for between. RefreshTitle then rebuilds the header summary, and edits in either box rebuild
 * it as well. Expanding or collapsing the host panel re-syncs Enable, resizes the control and
 * raises OnExpandChanged. When the control is collapsed or hidden the bounds fall back to MinPrice
 * and MaxPrice; SetPrice works the other way, choosing a mode from a stored pair of bounds.
 */
using System;
using System.Windows.Forms;
using FormCustom;
using FormCustom.CurrencyTextBox;
using PacketParser;
using PacketParser.Entities;

namespace AccountingUi.Report.UC.NewUserControls
{
    using ENNumberSelectionType = PacketParser.Entities.ENNumberSelectionType; // the filters set it as PacketParser's (same members)
    public partial class UcPriceNew : UserControl
    {
        /// <summary>
        /// Raised after the panel expands or collapses and the height has been changed, so a
        /// container can re-lay out.
        /// </summary>
        public event Action OnExpandChanged;

        /// <summary>
        /// The assigned value is not used: the setter copies UcPane1.Expand into _enable. An
        /// expanded panel counts as enabled and gets a fresh summary, while a collapsed one gets a
        /// fixed title run through GetTranslate. Writing Enable = Enable is how this class re-syncs
        /// it.
        /// </summary>
        public bool Enable
        {
            get => this._enable;
            set
            {
                this._enable = UcPane1.Expand;

                if (this._enable)
                {
                    RefreshTitle();
                    return;
                }
                else
                {
                    UcPane1.Title2 = "غیر فعال".GetTranslate();
                }
            }
        }

        /// <summary>
        /// The getter always casts cmbPriceType.SelectedIndex, so the combo, not _searchType,
        /// decides the mode. The setter's switch also reads back through that getter, so the labels
        /// follow the combo's current index; CMBNumber_SelectedIndexChanged calls the setter right
        /// after the index changes.
        /// </summary>
        public ENNumberSelectionType SearchType
        {
            get
            {
                _searchType = (ENNumberSelectionType) cmbPriceType.SelectedIndex;
                return _searchType;
            }
            set
            {
                _searchType = value;
                switch (SearchType)
                {
                    // Only between shows pnlPriceTo with its second box; every other mode takes
                    // its single amount from txtPriceFrom.
                    case ENNumberSelectionType.Between:
                        this.lblFrom.Text = "";
                        this.lblTo.Text = "و".GetTranslate();
                        this.pnlPriceTo.Visible = true;
                        break;

                    case ENNumberSelectionType.Equel:
                        this.lblFrom.Text = "با".GetTranslate();
                        this.pnlPriceTo.Visible = false;
                        break;

                    case ENNumberSelectionType.LessThan:
                        this.lblFrom.Text = "از".GetTranslate();
                        this.pnlPriceTo.Visible = false;
                        break;

                    case ENNumberSelectionType.MoreThan:
                        this.lblFrom.Text = "از".GetTranslate();
                        this.pnlPriceTo.Visible = false;
                        break;
                }
            }
        }

        /// <summary>
        /// Lower bound of the filter. Less than has no lower limit, so it returns MinPrice; e.g.
        /// less than with 500 typed gives PriceFrom = MinPrice and PriceTo = 500.
        /// </summary>
        public decimal PriceFrom
        {
            get
            {
                if (this.Enable && this.Visible)
                {
                    switch (SearchType)
                    {
                        case ENNumberSelectionType.Between:
                            return txtPriceFrom.Text.ParseToDecimal(decimal.Zero, 0);
                        case ENNumberSelectionType.Equel:
                            return txtPriceFrom.Text.ParseToDecimal(decimal.Zero, 0);
                        case ENNumberSelectionType.LessThan:
                            return MinPrice;
                        case ENNumberSelectionType.MoreThan:
                            return txtPriceFrom.Text.ParseToDecimal(decimal.Zero, 0);
                        default:
                            return decimal.Zero;
                    }
                }

                return MinPrice; //بدون جستوجوی مبالغ
            }
            set => txtPriceFrom.Text = value.ToString();
        }

        /// <summary>
        /// Upper bound. Equal returns the same txtPriceFrom amount as PriceFrom, giving a one-value
        /// range such as 300 to 300. Less than also reads txtPriceFrom, the only box shown in that
        /// mode, and greater than leaves the top open at MaxPrice.
        /// </summary>
        public decimal PriceTo
        {
            get
            {
                if (this.Visible && this.Enable)
                {
                    switch (SearchType)
                    {
                        case ENNumberSelectionType.Between:
                            return txtPriceTo.Text.ParseToDecimal(decimal.Zero, 0);
                        case ENNumberSelectionType.Equel:
                            return txtPriceFrom.Text.ParseToDecimal(decimal.Zero, 0);
                        case ENNumberSelectionType.LessThan:
                            return txtPriceFrom.Text.ParseToDecimal(decimal.Zero, 0);
                        case ENNumberSelectionType.MoreThan:
                            return MaxPrice;
                        default:
                            return decimal.Zero;
                    }
                }

                return MaxPrice; //بدون جستوجوی مبالغ
            }
            set => txtPriceTo.Text = value.ToString();
        }

        public string Title
        {
            set => UcPane1.Title1 = value;
            get => UcPane1.Title1;
        }

        /// <summary>
        /// Builds the header's second title from the mode and the PriceFrom/PriceTo getters,
        /// formatted with "N0". The less-than text uses PriceTo because that mode reports its
        /// amount as the upper bound. Title2 is assigned only after the whole string is built, so
        /// an exception leaves the old title in place.
        /// </summary>
        private void RefreshTitle()
        {
            try
            {
                switch (SearchType)
                {
                    case ENNumberSelectionType.Between:
                        UcPane1.Title2 = "مبلغ مابین ".GetTranslate() +
                                         PriceFrom.NpToString("N0") + " و ".GetTranslate() + PriceTo.NpToString("N0") +
                                         " باشد ".GetTranslate();
                        break;
                    case ENNumberSelectionType.Equel:
                        UcPane1.Title2 = "مبلغ مساوی ".GetTranslate() + PriceFrom.NpToString("N0") + " باشد".GetTranslate();
                        break;
                    case ENNumberSelectionType.LessThan:
                        UcPane1.Title2 = "مبلغ کوچکتر از ".GetTranslate() + PriceTo.NpToString("N0") + " باشد".GetTranslate();
                        break;
                    case ENNumberSelectionType.MoreThan:
                        UcPane1.Title2 = "مبلغ بزگتر از ".GetTranslate() +
                                         PriceFrom.NpToString("N0") + " باشد ".GetTranslate();
                        break;
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        private bool _enable = true;
        /// <summary>
        /// Open ends of the range, ±99,999,999,999,999, used when a side is unrestricted; SetPrice
        /// compares priceTo against the same number written as a literal.
        /// </summary>
        public const decimal MinPrice = -99_999_999_999_999m;
        public const decimal MaxPrice = 99_999_999_999_999m;
        private int _priceFrom;
        private int _priceTo;
        private ENNumberSelectionType _searchType;


        public UcPriceNew()
        {
            try
            {
                InitializeComponent();
                this.Transelate();
                // Both events share one handler, which reads UcPane1.Expand itself to tell them
                // apart.
                UcPane1.OnExpandEvent += UcPane1_OnCollapse;
                UcPane1.OnCollapseEvent += UcPane1_OnCollapse;
                UcPane1.ExpandeHeight = 72;

                // Fires CMBNumber_SelectedIndexChanged, which InitializeComponent wired, so the
                // control starts in greater-than mode with its labels and title set.
                cmbPriceType.SelectedIndex = 1;
                this.Enable = Enable;
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        /// <summary>
        /// Handles both expand and collapse. It re-syncs Enable so the title matches the new state,
        /// then sets the height to 72 (the same as ExpandeHeight) or 30, and raises OnExpandChanged
        /// only after the resize.
        /// </summary>
        public void UcPane1_OnCollapse()
        {
            try
            {
                this.Enable = Enable; //این خط برای ثبت کردن عنوان انتخاب شده می باشد.

                if (UcPane1.Expand)
                {
                    this.Height = 72;
                }
                else
                {
                    this.Height = 30;
                }

                OnExpandChanged?.Invoke();
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        /// <summary>
        /// Both amounts are first written as text through the PriceFrom/PriceTo setters; the
        /// branches below then pick the combo index and set the box values. If neither bound is
        /// positive, no branch matches and the mode stays as it was.
        /// </summary>
        public void SetPrice(decimal priceFrom, decimal priceTo)
        {
            try
            {
                this.PriceFrom = priceFrom;
                this.PriceTo = priceTo;
                // Equal positive bounds, e.g. (300, 300), select equal (index 0).
                if (priceFrom > 0 && priceTo > (decimal) 0 && priceFrom == priceTo)
                {
                    this.cmbPriceType.SelectedIndex = 0;
                    this.txtPriceFrom.Value = priceFrom;
                    this.txtPriceTo.Value = priceTo;
                }
                else if (priceFrom > 0 && priceTo > (decimal) 0 &&
                         priceTo != 99999999999999m) //(دلخواه) بين
                {
                    // Two positive, unequal bounds where priceTo is not the MaxPrice number, e.g.
                    // (100, 200), select between (index 3).
                    this.cmbPriceType.SelectedIndex = 3;
                    this.txtPriceFrom.Value = priceFrom;
                    this.txtPriceTo.Value = priceTo;
                }
                else if (priceFrom > 0 && priceTo <= 0 ||
                         priceFrom > 0 && priceTo == 99999999999999L) //بزرگتر از
                {
                    // A positive lower bound with priceTo zero, negative or equal to MaxPrice,
                    // e.g. (1000, MaxPrice), selects greater than (index 1).
                    this.cmbPriceType.SelectedIndex = 1;
                    this.txtPriceFrom.Value = priceFrom;
                }
                else if (priceFrom <= 0 && priceTo > 0) //کوچکتر از
                {
                    // Only an upper bound, e.g. (MinPrice, 500), selects less than (index 2); the
                    // amount goes into txtPriceFrom because PriceTo reads that box in this mode.
                    this.cmbPriceType.SelectedIndex = 2;
                    this.txtPriceFrom.Value = priceTo;
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        /// <summary>
        /// Both amount boxes are wired to this handler, so editing either one refreshes the summary
        /// title.
        /// </summary>
        private void txtPriceFrom_TextChanged(object sender, EventArgs e)
        {
            RefreshTitle();
        }


        /// <summary>
        /// Maps the combo's item order (equal, greater than, less than, between) to SearchType. An
        /// index outside 0 to 3 leaves SearchType unchanged, but the title is still refreshed.
        /// Exceptions go to WebErrorLog.Instance.StartLog and are not rethrown.
        /// </summary>
        private void CMBNumber_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    switch (cmbPriceType.SelectedIndex)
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

                    RefreshTitle();
                }
                catch (Exception exception)
                {
                    WebErrorLog.Instance.StartLog(exception);
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }
    }
}
