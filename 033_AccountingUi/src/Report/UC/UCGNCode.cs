/*
 * Offers a typed-text filter with four match positions inside a collapsible UcHesabSelect1 panel,
 * and tints the text box while it has focus. Description builds a % wildcard pattern from the text
 * and SearchType. The Enable setter rewrites the panel's second header line whenever the text, the
 * search type or the expand state changes. Unlike UCDescription, nothing here catches exceptions,
 * so failures reach the caller, and a collapsed panel yields a lone % instead of an empty string.
 */
using System;
using System.Windows.Forms;
using AccountingDal.Settings;
using PacketParser.Entities.Interfaces;

namespace AccountingUi.Report.UC
{
    public partial class UCGNCode : IHasContext
    {
        /// <summary>
        /// Holds the last pattern Description built, or a value assigned through its setter.
        /// </summary>
        private string _Description;
        private bool _Enable;
        private string _contextGuid;
        private ENStringSearchPosition _SearchType = ENStringSearchPosition.Contain;

        public UCGNCode()
        {
            InitializeComponent();
            UcHesabSelect1.MainPanel.Controls.Add(PanelDescriptionMai);
            PanelDescriptionMai.Top = 0;
            // Selects the third item at startup; SearchType casts this index to the enum.
            CMDSearch.SelectedIndex = 2;
        }

        public string Title
        {
            get
            {
                try
                {
                    // An empty header falls back to a fixed default title.
                    return UcHesabSelect1.HeaderText != "" ? UcHesabSelect1.HeaderText : "کد گارانتی";
                }
                catch (Exception)
                {
                    return "کد گارانتی";
                }
            }
            set
            {
                UcHesabSelect1.HeaderText = value;
                LBLTitle.Text = value + " : ";
            }
        }

        public ENStringSearchPosition SearchType
        {
            get
            {
                // Re-read from the combo on every get, so a value set through the setter is
                // overwritten by the next read; the cast assumes the item order matches the enum
                // values.
                _SearchType = (ENStringSearchPosition)CMDSearch.SelectedIndex;
                return _SearchType;
            }
            set
            {
                _SearchType = value;
            }
        }

        public string Description
        {
            get
            {
                // With text abc: Contain gives %abc%, Finish abc%, Match abc and Start %abc. Any
                // other type keeps _Description as it was, which is the only way a value assigned
                // to Description comes back while enabled.
                switch (SearchType)
                {
                    case ENStringSearchPosition.Contain:
                        _Description = "%" + TXTDescription.Text + "%";
                        break;
                    case ENStringSearchPosition.Finish:
                        _Description = TXTDescription.Text + "%";
                        break;
                    case ENStringSearchPosition.Match:
                        _Description = TXTDescription.Text;
                        break;
                    case ENStringSearchPosition.Start:
                        _Description = "%" + TXTDescription.Text;
                        break;
                }
                // A collapsed panel gives a lone % wildcard; visibility is not checked here.
                if (!Enable)
                {
                    _Description = "%";
                }
                return _Description;
            }
            set
            {
                _Description = value;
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
                // Ignores the assigned value and follows the panel's Expand; Enable = Enable in
                // the handlers only refreshes the header text.
                _Enable = UcHesabSelect1.Expand;
                if (_Enable)
                {
                    if (SearchType == ENStringSearchPosition.Contain)
                    {
                        UcHesabSelect1.HeaderText2 = Title + " شامل   '" + TXTDescription.Text + "' باشد";
                    }
                    else if (SearchType == ENStringSearchPosition.Finish)
                    {
                        UcHesabSelect1.HeaderText2 = Title + " با '" + TXTDescription.Text + "' به پایان برسد";
                    }
                    else if (SearchType == ENStringSearchPosition.Match)
                    {
                        UcHesabSelect1.HeaderText2 = Title + " مساوی '" + TXTDescription.Text + "' باشد";
                    }
                    else if (SearchType == ENStringSearchPosition.Start)
                    {
                        UcHesabSelect1.HeaderText2 = Title + " با '" + TXTDescription.Text + "' شروع شود";
                    }
                }
                else
                {
                    UcHesabSelect1.HeaderText2 = "غیر فعال";
                }
            }
        }

        public void UcHesabSelect1_OnExpand()
        {
            // Also runs on collapse, per the designer wiring.
            Enable = Enable;
        }

        public void UcHesabSelect1_Resized(object sender, EventArgs e)
        {
            Size = UcHesabSelect1.Size;
        }

        public void CMDSearch_SelectedIndexChanged(object sender, EventArgs e)
        {
            Enable = Enable;
        }

        public void TXTDescription_TextChanged(object sender, EventArgs e)
        {
            Enable = Enable;
        }

        public void UCDescription_Load(object sender, EventArgs e)
        {
            Size = UcHesabSelect1.Size;
        }

        public void TXTDescription_Enter(object sender, EventArgs e)
        {
            // Focus colors come from the application settings; Leave restores the unfocused one.
            TXTDescription.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocused;
        }

        public void TXTDescription_Leave(object sender, EventArgs e)
        {
            TXTDescription.BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;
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
                // Forwarded to the panel without checks, null included.
                UcHesabSelect1.ContextGuid = ContextGuid;
            }
        }
    }
}
