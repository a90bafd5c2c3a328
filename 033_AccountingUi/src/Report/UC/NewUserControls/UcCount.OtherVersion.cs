/*
 * A WinForms filter control that lets a user pick a comparison type (equal, greater than, less
 * than, between) and one or two integer bounds, then shows a readable summary in the hosting
 * pane's second title. Changes to the combo box or either text box call RefreshTitle, which reads
 * the current SearchType and the CountFrom/CountTo getters. Those getters return 0 whenever the
 * control is disabled or hidden, so callers get no bounds for an inactive filter. The pane's
 * expand and collapse events both resize the control and re-sync Enable. SetCount works the other
 * way, picking the comparison type from a pair of bounds.
 */
using PacketParser.Entities;
using System;
using System.Windows.Forms;
using PacketParser;
using FormCustom;
using FormCustom.Forms;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Report.UC.NewUserControls {
    public partial class UcCount : UserControl {
        int _priceFrom;
        int _priceTo;
        bool _enable = true;
        ENNumberSelectionType _searchType;
        /// <summary>
        /// Raised after UcPane1_OnCollapse has set the new height, so listeners can re-lay out
        /// around the resized control.
        /// </summary>
        public event Action OnExpandChanged;
        public string Title {
            get => UcPane1.Title1;
            // Writing the title also overwrites Title2, so the summary text is lost until the next
            // RefreshTitle.
            set => UcPane1.Title1 = UcPane1.Title2 = value;
        }
        public bool Enable {
            get {

                return _enable;
            }
            set {
                // The assigned value is not stored; _enable always takes the pane's Expand state,
                // which is why callers write Enable = Enable to re-sync.
                _enable = UcPane1.Expand;
                if (_enable)
                    RefreshTitle();
                else
                    UcPane1.Title2 = Utilities.GetTranslate("غیر فعال");
            }
        }
        public ENNumberSelectionType SearchType {
            get {
                // Read straight from the combo's selected index by a cast, so any value stored by
                // the setter is replaced on the next read.
                _searchType = (ENNumberSelectionType)cmbType.SelectedIndex;
                return _searchType;
            }

            set {
                _searchType = value;
                // This switch calls the getter, so it branches on the combo's current index rather
                // than on the assigned value.
                switch (SearchType) {
                    case ENNumberSelectionType.between:
                        lblFrom.Text = "";
                        lblTo.Text = Utilities.GetTranslate("و");
                        // Only between shows the second box; every other type keeps its single
                        // bound in txtCountFrom.
                        pnlCountTo.Visible = true;
                        break;
                    case ENNumberSelectionType.Equal:
                        lblFrom.Text = Utilities.GetTranslate("با");
                        pnlCountTo.Visible = false;
                        break;
                    case ENNumberSelectionType.smallerThan:
                        lblFrom.Text = Utilities.GetTranslate("از");
                        pnlCountTo.Visible = false;
                        break;
                    case ENNumberSelectionType.BiggerThan:
                        lblFrom.Text = Utilities.GetTranslate("از");
                        pnlCountTo.Visible = false;
                        break;
                    default:
                        break;
                }
            }
        }
        public int CountFrom {
            get {
                // A disabled or hidden control yields 0, which reads as no lower bound.
                if (Enable && Visible)
                    switch (SearchType) {
                        case ENNumberSelectionType.between:
                            return txtCountFrom.Text.ParseToInt(0);
                        case ENNumberSelectionType.Equal:
                            return txtCountFrom.Text.ParseToInt(0);
                        case ENNumberSelectionType.smallerThan:
                            // Less-than has no lower bound, because its one typed value is the
                            // upper bound.
                            return 0;
                        case ENNumberSelectionType.BiggerThan:
                            return txtCountFrom.Text.ParseToInt(0);
                        default:
                            break;
                    }
                return 0;
            }
            set => txtCountFrom.Text = value.ToString();
        }
        public int CountTo {
            get {
                if (Visible && Enable)
                    switch (SearchType) {
                        case ENNumberSelectionType.between:
                            return txtCountTo.Text.ParseToInt(0);
                        case ENNumberSelectionType.Equal:
                            // Equal and less-than both take their upper bound from txtCountFrom;
                            // for example, Equal with "5" typed gives CountFrom 5 and CountTo 5.
                            return txtCountFrom.Text.ParseToInt(0);
                        case ENNumberSelectionType.smallerThan:
                            return txtCountFrom.Text.ParseToInt(0);
                        case ENNumberSelectionType.BiggerThan:
                            return 0;
                        default:
                            break;
                    }
                return 0;
            }
            set => txtCountTo.Text = value.ToString();
        }

        /// <summary>
        /// Builds the pane's summary from Title, the comparison word and the bounds; failures are
        /// logged so a bad parse never breaks typing.
        /// </summary>
        private void RefreshTitle() {
            try {
                switch (SearchType) {
                    case ENNumberSelectionType.between:
                        UcPane1.Title2 =
                            Utilities.GetTranslate(Title ?? "") + " " + Utilities.GetTranslate("مابین") + " " + CountFrom.ToString() + " " + Utilities.GetTranslate(" و ") +
                            " " + CountTo.ToString() + " " + Utilities.GetTranslate(" باشد ");
                        break;
                    case ENNumberSelectionType.Equal:
                        UcPane1.Title2 = Utilities.GetTranslate(Title ?? "") + " " + Utilities.GetTranslate("مساوی") + " " + CountFrom.ToString() +
                                         " " + Utilities.GetTranslate(" باشد");
                        break;
                    case ENNumberSelectionType.smallerThan:
                        // Uses CountTo, which for less-than reads the value typed in txtCountFrom.
                        UcPane1.Title2 = Utilities.GetTranslate(Title ?? "") + " " + Utilities.GetTranslate("کوچکتر از ") + " " +
                                         CountTo.ToString() + " " + Utilities.GetTranslate(" باشد");
                        break;
                    case ENNumberSelectionType.BiggerThan:
                        UcPane1.Title2 = Utilities.GetTranslate(Title ?? "") + " " + Utilities.GetTranslate("بزگتر از ") + " " + CountFrom.ToString() +
                                         " " + Utilities.GetTranslate(" باشد ");
                        break;
                    default:
                        break;
                }
            } catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
        }
        public UcCount() {
            try {
                InitializeComponent();
                ControlUtilities.Transelate(this);
                // Both expand and collapse go to one handler, since it checks Expand itself.
                UcPane1.OnExpandEvent += UcPane1_OnCollapse;
                UcPane1.OnCollapseEvent += UcPane1_OnCollapse;
                UcPane1.ExpandeHeight = 72;
                // Setting index 1 raises SelectedIndexChanged when it changes the index, so the
                // control starts as greater-than with its labels and title set.
                cmbType.SelectedIndex = 1;
                // Runs the Enable setter once the pane exists, so the title matches the pane's
                // initial Expand state.
                Enable = Enable;
            } catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
        }

        /// <summary>
        /// Wired to both text boxes, so editing either bound refreshes the summary.
        /// </summary>
        private void txtPriceFrom_TextChanged(object sender, EventArgs e) {
            RefreshTitle();
        }
        private void CMBNumber_SelectedIndexChanged(object sender, EventArgs e) {
            try {
                try {
                    // This index-to-type mapping must match the order of the designer's combo
                    // items; changing one without the other mislabels the filter.
                    switch (cmbType.SelectedIndex) {
                        case 0:
                            SearchType = ENNumberSelectionType.Equal;
                            break;
                        case 1:
                            SearchType = ENNumberSelectionType.BiggerThan;
                            break;
                        case 2:
                            SearchType = ENNumberSelectionType.smallerThan;
                            break;
                        case 3:
                            SearchType = ENNumberSelectionType.between;
                            break;
                        default:
                            break;
                    }
                    RefreshTitle();
                }
                catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }

        }
        public void UcPane1_OnCollapse() {
            try {
                // Re-reads Expand through the Enable setter, so a collapsed pane shows the
                // disabled title and the bounds read as 0.
                Enable = Enable;
                if (UcPane1.Expand)
                    Height = 72;
                else
                    Height = 30;
                OnExpandChanged?.Invoke();
            } catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
        }
        /// <summary>
        /// Chooses the comparison from which bounds are positive: (5,5) gives Equal, (3,8) gives
        /// between, (4,0) gives greater-than, and (0,6) gives less-than. With (0,0) only the text
        /// boxes are set to "0" and the current type is kept.
        /// </summary>
        public void SetCount(int countFrom, int countTo) {
            try {
                // Writing the text first raises TextChanged and refreshes the title, before the
                // type is chosen below.
                CountFrom = countFrom;
                CountTo = countTo;
                if (countFrom > 0 && countTo > 0 && countFrom == countTo) {
                    // Changing the index raises SelectedIndexChanged, which updates the labels,
                    // the second box's visibility and the title.
                    cmbType.SelectedIndex = 0;
                    txtCountFrom.Value = countFrom;
                    txtCountTo.Value = countTo;
                }
                else if (countFrom > 0 && countTo > 0) {
                    cmbType.SelectedIndex = 3;
                    txtCountFrom.Value = countFrom;
                    txtCountTo.Value = countTo;
                }
                else if (countFrom > 0 && countTo <= 0 || countFrom > 0) {
                    cmbType.SelectedIndex = 1;
                    txtCountFrom.Value = countFrom;
                }
                else if (countFrom <= 0 && countTo > 0) {
                    cmbType.SelectedIndex = 2;
                    // The upper bound goes into txtCountFrom, because less-than reads its single
                    // bound from that box.
                    txtCountFrom.Value = countTo;
                }
            } catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); }
        }
    }
}
