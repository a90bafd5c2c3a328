/*
 * Builds the ledger-code filter's controls in code, places them on one panel handed to the base
 * pane, and exposes the choices as strings and a SearchType for the report query. The three radio
 * buttons pick the mode, and their handlers run RefreshPanel, which enables only the boxes that
 * mode reads and rebuilds the header; code-box edits only rebuild the header. Ticking ChKol
 * enables the kol box and, through RefreshKol, narrows the three ledger-code boxes to that kol's
 * accounts. Every getter reads the controls afresh on each call.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Report.UC
{
    /// <summary>
    /// The ledger (moein) code filter of the report filter forms, as UCKol is for the general
    /// ledger: all accounts, a range of codes or one code, optionally within one general-ledger
    /// (kol) account when ChKol is ticked. Code_1 and Code_2 are "0" and "9999999" for all accounts.
    /// </summary>
    public class UCMoein : UCPaneFilter
    {
        public enum SearchType : short
        {
            All = 0,
            FromCode2Code = 1,
            SpecialCode = 2
        }

        internal readonly CheckBox ChKol;
        internal readonly RadioButton RBSpecialCode;
        private readonly RadioButton _rbAllCodes;
        private readonly RadioButton _rbFromCode;
        private readonly TextBoxCodeKol _txtKol;
        private readonly TextBoxCodeMoein _txtCode1;
        private readonly TextBoxCodeMoein _txtCode2;
        private readonly TextBoxCodeMoein _txtSpecialCode;
        private readonly Panel _panel;

        /// <summary>
        /// The four code boxes receive the same context as the base pane.
        /// </summary>
        public override string ContextGuid
        {
            get => base.ContextGuid;
            set
            {
                base.ContextGuid = value;
                _txtKol.ContextGuid = value;
                _txtCode1.ContextGuid = value;
                _txtCode2.ContextGuid = value;
                _txtSpecialCode.ContextGuid = value;
            }
        }

        /// <summary>True when the filter stands for general-ledger (kol) accounts only.</summary>
        public bool ISKol { get; set; }

        /// <summary>The general-ledger code typed in the kol box ("" when none).</summary>
        public string CodeKol
        {
            // An unticked ChKol yields "" even when the kol box still holds text, so that code is
            // not applied.
            get => ChKol.Checked ? _txtKol.Text.Trim() : "";
            set => _txtKol.Text = value ?? "";
        }

        /// <summary>The general-ledger code the ledger accounts must sit under (0 for any).</summary>
        public long ParentCode
        {
            // Built on CodeKol, so an unticked ChKol or unparsable text falls back to 0L.
            get => Utilities.ParseToLong(CodeKol, 0L);
            // Setting 0 clears the box instead of writing "0".
            set => _txtKol.Text = value == 0 ? "" : value.ToString();
        }

        /// <summary>The chosen general-ledger account, when the kol box holds a valid code.</summary>
        public Guid? KolGuid => ChKol.Checked && _txtKol.Guid != Guid.Empty ? _txtKol.Guid : (Guid?)null;

        public string Code_1
        {
            get
            {
                // Blank boxes widen the range: both blank gives "1" to "9999999"; " 120 " and
                // blank gives "120" to "9999999".
                if (_rbFromCode.Checked)
                    return string.IsNullOrWhiteSpace(_txtCode1.Text) ? "1" : _txtCode1.Text.Trim();
                // In one-code mode both Code_1 and Code_2 return Code_Special, so a search for
                // "123" becomes the range "123" to "123".
                return _rbAllCodes.Checked ? "0" : Code_Special;
            }
            set => _txtCode1.Text = value ?? "";
        }

        public string Code_2
        {
            get
            {
                if (_rbFromCode.Checked)
                    return string.IsNullOrWhiteSpace(_txtCode2.Text) ? "9999999" : _txtCode2.Text.Trim();
                return _rbAllCodes.Checked ? "9999999" : Code_Special;
            }
            set => _txtCode2.Text = value ?? "";
        }

        /// <summary>The one code asked for; "" unless the one-code choice is ticked.</summary>
        public string Code_Special
        {
            get => RBSpecialCode.Checked ? _txtSpecialCode.Text.Trim() : "";
            set => _txtSpecialCode.Text = value ?? "";
        }

        public SearchType Type
        {
            // From-code is tested before one-code, and All results when neither is checked,
            // including when no radio button is.
            get => _rbFromCode.Checked ? SearchType.FromCode2Code
                : RBSpecialCode.Checked ? SearchType.SpecialCode
                : SearchType.All;
            set
            {
                switch (value)
                {
                    case SearchType.FromCode2Code:
                        _rbFromCode.Checked = true;
                        break;
                    case SearchType.SpecialCode:
                        RBSpecialCode.Checked = true;
                        break;
                    // Any other value, All or an undefined number alike, ticks all-codes.
                    default:
                        _rbAllCodes.Checked = true;
                        break;
                }
            }
        }

        public UCMoein()
        {
            // Only the from-code radio starts checked, and the kol and one-code boxes start
            // disabled to match.
            ChKol = new CheckBox { Location = new Point(420, 4), Size = new Size(90, 22), Text = Utilities.GetTranslate("در حساب کل"), RightToLeft = RightToLeft.Yes };
            _txtKol = new TextBoxCodeKol { Location = new Point(320, 4), Size = new Size(95, 21), Enabled = false };
            _rbAllCodes = new RadioButton { Location = new Point(420, 30), Size = new Size(90, 22), Text = Utilities.GetTranslate("کلیه حسابها"), RightToLeft = RightToLeft.Yes };
            _rbFromCode = new RadioButton { Location = new Point(320, 30), Size = new Size(95, 22), Text = Utilities.GetTranslate("از کد"), RightToLeft = RightToLeft.Yes, Checked = true };
            _txtCode1 = new TextBoxCodeMoein { Location = new Point(220, 30), Size = new Size(95, 21) };
            _txtCode2 = new TextBoxCodeMoein { Location = new Point(120, 30), Size = new Size(95, 21) };
            RBSpecialCode = new RadioButton { Location = new Point(320, 56), Size = new Size(95, 22), Text = Utilities.GetTranslate("کد خاص"), RightToLeft = RightToLeft.Yes };
            _txtSpecialCode = new TextBoxCodeMoein { Location = new Point(220, 56), Size = new Size(95, 21), Enabled = false };
            _panel = new Panel { Dock = DockStyle.Fill, BackColor = Color.Transparent };
            _panel.Controls.AddRange(new Control[] { ChKol, _txtKol, _rbAllCodes, _rbFromCode, _txtCode1, _txtCode2, RBSpecialCode, _txtSpecialCode });

            AddPane("حساب معین", _panel, 115);

            // Ticking or unticking ChKol changes KolGuid, so the code boxes are re-narrowed and
            // the header's kol part is added or dropped.
            ChKol.CheckedChanged += (s, e) => { _txtKol.Enabled = ChKol.Checked; RefreshKol(); RefreshTitle(); };
            _txtKol.TextChanged += (s, e) => { RefreshKol(); RefreshTitle(); };
            // A radio button raises CheckedChanged both when checked and when unchecked, so one
            // mode switch runs RefreshPanel twice; both runs leave the same state.
            _rbAllCodes.CheckedChanged += (s, e) => RefreshPanel();
            _rbFromCode.CheckedChanged += (s, e) => RefreshPanel();
            RBSpecialCode.CheckedChanged += (s, e) => RefreshPanel();
            _txtCode1.TextChanged += (s, e) => RefreshTitle();
            _txtCode2.TextChanged += (s, e) => RefreshTitle();
            _txtSpecialCode.TextChanged += (s, e) => RefreshTitle();
            // Checked was set before the handlers were attached, so no event has fired yet; this
            // aligns the box states and header with the from-code default.
            RefreshPanel();
        }

        /// <summary>The ledger code boxes offer only the accounts of the chosen kol.</summary>
        private void RefreshKol()
        {
            // With ChKol unticked or the kol box not resolved to an account, Guid.Empty goes to
            // all three boxes.
            var kol = KolGuid ?? Guid.Empty;
            _txtCode1.KolGuid = kol;
            _txtCode2.KolGuid = kol;
            _txtSpecialCode.KolGuid = kol;
        }

        private void RefreshPanel()
        {
            _txtCode1.Enabled = _txtCode2.Enabled = _rbFromCode.Checked;
            _txtSpecialCode.Enabled = RBSpecialCode.Checked;
            RefreshTitle();
        }

        protected override void RefreshTitle()
        {
            // Enable comes from the base class; when it is off the header shows only the inactive
            // text, with no code details.
            if (!Enable)
            {
                UcPane1.HeaderText2 = Utilities.GetTranslate("غیر فعال");
                return;
            }
            var text = Type switch
            {
                SearchType.SpecialCode => "کد '" + Code_Special + "'",
                SearchType.FromCode2Code => "از کد '" + Code_1 + "' تا کد '" + Code_2 + "'",
                _ => "کلیه حسابها"
            };
            // Appended in any mode, e.g. from-code 100 to 200 under kol 11 gives از کد '100' تا کد
            // '200' - کل '11'.
            if (!string.IsNullOrEmpty(CodeKol))
                text += " - کل '" + CodeKol + "'";
            UcPane1.HeaderText2 = text;
        }
    }
}
