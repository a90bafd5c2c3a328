/*
 * A collapsible report filter that lets the user choose detail accounts in one of three ways: all
 * accounts, a range from one code to another, or one specific code. Callers read the choice as a
 * SearchType plus code strings. Each radio button's CheckedChanged calls RefreshPanel to enable
 * only the inputs for that mode, then RefreshTitle to write a summary into the panel's second
 * header line. Enable mirrors the panel's Expand state, so the constructor, Load and the
 * expand/collapse handler all write Enable = Enable to resynchronise it. ContextGuid is passed
 * down to the panel and all three code boxes.
 */
using EntityCache.Business;
using PacketParser.Entities;
using System;
using System.Drawing;
using System.Windows.Forms;
using Serilog;
using PacketParser.Entities.Interfaces;
using FormCustom;
using AccountingDal.Settings;
using AccountingDal.Access.Interfaces;

namespace AccountingUi.Report.UC
{
    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated]
    public partial class UCTafsil : UserControl, IHasContext
    {
        /// <summary>
        /// Type's getter returns the range or specific-code value when that button is checked, and
        /// All otherwise.
        /// </summary>
        public enum SearchType : short
        {
            All = 0,
            FromCode2Code = 1,
            SpecialCode = 2
        }

        /// <summary>
        /// Written only by the Enable setter; holds the last Expand state copied from the panel.
        /// </summary>
        private bool _Enable;

        public bool Enable
        {
            get
            {
                return _Enable;
            }

            set
            {
                try
                {
                    // The assigned value is ignored: the control counts as enabled exactly when
                    // the panel is expanded, so assigning false while the panel is expanded still
                    // stores true.
                    _Enable = UcTafsil1.Expand;
                    if (_Enable)
                        RefreshTitle();
                    else
                        UcTafsil1.HeaderText2 = "غیر فعال";
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        /// <summary>
        /// کد حساب شروع
        /// </summary>
        public string Code_1
        {
            get
            {
                // With a blank start box in range mode the lower bound is "1". For example, blank
                // TXTCode1 and TXTCode2 give the range "1" to "9999999999". In specific mode the
                // start and end codes are the same, and in all-accounts mode the start is "0".
                if (RBFromCode.Checked)
                {
                    if (TXTCode1.Text.Trim() == "")
                        return "1";
                    else
                        return TXTCode1.Text.Trim();
                }
                else if (RBSpecialCode.Checked)
                    return TXTSpecialCode.Text.Trim();
                else
                    return "0";
            }

            set => TXTCode1.Text = value.Trim();
        }

        /// <summary>
        /// کد حساب انتها
        /// اگر استفاده نمی شود مقدار "9999999999" خواهد بود
        /// </summary>
        public string Code_2
        {
            get
            {
                // A collapsed panel overrides the mode, so the upper bound is open whichever radio
                // button is checked.
                if (!Enable)
                    return "9999999999";

                if (RBFromCode.Checked)
                {
                    if (TXTCode2.Text.Trim() == "")
                        return "9999999999";
                    else
                        return TXTCode2.Text.Trim();
                }
                else if (RBAllCodes.Checked)
                    return "9999999999";
                else if (RBSpecialCode.Checked)
                    return TXTSpecialCode.Text.Trim();
                else
                    return "0";
            }

            set => TXTCode2.Text = value.Trim();
        }

        /// <summary>
        /// کدی که کلا ملاک استخراج قرار خواهد گرفت
        /// </summary>
        public string Code_Special
        {
            // Empty unless specific mode is checked, so any text left in the box is ignored in the
            // other modes.
            get => RBSpecialCode.Checked ? TXTSpecialCode.Text.Trim() : "";

            set => TXTSpecialCode.Text = value;
        }

        /// <summary>
        /// نوع استخراج
        /// </summary>
        public SearchType Type
        {
            get
            {
                // The range button is checked first, then the specific button; All is returned
                // when RBAllCodes is checked or when neither of the other two is.
                if (RBFromCode.Checked)
                    return SearchType.FromCode2Code;
                else if (RBSpecialCode.Checked)
                    return SearchType.SpecialCode;
                else
                    return SearchType.All;
            }
            set
            {
                // The three radio buttons share PanelUser, so checking one unchecks the others.
                // That raises their CheckedChanged handlers, which refresh the inputs and the
                // title.
                switch (value)
                {
                    case SearchType.FromCode2Code:
                        RBFromCode.Checked = true;
                        break;
                    case SearchType.SpecialCode:
                        RBSpecialCode.Checked = true;
                        break;
                    // Covers All and any undefined number cast to SearchType.
                    default:
                        RBAllCodes.Checked = true;
                        break;
                }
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
                try
                {
                    // Stored first because the children below read the value back through the
                    // property.
                    _contextGuid = value;

                    UcTafsil1.ContextGuid = ContextGuid;
                    TXTCode1.ContextGuid = ContextGuid;
                    TXTCode2.ContextGuid = ContextGuid;
                    TXTSpecialCode.ContextGuid = ContextGuid;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }


        private void RefreshTitle()
        {
            try
            {
                // For example, in range mode with 10 in the start box and a blank end box, the
                // header quotes Code_1 "10" and Code_2 "9999999999".
                switch (Type)
                {
                    case SearchType.FromCode2Code:
                        UcTafsil1.HeaderText2 = "از کد '" + Code_1 + "' تا کد '" + Code_2 + "'";
                        break;
                    case SearchType.SpecialCode:
                        UcTafsil1.HeaderText2 = "کد '" + Code_Special + "'";
                        break;
                    default:
                        UcTafsil1.HeaderText2 = "کلیه حسابها";
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Only the inputs of the active mode stay editable; the constructor applies this once so the
        /// initial state matches the option checked in the designer.
        /// </summary>
        private void RefreshPanel()
        {
            // In all-accounts mode both input areas end up disabled.
            PanelBetweenCode.Enabled = RBFromCode.Checked;
            TXTSpecialCode.Enabled = RBSpecialCode.Checked;
        }

        public UCTafsil()
        {
            try
            {
                InitializeComponent();
                // PanelUser moves from this control into the collapsible panel's body so it hides
                // and shows with the panel. Top is reset because its designer position was
                // relative to this control.
                UcTafsil1.MainPanel.Controls.Add(PanelUser);
                PanelUser.Top = 0;
                RefreshPanel();
                // Writes the initial header caption to match the panel's starting Expand state.
                Enable = Enable;
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Wired to both the expand and collapse events, so the caption follows either change.
        /// </summary>
        public void UcTafsil1_OnCollapse()
        {
            Enable = Enable;
        }

        public void UcTafsil1_Resize(object sender, EventArgs e)
        {
            // This control takes the panel's size, so collapsing it shrinks the space the host
            // gives it.
            Size = UcTafsil1.Size;
        }

        public void UCUser_Load(object sender, EventArgs e)
        {
            try
            {
                // Resynchronises the enabled state and size again once the control is loaded.
                Enable = Enable;
                Size = UcTafsil1.Size;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// A mode switch raises CheckedChanged on both the old and the new button. Both refreshes
        /// read the radio states directly, so the last one leaves the panel and title matching the
        /// final state.
        /// </summary>
        public void RBAllCodes_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                RefreshPanel();
                RefreshTitle();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void RBFromCode_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                RefreshPanel();
                RefreshTitle();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void TXTSpecialCode_GotFocus(object sender, EventArgs e)
        {
            TXTSpecialCode.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocused;
        }

        public void TXTSpecialCode_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter moves focus on to the next control, as Tab would.
            if (e.KeyCode == Keys.Return)
                SendKeys.Send("{Tab}");
        }

        public void TXTSpecialCode_LostFocus(object sender, EventArgs e)
        {
            TXTSpecialCode.BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;
        }

        public void TXTSpecialCode_TextChanged(object sender, EventArgs e)
        {
            // Keeps the header summary in step with each keystroke in specific mode.
            RefreshTitle();
        }

        public void RBSpecialCode_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                RefreshPanel();
                RefreshTitle();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public void RBFromCode_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter on the range option moves straight into the start code box.
            if (e.KeyCode == Keys.Return)
            {
                TXTCode1.Focus();
            }
        }

        public void RBSpecialCode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                TXTSpecialCode.Focus();
            }
        }
    }
}
