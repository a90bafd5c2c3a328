/*
 * Number-range filter control for reports. A combo picks equal, greater-than, less-than, between
 * or list mode, the change handler shows the matching inputs, and RefreshTitle writes a readable
 * summary into the collapsible pane's second title. Callers read the filter through
 * NumberFrom/NumberTo, where -1 and int.MaxValue mean an open bound, or through
 * Numbers/NumbersList in list mode. All of these return empty or open values while the pane is
 * collapsed or the control is hidden. SetNumbers goes the other way, choosing the mode and filling
 * the boxes from stored bounds, and expanding or collapsing the pane resizes the control and
 * raises OnExpandChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities;
using PacketParser;
using System.Windows.Forms;

namespace AccountingUi.Report.UC.NewUserControls
{
    public partial class UcNumberNew : UserControl, IHasContext
    {
        public UcNumberNew()
        {
            try
            {
                InitializeComponent();
                FormCustom.ControlUtilities.Transelate(this);
                // Both pane events go to one handler, which reads the pane's current Expand state
                // itself rather than relying on which event fired.
                UcPane1.OnExpandEvent += UcPane1_OnCollapse;
                UcPane1.OnCollapseEvent += UcPane1_OnCollapse;
                UcPane1.ExpandeHeight = 72;
                // Selecting index 0 fires the change handler, so the second box, label and list
                // are hidden before first display; Enable = Enable then syncs the enabled flag
                // with the pane.
                cmbNumber.SelectedIndex = 0;
                Enable = Enable;
            }
            catch (Exception ex)
            {
                // Construction errors are logged and not rethrown, so the constructor still
                // returns.
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private string _contextGuid;
        private bool _enable = true;
        /// <summary>
        /// Backing values for NumberFrom/NumberTo; the getters rewrite them from the boxes in the
        /// non-list modes, so values given to the setters only last until the next read.
        /// </summary>
        private int _numberFrom;
        private int _numberTo;
        /// <summary>
        /// Written by both SearchType accessors, but the getter always returns the combo's mode, so
        /// the setter's visible effect is the title refresh.
        /// </summary>
        private ENNumberSelectionType _searchType;

        /// <summary>
        /// Shared by both boxes' ValueChanged events, so any edit updates the summary title.
        /// </summary>
        private void txtNumberFrom_ValueChanged(object sender, EventArgs e)
        {
            RefreshTitle();
        }

        private void CMBNumber_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Index 4 is list mode and index 3 is between mode; only between needs the second
                // box and its joining label.
                UcList1.Visible = cmbNumber.SelectedIndex == 4;
                if (cmbNumber.SelectedIndex == 3)
                {
                    Label1.Visible = true;
                    txtNumberTo.Visible = true;
                }
                else
                {
                    Label1.Visible = false;
                    txtNumberTo.Visible = false;
                }

                RefreshTitle();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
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
                UcList1.ContextGuid = _contextGuid;
            }
        }

        public bool Enable
        {
            get
            {
                return _enable;
            }

            set
            {
                // The assigned value is not used: the flag follows the pane's Expand state, which
                // is why Enable = Enable re-syncs it. When collapsed, Title2 shows the translated
                // disabled text instead of a summary.
                _enable = UcPane1.Expand;
                if (_enable)
                    RefreshTitle();
                else
                    UcPane1.Title2 = Utilities.GetTranslate("غیر فعال");
            }
        }

        public ENNumberSelectionType SearchType
        {
            get
            {
                // With no selection it reports greater-than; otherwise the cast relies on the enum
                // values following the combo's item order.
                if (cmbNumber.SelectedIndex == -1)
                    return ENNumberSelectionType.GreaterThan;
                _searchType = (ENNumberSelectionType)cmbNumber.SelectedIndex;
                return _searchType;
            }

            set
            {
                _searchType = value;
                RefreshTitle();
            }
        }

        public int NumberFrom
        {
            get
            {
                switch (SearchType)
                {
                    case ENNumberSelectionType.Between:
                        {
                            _numberFrom = (int)txtNumberFrom.Value;
                            break;
                        }

                    case ENNumberSelectionType.Equal:
                        {
                            // In equal mode a zero box means no lower bound and yields -1.
                            if (txtNumberFrom.Value == 0)
                                _numberFrom = -1;
                            else
                                _numberFrom = (int)txtNumberFrom.Value;
                            break;
                        }

                    case ENNumberSelectionType.LessThan:
                        {
                            // Less-than has no lower bound; its limit comes from txtNumberFrom
                            // through NumberTo.
                            _numberFrom = -1;
                            break;
                        }

                    case ENNumberSelectionType.GreaterThan:
                        {
                            _numberFrom = (int)txtNumberFrom.Value;
                            break;
                        }

                    case ENNumberSelectionType.List:
                        {
                            // List mode returns -1 at once, even when the control is enabled.
                            return -1;
                        }
                }

                // Example: between mode with box 5, pane expanded and control visible returns 5;
                // collapse the pane and it returns -1.
                if (Enable && Visible)
                    return _numberFrom;
                return -1;
            }

            set
            {
                _numberFrom = value;
            }
        }

        public int NumberTo
        {
            get
            {
                // Equal mode uses the single box as both bounds, so 7 gives From 7 and To 7;
                // less-than also reads txtNumberFrom, the only box shown in that mode.
                if (SearchType == ENNumberSelectionType.Between)
                {
                    _numberTo = (int)txtNumberTo.Value;
                }
                else if (SearchType == ENNumberSelectionType.Equal)
                {
                    _numberTo = (int)txtNumberFrom.Value;
                }
                else if (SearchType == ENNumberSelectionType.LessThan)
                {
                    _numberTo = (int)txtNumberFrom.Value;
                }
                else if (SearchType == ENNumberSelectionType.GreaterThan)
                {
                    _numberTo = int.MaxValue;
                }
                else if (SearchType == ENNumberSelectionType.List)
                {
                    _numberTo = -1;
                }

                // Any bound below 1 counts as open: less-than with box 0 leaves _numberTo at 0, so
                // int.MaxValue is returned, as it is when collapsed, hidden or in list mode.
                if (Enable && Visible && _numberTo >= 1)
                    return _numberTo;
                return int.MaxValue;
            }

            set
            {
                _numberTo = value;
            }
        }

        public string Numbers
        {
            get
            {
                if (Enable == false || Visible == false)
                    return "";

                string _Numbers = "";
                if (SearchType == ENNumberSelectionType.List)
                {
                    // Outside list mode the result stays empty. The list text is cleaned by the
                    // PacketParser helpers, split on commas, de-duplicated and filtered to entries
                    // that parse above zero; cleaned text 4,0,4,9 yields 4 and 9 once each.
                    foreach (string newnumber in PacketParser.Text.RemoveNoNumbers(PacketParser.Text.FixString(UcList1.listOfNumbers), ",").Split(",".ToCharArray()).Distinct().ToArray())
                    {
                        if (Utilities.ParseToInt(newnumber) > 0)
                        {
                            if (_Numbers.Trim() == "")
                                _Numbers = newnumber;
                            else
                                _Numbers = _Numbers + "," + newnumber;
                        }
                    }
                }

                return _Numbers;
            }
        }

        public List<int> NumbersList
        {
            get
            {
                List<int> _Numbers = new List<int>();
                try
                {
                    if (Enable == false || this.Visible == false)
                        return _Numbers;

                    // Same parsing as Numbers but collects integers; an exception is logged and
                    // the numbers gathered so far are returned.
                    if (SearchType == ENNumberSelectionType.List)
                        foreach (string newnumber in PacketParser.Text.RemoveNoNumbers(PacketParser.Text.FixString(UcList1.listOfNumbers), ",").Split(",".ToCharArray()).Distinct().ToArray())
                            if (Utilities.ParseToInt(newnumber) > 0)
                                _Numbers.Add(Utilities.ParseToInt(newnumber));
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }

                return _Numbers;
            }


            set
            {
                // Null or empty input leaves the current list text unchanged rather than clearing
                // it.
                if (value == null || value.Any() == false)
                    return;

                UcList1.listOfNumbers = string.Join(",", value);
            }
        }


        public string Title
        {
            get
            {
                return UcPane1.Title1;
            }

            set
            {
                UcPane1.Title1 = value;
            }
        }

        /// <summary>
        /// Raised after each expand or collapse, once the height has been adjusted.
        /// </summary>
        public event Action OnExpandChanged;

        private void RefreshTitle()
        {
            try
            {
                // List mode has no case, so Title2 keeps its previous text. The cases read
                // NumberFrom/NumberTo, so the summary shows the same values callers get, e.g. -1
                // for equal mode with box 0.
                switch (SearchType)
                {
                    case ENNumberSelectionType.Equal:
                        {
                            UcPane1.Title2 = Utilities.GetTranslate("شماره مساوی ") + NumberFrom + Utilities.GetTranslate(" باشد");
                            break;
                        }

                    case ENNumberSelectionType.GreaterThan:
                        {
                            UcPane1.Title2 = Utilities.GetTranslate("شماره بزگتر از ") + NumberFrom + Utilities.GetTranslate(" باشد ");
                            break;
                        }

                    case ENNumberSelectionType.LessThan:
                        {
                            UcPane1.Title2 = Utilities.GetTranslate("شماره کوچکتر از ") + NumberTo + Utilities.GetTranslate(" باشد");
                            break;
                        }

                    case ENNumberSelectionType.Between:
                        {
                            UcPane1.Title2 = Utilities.GetTranslate("شماره مابین ") + NumberFrom + Utilities.GetTranslate(" و ") + NumberTo + Utilities.GetTranslate(" باشد ");
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public void UcPane1_OnCollapse()
        {
            try
            {
                // Re-syncs the enable flag and summary before resizing: 72 pixels when expanded,
                // 30 when only the header shows.
                Enable = Enable;
                if (UcPane1.Expand)
                {
                    Height = 72;
                }
                else
                {
                    Height = 30;
                }

                if (OnExpandChanged != null)
                    OnExpandChanged();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public void SetNumbers(int numberFrom, int numberTo, List<int> numberList)
        {
            try
            {
                // These assignments only set backing fields and the list text; the mode and box
                // values chosen below decide what the getters later return.
                NumberFrom = numberFrom;
                NumberTo = numberTo;
                NumbersList = numberList;
                // Checks run in order, so a non-empty list wins over bounds. (10,10) selects
                // equal, (10,20) between, (10,0) or (10,int.MaxValue) greater-than, (0,20)
                // less-than with 20 in txtNumberFrom; (0,0) matches nothing and keeps the current
                // mode.
                if (numberList != null && numberList.Any())
                {
                    cmbNumber.SelectedIndex = 4;
                    UcList1.listOfNumbers = string.Join(",", numberList);
                }
                else if (numberFrom > 0 && numberTo > 0 && numberFrom == numberTo)
                {
                    // The index is set before the values so visibility is updated first; each
                    // value change then refreshes the title again.
                    cmbNumber.SelectedIndex = 0;
                    txtNumberFrom.Value = numberFrom;
                    txtNumberTo.Value = numberTo;
                }
                else if (numberFrom > 0 && numberTo > 0 && numberTo != int.MaxValue)
                {
                    cmbNumber.SelectedIndex = 3;
                    txtNumberFrom.Value = numberFrom;
                    txtNumberTo.Value = numberTo;
                }
                else if ((numberFrom > 0 && numberTo <= 0) || (numberFrom > 0 && numberTo == int.MaxValue))
                {
                    cmbNumber.SelectedIndex = 1;
                    txtNumberFrom.Value = numberFrom;
                }
                else if (numberFrom <= 0 && numberTo > 0)
                {
                    cmbNumber.SelectedIndex = 2;
                    txtNumberFrom.Value = numberTo;
                }
            }
            catch (Exception ex)
            {
                // A value outside a box's Minimum/Maximum makes NumericUpDown throw; it is logged
                // here and the steps already done remain.
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
