/*
 * A collapsible account filter for reports that offers three modes chosen by radio buttons: every
 * account, a range between two codes, or one specific code. The designer's panel of inputs is
 * moved into UcPane1's body, so it collapses with the pane. Each radio button change runs
 * RefreshPanel and then RefreshTitle. RefreshPanel enables only the inputs for the chosen mode,
 * and RefreshTitle writes a summary into the pane header. Callers read the choice through Type,
 * Code_1, Code_2 and Code_Special, which work out their values from the live controls on every
 * read.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser;
using PacketParser.Entities.Interfaces;

namespace AccountingUi.Report.UC
{
    public partial class UCKol : UserControl, IHasContext
    {
        public UCKol()
        {
            InitializeComponent();
            // The inputs are moved inside the pane's body so they hide and show with it. Their
            // designer position was 35 pixels down the outer control, so Top is reset to sit at
            // the top of the body.
            this.UcPane1.MainPanel.Controls.Add(this.PanelUser);
            this.PanelUser.Top = 0;
            // The designer starts with the range radio button checked but the range panel
            // disabled. This call makes the enabled inputs match the checked mode before the
            // control is shown.
            RefreshPanel();
            // The setter ignores the value it is given and reads UcPane1.Expand, so assigning
            // Enable to itself refreshes the cached flag and the header text.
            Enable = Enable;
        }


        #region Enum

        public enum SearchType : short
        {
            All = 0,
            FromCode2Code = 1,
            SpecialCode = 2
        }

        #endregion


        #region Declare

        /// <summary>
        /// Cached copy of UcPane1.Expand, taken the last time Enable was assigned. Reading Enable
        /// does not look at the pane again.
        /// </summary>
        private bool _Enable = false;


        public bool ISKol { get; set; } = false;

        public bool Enable
        {
            get => _Enable;
            set
            {
                // The enabled state always follows whether the pane is expanded, whatever value
                // the caller passes in.
                _Enable = UcPane1.Expand;
                if (_Enable == true)
                {
                    RefreshTitle();
                }
                else
                    UcPane1.HeaderText2 = Utilities.GetTranslate("غیر فعال");
            }
        }

        public void UcPane1_Resize(object sender, EventArgs e)
        {
            // Keeps the outer control the same size as the pane, so expanding or collapsing the
            // pane also resizes the host layout.
            Size = UcPane1.Size;
        }

        public void UCUser_Load(object sender, EventArgs e)
        {
            Enable = Enable;
            Size = UcPane1.Size;
        }

        public long Code_1
        {
            get
            {
                // Only range mode has a lower bound. In every other mode this returns 0.
                if (RBFromCode.Checked)
                {
                    // An empty or zero lower box falls back to 1. For example, a range box holding
                    // "120" gives 120, while a blank box gives 1.
                    if (Utilities.ParseToLong(TXTCode1.Text, 0L) != 0L)
                        return Utilities.ParseToLong(TXTCode1.Text, 0L);
                    else
                        return 1L;
                }

                return 0L;
            }

            // The setter writes to the box whatever mode is checked, and it does not change the
            // mode.
            set => TXTCode1.Text = Conversions.ToString(value).Trim();
        }

        /// <summary>
        /// In range mode a box that parses to 0 reads as 9999999, the same open end as all accounts.
        /// With all accounts chosen this returns 9999999, so with Code_1 at 0 the choice reads as the
        /// range 0 to 9999999. Single-code mode returns 0.
        /// </summary>
        public long Code_2
        {
            get
            {
                if (RBFromCode.Checked)
                {
                    if (Utilities.ParseToLong(TXTCode2.Text, 0L) != 0L)
                        return Utilities.ParseToLong(TXTCode2.Text, 0L);
                    return 9999999;
                }

                if (RBAllCodes.Checked)
                    return 9999999;

                return 0;
            }

            set => TXTCode2.Text = Conversions.ToString(value).Trim();
        }

        public string Code_Special
        {
            get
            {
                // The code is trimmed. Outside single-code mode this returns an empty string even
                // if the box holds text.
                if (RBSpecialCode.Checked)
                    return TXTSpecialCode.Text.Trim();
                return "";
            }

            // Unlike the numeric setters, this stores the text without trimming it.
            set => TXTSpecialCode.Text = value;
        }

        public SearchType Type
        {
            get
            {
                // Range mode is tested first, then single code. When neither is checked, which
                // includes the all-accounts button, the result is All.
                if (RBFromCode.Checked)
                    return SearchType.FromCode2Code;
                else if (RBSpecialCode.Checked)
                    return SearchType.SpecialCode;
                return SearchType.All;
            }

            set
            {
                // Checking one button unchecks the others in PanelUser, and its CheckedChanged
                // handler refreshes the panel and the title. Any value other than the two named
                // cases, including undefined numbers, selects all accounts.
                switch (value)
                {
                    case SearchType.FromCode2Code:
                    {
                        RBFromCode.Checked = true;
                        break;
                    }

                    case SearchType.SpecialCode:
                    {
                        RBSpecialCode.Checked = true;
                        break;
                    }

                    default:
                    {
                        RBAllCodes.Checked = true;
                        break;
                    }
                }
            }
        }

        #endregion

        public void RBAllCodes_CheckedChanged(object sender, EventArgs e)
        {
            RefreshPanel();
            RefreshTitle();
        }

        private void RefreshTitle()
        {
            // For example, in range mode with the lower box blank and the upper box "500", the
            // header reads from code '1' to code '500', built from Code_1 and Code_2.
            if (Type == SearchType.SpecialCode)
                UcPane1.HeaderText2 =
                    Utilities.GetTranslate("کد '") + Code_Special + "'";
            else if (Type == SearchType.FromCode2Code)
                UcPane1.HeaderText2 = Utilities.GetTranslate("از کد '") + Conversions.ToString(Code_1) +
                                      Utilities.GetTranslate("' تا کد '") + Code_2 + "'";
            else
                UcPane1.HeaderText2 = Utilities.GetTranslate("کلیه حسابها");
        }

        private void TXTFromCode_TextChanged(object sender, EventArgs e)
        {
            RefreshTitle();
        }

        private void TXTSpecialCode_GotFocus(object sender, EventArgs e)
        {
            TXTSpecialCode.BackColor = Color.Yellow;
        }

        private void TXTSpecialCode_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter is turned into a Tab keystroke, so focus moves on to the next control in tab
            // order.
            if (e.KeyCode == Keys.Return)
                SendKeys.Send("{Tab}");
        }

        private void TXTSpecialCode_LostFocus(object sender, EventArgs e)
        {
            TXTSpecialCode.BackColor = Color.White;
        }

        private void TXTSpecialCode_TextChanged(object sender, EventArgs e)
        {
            RefreshTitle();
        }

        private void TXTToCode_TextChanged(object sender, EventArgs e)
        {
            RefreshTitle();
        }

        private void RefreshPanel()
        {
            // The range boxes are editable only in range mode, and the single-code box only in
            // single-code mode. All-accounts mode disables both.
            PanelBetweenCode.Enabled = RBFromCode.Checked;
            TXTSpecialCode.Enabled = RBSpecialCode.Checked;
        }

        private void RBFromFullCode_CheckedChanged(object sender, EventArgs e)
        {
            RefreshPanel();
            RefreshTitle();
        }

        private void RBSpecialFullCode_CheckedChanged(object sender, EventArgs e)
        {
            RefreshPanel();
            RefreshTitle();
        }

        public void RBSpecialCode_CheckedChanged(object sender, EventArgs e)
        {
            RefreshPanel();
            RefreshTitle();
        }

        public void RBFromCode_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter on the range button jumps straight to TXTCode1, the box that Code_1 reads.
            if (e.KeyCode == Keys.Return)
                TXTCode1.Focus();
        }

        public void RBSpecialCode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
                TXTSpecialCode.Focus();
        }

        public string ContextGuid
        {
            get => _contextGuid;
            set
            {
                // The field is stored first because the lines below read it back through the
                // getter. The same value is then passed on to the pane and to all three code
                // boxes.
                _contextGuid = value;
                UcPane1.ContextGuid = ContextGuid;
                TXTCode1.ContextGuid = ContextGuid;
                TXTCode2.ContextGuid = ContextGuid;
                TXTSpecialCode.ContextGuid = ContextGuid;
            }
        }

        private string _contextGuid;
    }
}
