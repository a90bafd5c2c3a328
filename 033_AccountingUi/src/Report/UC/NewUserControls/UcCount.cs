/*
 * A collapsible numeric filter: the user picks a comparison in cmbType and types the bounds into
 * txtCountFrom and, for Between, txtCountTo. Picking an entry sets SearchType, which relabels the
 * inputs and shows or hides the second bound. Any change to the combo or to either text box
 * rebuilds UcPane1's summary line through RefreshTitle. CountFrom and CountTo turn the inputs into
 * a lower/upper pair, giving 0 for an open side or when the control is hidden or collapsed;
 * SetCount goes the other way and chooses the comparison from a given pair. Expanding or
 * collapsing UcPane1 resizes the control and raises OnExpandChanged.
 */
using System;
using System.Windows.Forms;
using PacketParser;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Report.UC.NewUserControls
{
    public partial class UcCount : UserControl
    {
        /// <summary>
        /// Raised after the control has resized itself on expand or collapse, so a container can
        /// lay out its filters again.
        /// </summary>
        public event Action OnExpandChanged;

        private int _priceFrom;
        private int _priceTo;

        #region بازاء

        /// <summary>
        /// Both Title1 and Title2 get the value; RefreshTitle later overwrites Title2 with the full
        /// condition text.
        /// </summary>
        public string Title
        {
            set
            {
                UcPane1.Title1 = UcPane1.Title2 = value;
            }
            get { return UcPane1.Title1; }
        }

        private bool _enable = true;

        /// <summary>
        /// The state always follows UcPane1.Expand, so a collapsed panel counts as disabled;
        /// callers write Enable = Enable to resync it and then either refresh Title2 or show the
        /// translated disabled caption.
        /// </summary>
        public bool Enable
        {
            set
            {
                _enable = UcPane1.Expand;
                if (_enable)
                    RefreshTitle();
                else
                    UcPane1.Title2 = Utilities.GetTranslate("غیر فعال");
            }
            get { return _enable; }
        }

        private ENNumberSelectionType _searchType;
        /// <summary>
        /// Setting the mode relabels the inputs; only Between shows pnlCountTo, because every other
        /// mode reads its single bound from txtCountFrom.
        /// </summary>
        public ENNumberSelectionType SearchType
        {
            set
            {
                _searchType = value;
                switch (SearchType)
                {
                    case ENNumberSelectionType.Between:
                        lblFrom.Text = "";
                        lblTo.Text = Utilities.GetTranslate("و"); 
                        pnlCountTo.Visible = true;
                        break;
                    case ENNumberSelectionType.Equel:
                        lblFrom.Text = Utilities.GetTranslate("با"); ;
                        pnlCountTo.Visible = false;
                        break;
                    case ENNumberSelectionType.LessThan:
                        lblFrom.Text = Utilities.GetTranslate("از");
                        pnlCountTo.Visible = false;
                        break;
                    case ENNumberSelectionType.MoreThan:
                        lblFrom.Text = Utilities.GetTranslate("از");
                        pnlCountTo.Visible = false;
                        break;
                }
            }
            // Reads the mode back by casting cmbType's index, so the result follows the combo
            // rather than the last value set.
            get
            {
                _searchType = (ENNumberSelectionType)cmbType.SelectedIndex;
                return _searchType;
            }
        }

        /// <summary>
        /// The lower bound: Between, Equel and MoreThan read txtCountFrom, with 0 passed as the
        /// parse fallback, while LessThan has no lower bound and gives 0. For example, MoreThan
        /// with 15 typed gives 15 here and 0 from CountTo.
        /// </summary>
        public int CountFrom
        {
            set
            {
                txtCountFrom.Text = value.ToString();
            }
            get
            {
                if (Enable && Visible)
                {
                    switch (SearchType)
                    {
                        case ENNumberSelectionType.Between:
                            return Utilities.ParseToInt(txtCountFrom.Text, 0);
                        case ENNumberSelectionType.Equel:
                            return Utilities.ParseToInt(txtCountFrom.Text, 0);
                        case ENNumberSelectionType.LessThan:
                            return 0;
                        case ENNumberSelectionType.MoreThan:
                            return Utilities.ParseToInt(txtCountFrom.Text, 0);
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// The upper bound: Between reads txtCountTo, while Equel and LessThan take it from
        /// txtCountFrom because that is their only visible box; MoreThan gives 0. For example,
        /// LessThan with 40 typed gives CountFrom 0 and CountTo 40.
        /// </summary>
        public int CountTo
        {
            set
            {

                txtCountTo.Text = value.ToString();
            }
            get
            {
                if (Visible && Enable)
                {
                    switch (SearchType)
                    {
                        case ENNumberSelectionType.Between:
                            return Utilities.ParseToInt(txtCountTo.Text, 0);
                        case ENNumberSelectionType.Equel:
                            return Utilities.ParseToInt(txtCountFrom.Text, 0);
                        case ENNumberSelectionType.LessThan:
                            return Utilities.ParseToInt(txtCountFrom.Text, 0);
                        case ENNumberSelectionType.MoreThan:
                            return 0;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Writes the summary into Title2 from Title, translated connecting words and the current
        /// bounds; LessThan shows CountTo, which comes from txtCountFrom. Any exception is logged
        /// and the title is left as it was.
        /// </summary>
        private void RefreshTitle()
        {
            try
            {
                switch (SearchType)
                {
                    case ENNumberSelectionType.Between:
                        UcPane1.Title2 = Utilities.GetTranslate(Title + @" مابین ") +
                                         CountFrom + Utilities.GetTranslate(@" و ") + CountTo +
                                         Utilities.GetTranslate(@" باشد ");
                        break;
                    case ENNumberSelectionType.Equel:
                        UcPane1.Title2 = Utilities.GetTranslate(Title + @" مساوی ") + CountFrom + Utilities.GetTranslate(@" باشد");
                        break;
                    case ENNumberSelectionType.LessThan:
                        UcPane1.Title2 = Utilities.GetTranslate(Title + @" کوچکتر از ") + CountTo +
                                         Utilities.GetTranslate(@" باشد");
                        break;
                    case ENNumberSelectionType.MoreThan:
                        UcPane1.Title2 = Utilities.GetTranslate(Title + @" بزگتر از ") + CountFrom +
                                         Utilities.GetTranslate(@" باشد ");
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        /// <summary>
        /// Handles both expand and collapse: it resyncs Enable, sets the height to 72 or 30 pixels,
        /// and then notifies the container.
        /// </summary>
        public void UcPane1_OnCollapse()
        {
            try
            {
                Enable = Enable;
                if (UcPane1.Expand)
                    Height = 72;
                else
                    Height = 30;

                OnExpandChanged?.Invoke();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #region Set

        /// <summary>
        /// Loads a stored pair and chooses the comparison from it: (3,3) selects index 0, (3,8)
        /// index 3, (5,0) index 1, and (0,7) index 2 with 7 written into txtCountFrom. If both are
        /// 0 or less, the combo is left as it was. Changing SelectedIndex fires
        /// CMBNumber_SelectedIndexChanged, which sets SearchType and refreshes the title.
        /// </summary>
        public void SetCount(int countFrom, int countTo)
        {
            try
            {
                // The setters write both texts first; the Value assignments below then set the
                // boxes again for the chosen mode.
                CountFrom = countFrom;
                CountTo = countTo;
                if (countFrom > 0 && countTo > 0 && countFrom == countTo)
                {
                    cmbType.SelectedIndex = 0;
                    txtCountFrom.Value = countFrom;
                    txtCountTo.Value = countTo;
                }
                else if (countFrom > 0 && countTo > 0)
                {
                    cmbType.SelectedIndex = 3;
                    txtCountFrom.Value = countFrom;
                    txtCountTo.Value = countTo;
                }
                else if ((countFrom > 0 && countTo <= 0) || countFrom > 0)
                {
                    cmbType.SelectedIndex = 1;
                    txtCountFrom.Value = countFrom;
                }
                else if (countFrom <= 0 && countTo > 0)
                {
                    cmbType.SelectedIndex = 2;
                    txtCountFrom.Value = countTo;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion


        /// <summary>
        /// Both panel events go to one handler, and ExpandeHeight 72 matches the expanded height.
        /// Index 1 starts the control in MoreThan mode and, through the combo handler, lays out the
        /// labels.
        /// </summary>
        public UcCount()
        {
            try
            {
                InitializeComponent();
                UcPane1.OnExpandEvent += UcPane1_OnCollapse;
                UcPane1.OnCollapseEvent += UcPane1_OnCollapse;
                UcPane1.ExpandeHeight = 72;
                cmbType.SelectedIndex = 1;
                Enable = Enable;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        /// <summary>
        /// Wired to both text boxes, so typing either bound updates the summary.
        /// </summary>
        private void txtPriceFrom_TextChanged(object sender, EventArgs e)
        {
            RefreshTitle();
        }

        /// <summary>
        /// Maps the combo index to a mode: 0 Equel, 1 MoreThan, 2 LessThan, 3 Between. Any other
        /// index, such as -1, leaves the mode unchanged but still refreshes the title.
        /// </summary>
        private void CMBNumber_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    switch (cmbType.SelectedIndex)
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
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }




    }
}
