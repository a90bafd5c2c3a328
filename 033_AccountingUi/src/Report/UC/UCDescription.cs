/*
 * Provides a text filter for reports inside a collapsible UcHesabSelect1 panel. The user types
 * text and picks one of four match positions, and Description turns them into a pattern with %
 * wildcards. Every edit, search-type change, expand and collapse re-runs the Enable setter. That
 * setter copies the panel's Expand state into _Enable and rewrites the second header line from
 * Title, the search type and the text. Callers read Description, which is empty while the control
 * is hidden or collapsed.
 */
using System;
using System.Windows.Forms;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace AccountingUi.Report.UC
{
    public partial class UCDescription : IHasContext
    {
        private bool _Enable;
        private string _contextGuid;
        /// <summary>
        /// This is a default only; the getter replaces it with the combo's current index on each
        /// read.
        /// </summary>
        private ENStringSearchPosition _SearchType = ENStringSearchPosition.Contain;

        public UCDescription()
        {
            try
            {
                InitializeComponent();
                UcHesabSelect1.MainPanel.Controls.Add(PanelDescriptionMai);
                PanelDescriptionMai.Top = 0;
                // Selects the third of the four items at startup; SearchType reads this index as
                // the enum value.
                CMDSearch.SelectedIndex = 2;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public string Title
        {
            get
            {
                try
                {
                    // Falls back to a fixed title when the header is empty.
                    return UcHesabSelect1.HeaderText != "" ? UcHesabSelect1.HeaderText : "شرح";
                }
                catch (Exception)
                {
                    return "شرح";
                }
            }
            set
            {
                try
                {
                    UcHesabSelect1.HeaderText = value;
                    // LBLTitle gets the title with a trailing colon, matching the designer's
                    // default text.
                    LBLTitle.Text = value + " : ";
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        public ENStringSearchPosition SearchType
        {
            get
            {
                try
                {
                    // The cast assumes the combo items are listed in the same order as the enum's
                    // underlying values; if reading throws, the last stored value is returned.
                    _SearchType = (ENStringSearchPosition)CMDSearch.SelectedIndex;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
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
                try
                {
                    // A hidden or collapsed control means no filter, given as an empty string.
                    if (!Visible || !Enable)
                    {
                        return "";
                    }
                    // With text abc: Start gives %abc, Finish abc%, Contain %abc% and Match abc
                    // unchanged.
                    switch (SearchType)
                    {
                        case ENStringSearchPosition.Start:
                            return "%" + TXTDescription.Text;
                        case ENStringSearchPosition.Finish:
                            return TXTDescription.Text + "%";
                        case ENStringSearchPosition.Contain:
                            return "%" + TXTDescription.Text + "%";
                        case ENStringSearchPosition.Match:
                            return TXTDescription.Text;
                    }
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
                // Reached only for a search type outside the four cases or after a logged
                // exception: empty when enabled, a lone % otherwise.
                if (Enable)
                {
                    return "";
                }
                return "%";
            }
            set
            {
                try
                {
                    // %% is what Contain produces for an empty box, so writing it back leaves the
                    // box as it is; any other value, % signs included, goes in verbatim.
                    if (value == "%%")
                    {
                        return;
                    }
                    TXTDescription.Text = value;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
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
                try
                {
                    // The assigned value is ignored; the state always follows the panel's Expand,
                    // so Enable = Enable only refreshes the header.
                    _Enable = UcHesabSelect1.Expand;
                    if (_Enable)
                    {
                        // Each branch builds the header from Title and the quoted text; a search
                        // type outside these four leaves the header unchanged.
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
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        public void UcHesabSelect1_OnExpand()
        {
            // The designer wires this handler to both the expand and collapse events.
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
                    _contextGuid = value;
                    // Forwarded to the panel as given, including null or empty.
                    UcHesabSelect1.ContextGuid = ContextGuid;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }
    }
}
