/*
 * Builds a search filter for a serial field: a collapsible header panel hosts a text box and a
 * search-mode combo, and the Description property combines them into a wildcard pattern. Typing,
 * changing the mode, or expanding/collapsing the panel each re-run the Enable setter, which
 * rebuilds the one-line summary in the panel's second header text. The control's size follows the
 * inner panel, so collapsing it shrinks the host.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Windows.Forms;


namespace AccountingUi.Report.UC
{
    public partial class UCSerial : UserControl, IHasContext
    {

        public UCSerial()
        {
            InitializeComponent();
            // Moves the input row into the collapsible panel's body so it hides with it; Top is
            // reset because the designer placed it at y=32 relative to this control.
            UcHesabSelect1.MainPanel.Controls.Add(PanelDescriptionMai);
            PanelDescriptionMai.Top = 0;
            // Setting the index raises SelectedIndexChanged, so the summary header is refreshed
            // once at startup.
            CMDSearch.SelectedIndex = 2;
        }
        public string Title
        {
            get
            {
                try
                {
                    // An empty HeaderText falls back to the translated default label, which is
                    // also returned if reading the header throws.
                    return UcHesabSelect1.HeaderText != "" ? UcHesabSelect1.HeaderText : PacketParser.Utilities.GetTranslate("سریال");
                }
                catch (Exception)
                {
                    return PacketParser.Utilities.GetTranslate("سریال");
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
                // The getter always rereads the combo, so the mode follows the current selection
                // by its index.
                _SearchType = (ENStringSearchPosition)CMDSearch.SelectedIndex;
                return _SearchType;
            }
            set
            {
                _SearchType = (ENStringSearchPosition)CMDSearch.SelectedIndex;
                _SearchType = value;
            }
        }
        private ENStringSearchPosition _SearchType = ENStringSearchPosition.Contain;
        public string Description
        {
            get
            {
                // Example with text "AB": Contain gives "%AB%", Start gives "AB%", Finish gives
                // "%AB", Match gives "AB" unchanged.
                if (SearchType == ENStringSearchPosition.Contain)
                {
                    _Description = "%" + (TXTDescription.Text) + "%";
                }
                else if (SearchType == ENStringSearchPosition.Start)
                {
                    _Description = (TXTDescription.Text) + "%";
                }
                else if (SearchType == ENStringSearchPosition.Match)
                {
                    _Description = (TXTDescription.Text);
                }
                else if (SearchType == ENStringSearchPosition.Finish)
                {
                    _Description = "%" + (TXTDescription.Text);
                }

                // When the panel is collapsed the filter becomes a lone wildcard, overriding
                // whatever pattern was built above.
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
        private string _Description;
        public bool Enable
        {
            get
            {
                return _Enable;
            }
            set
            {
                // The assigned value is not used: the enabled state is taken from whether the
                // inner panel is expanded, so "Enable = Enable" works as a refresh call.
                _Enable = UcHesabSelect1.Expand;
                if (_Enable)
                {
                    // Builds a readable summary from the title, the typed text and the chosen
                    // mode, shown in the panel header.
                    if (SearchType == ENStringSearchPosition.Contain)
                    {

                        UcHesabSelect1.HeaderText2 = Title + PacketParser.Utilities.GetTranslate(" شامل   '") + (TXTDescription.Text) + PacketParser.Utilities.GetTranslate("' باشد");
                    }
                    else if (SearchType == ENStringSearchPosition.Finish)
                    {
                        UcHesabSelect1.HeaderText2 = Title + PacketParser.Utilities.GetTranslate(" با '") + (TXTDescription.Text) + PacketParser.Utilities.GetTranslate("' به پایان برسد");
                    }
                    else if (SearchType == ENStringSearchPosition.Match)
                    {
                        UcHesabSelect1.HeaderText2 = Title + PacketParser.Utilities.GetTranslate(" مساوی '") + (TXTDescription.Text) + PacketParser.Utilities.GetTranslate("' باشد");
                    }
                    else if (SearchType == ENStringSearchPosition.Start)
                    {
                        UcHesabSelect1.HeaderText2 = Title + PacketParser.Utilities.GetTranslate(" با '") + (TXTDescription.Text) + PacketParser.Utilities.GetTranslate("' شروع شود");
                    }
                }
                else
                {
                    // A collapsed panel shows a translated "inactive" note instead of the filter
                    // summary.
                    UcHesabSelect1.HeaderText2 = PacketParser.Utilities.GetTranslate("غیر فعال");
                }
            }
        }
        private bool _Enable = false;

        /// <summary>
        /// Wired to both expand and collapse events, so the summary and enabled state follow every
        /// toggle.
        /// </summary>
        public void UcHesabSelect1_OnExpand()
        {
            Enable = Enable;
        }

        public void UcHesabSelect1_Resized(object sender, EventArgs e)
        {
            // Keeps the host the same size as the inner panel, so the control's height changes
            // when the panel collapses or expands.
            this.Size = UcHesabSelect1.Size;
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
            this.Size = UcHesabSelect1.Size;
        }

        public void TXTDescription_Enter(object sender, EventArgs e)
        {
            // Focus colours come from application settings and are read on each enter and leave.
            TXTDescription.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTBackColorFocused;
        }

        public void TXTDescription_Leave(object sender, EventArgs e)
        {
            TXTDescription.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTColorLosetFocuse;
        }
        private string _contextGuid;

        public string ContextGuid
        {
            get { return _contextGuid; }
            set
            {
                _contextGuid = value;
                // Passes the context on to the inner panel so both share the same value.
                UcHesabSelect1.ContextGuid = ContextGuid;
            }
        }
    }
}
