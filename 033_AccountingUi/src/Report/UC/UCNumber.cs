/*
 * Builds the number filter's controls in code and turns the chosen comparison and typed text into
 * a closed range, Number1 to Number2, for the report query. The combo's index is the
 * ENNumberSelectionType, and changing it runs RefreshInputs, which shows only the boxes that
 * choice reads and rebuilds the header; typing rebuilds the header only. Number1, Number2 and
 * NumbersList parse the boxes on each call and give the open range, or null, while the filter is
 * disabled, hidden or its pane folded.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Report.UC
{
    /// <summary>
    /// The document-number filter of the report filter forms, in the folding pane the other
    /// filters use: equal to, more than, less than or between numbers, or a typed list of numbers.
    /// Number1 and Number2 give the range the report asks for; off, hidden or folded, the range is
    /// every number (MinNumber to int.MaxValue).
    /// </summary>
    public class UCNumber : UCPaneFilter
    {
        public const int MinNumber = -1;

        private readonly Panel _panelNumber;
        private readonly ComboBox _cmbType;
        private readonly TextBox _txtNumber1;
        private readonly TextBox _txtNumber2;
        private readonly Label _lblTo;
        private readonly TextBox _txtList;

        public ENNumberSelectionType SearchType
        {
            // The index is cast straight to the enum, so the item order in the constructor must
            // match the enum values; no selection (-1) is read as 0, the first item.
            get => (ENNumberSelectionType)(short)Math.Max(0, _cmbType.SelectedIndex);
            set
            {
                var index = (int)value;
                // An index outside the items is ignored, but the inputs and header are still
                // refreshed.
                if (index >= 0 && index < _cmbType.Items.Count)
                    _cmbType.SelectedIndex = index;
                RefreshInputs();
            }
        }

        private bool IsActive => Enable && Visible && UcPane1.Expand;

        /// <summary>The first number of the range; MinNumber when the filter is off.</summary>
        public int Number1
        {
            get
            {
                if (!IsActive)
                    return MinNumber;
                // Traces: equal to 5 gives 5 to 5, more than 5 gives 5 to int.MaxValue, less than
                // 5 gives -1 to 5, between 10 and 20 gives 10 to 20, and a list "7, 3;7" gives 3
                // to 7.
                switch (SearchType)
                {
                    case ENNumberSelectionType.LessThan:
                        return MinNumber;
                    case ENNumberSelectionType.List:
                        // NumbersList is rebuilt on every access, so Any and Min each parse the
                        // list text again; an empty or unparsable list gives MinNumber.
                        return NumbersList?.Any() == true ? NumbersList.Min() : MinNumber;
                    default:
                        // Equal, more-than and between all read the first box; text that does not
                        // parse gives MinNumber.
                        return Utilities.ParseToInt(_txtNumber1.Text, MinNumber);
                }
            }
            set => _txtNumber1.Text = value.ToString();
        }

        /// <summary>The last number of the range; int.MaxValue when the filter is off.</summary>
        public int Number2
        {
            get
            {
                if (!IsActive)
                    return int.MaxValue;
                switch (SearchType)
                {
                    case ENNumberSelectionType.Equel:
                        return Utilities.ParseToInt(_txtNumber1.Text, int.MaxValue);
                    case ENNumberSelectionType.LessThan:
                        return Utilities.ParseToInt(_txtNumber1.Text, int.MaxValue);
                    case ENNumberSelectionType.MoreThan:
                        return int.MaxValue;
                    case ENNumberSelectionType.List:
                        return NumbersList?.Any() == true ? NumbersList.Max() : int.MaxValue;
                    default:
                        return Utilities.ParseToInt(_txtNumber2.Text, int.MaxValue);
                }
            }
            set => _txtNumber2.Text = value.ToString();
        }

        /// <summary>
        /// The numbers typed in the list box (any separator), for the List choice; null otherwise
        /// or when the filter is off.
        /// </summary>
        public List<int> NumbersList
        {
            get
            {
                // Repeats the IsActive test and adds the List choice, so callers get null rather
                // than an empty list in every other case.
                if (!Enable || !Visible || !UcPane1.Expand || SearchType != ENNumberSelectionType.List)
                    return null;
                // The text is split at any of the listed characters (space, comma, semicolon,
                // Arabic comma, hyphen, slashes, line breaks, tab); tokens that fail to parse
                // become int.MinValue and are dropped, then duplicates go, e.g. "4-9,4,x" gives
                // [4, 9].
                return PacketParser.Text.SplitString(_txtList.Text ?? "", " ,;،-/\\\r\n\t")
                    .Select(s => Utilities.ParseToInt(s, int.MinValue))
                    .Where(n => n != int.MinValue)
                    .Distinct()
                    .ToList();
            }
        }

        public UCNumber()
        {
            _cmbType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(330, 4), Size = new Size(100, 21) };
            _cmbType.Items.AddRange(new object[]
            {
                Utilities.GetTranslate("مساوی"), Utilities.GetTranslate("بزرگتر از"), Utilities.GetTranslate("کوچکتر از"),
                Utilities.GetTranslate("مابین"), Utilities.GetTranslate("لیست")
            });
            _txtNumber1 = new TextBox { Location = new Point(220, 4), Size = new Size(100, 21) };
            _lblTo = new Label { Location = new Point(190, 6), Size = new Size(25, 18), Text = Utilities.GetTranslate("و") };
            _txtNumber2 = new TextBox { Location = new Point(80, 4), Size = new Size(100, 21) };
            // The list box covers the number boxes' area and starts hidden; RefreshInputs swaps
            // which is shown.
            _txtList = new TextBox { Location = new Point(10, 4), Size = new Size(310, 21), Visible = false };
            _panelNumber = new Panel { Dock = DockStyle.Fill, BackColor = Color.Transparent };
            _panelNumber.Controls.AddRange(new Control[] { _cmbType, _txtNumber1, _lblTo, _txtNumber2, _txtList });

            AddPane("شماره", _panelNumber, 60);

            _cmbType.SelectedIndexChanged += (s, e) => RefreshInputs();
            _txtNumber1.TextChanged += (s, e) => RefreshTitle();
            _txtNumber2.TextChanged += (s, e) => RefreshTitle();
            _txtList.TextChanged += (s, e) => RefreshTitle();
            // Set after the handler is attached, so the change from -1 to 0 runs RefreshInputs and
            // hides the second box and its label for the equal choice.
            _cmbType.SelectedIndex = 0;
        }

        private void RefreshInputs()
        {
            var type = SearchType;
            _txtList.Visible = type == ENNumberSelectionType.List;
            _txtNumber1.Visible = type != ENNumberSelectionType.List;
            // The second box and its label show only for between.
            _txtNumber2.Visible = _lblTo.Visible = type == ENNumberSelectionType.Between;
            RefreshTitle();
        }

        protected override void RefreshTitle()
        {
            if (!Enable)
            {
                UcPane1.HeaderText2 = Utilities.GetTranslate("غیر فعال");
                return;
            }
            // The header shows the raw box text, not the parsed numbers, so a blank or invalid
            // entry appears as typed while Number1 and Number2 fall back.
            switch (SearchType)
            {
                case ENNumberSelectionType.Equel:
                    UcPane1.HeaderText2 = Utilities.GetTranslate("شماره مساوی ") + _txtNumber1.Text;
                    break;
                case ENNumberSelectionType.MoreThan:
                    UcPane1.HeaderText2 = Utilities.GetTranslate("شماره بزرگتر از ") + _txtNumber1.Text;
                    break;
                case ENNumberSelectionType.LessThan:
                    UcPane1.HeaderText2 = Utilities.GetTranslate("شماره کوچکتر از ") + _txtNumber1.Text;
                    break;
                case ENNumberSelectionType.Between:
                    UcPane1.HeaderText2 = Utilities.GetTranslate("شماره مابین ") + _txtNumber1.Text + Utilities.GetTranslate(" و ") + _txtNumber2.Text;
                    break;
                case ENNumberSelectionType.List:
                    UcPane1.HeaderText2 = Utilities.GetTranslate("شماره های ") + _txtList.Text;
                    break;
            }
        }
    }
}
