/*
 * A collapsible picker for the section whose logs a report should cover. The combo box's text is
 * turned into a numeric section code, and the code reads "0" whenever the control is disabled.
 * Enabled state comes from UcPane1.Expand, but it is cached only when Enable is reassigned. The
 * pane collapse handler and the combo selection handler both reassign it to refresh the cache and
 * the header text.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser;
using PacketParser.Entities.Interfaces;

namespace AccountingUi.Report.UC
{
    public partial class UCLogSection : UserControl, IHasContext
    {
        public UCLogSection()
        {
            InitializeComponent();
            this.UcPane1.MainPanel.Controls.Add(this.PanelLogSection);
            this.PanelLogSection.Top = 0;
            Enable = Enable;
        }

        private bool _Enable = false;
        /// <summary>
        /// Holds the last mapped code. If the combo text matches no case, the getter returns
        /// whatever this already holds, which may be a value set through the setter or null.
        /// </summary>
        private string _LogSection;

        public string LSection
        {
            get
            {
                // Each combo item maps to a fixed number. For example, after UCUser_Load selects
                // index 1, the second item, the getter returns "3".
                switch (CMBLogSection.Text)
                {
                    case "سند دریافت":
                    {
                        _LogSection = "1";
                        break;
                    }

                    case "سند پرداخت":
                    {
                        _LogSection = "2";
                        break;
                    }

                    case "فاکتور خرید":
                    {
                        _LogSection = "4";
                        break;
                    }

                    case "فاکتور فروش":
                    {
                        _LogSection = "3";
                        break;
                    }

                    case "فاکتور برگشت از خرید":
                    {
                        _LogSection = "7";
                        break;
                    }

                    case "فاکتور برگشت از فروش":
                    {
                        _LogSection = "8";
                        break;
                    }

                    case "سند حسابداری":
                    {
                        _LogSection = "50";
                        break;
                    }

                    case "چک دریافتنی":
                    {
                        _LogSection = "60";
                        break;
                    }

                    case "اشخاص":
                    {
                        _LogSection = "200";
                        break;
                    }
                }

                // The check uses the cached Enable flag, not the live pane state, so it is only as
                // current as the last Enable assignment.
                if (Enable == false)
                    _LogSection = "0";
                return _LogSection;
            }

            // A stored value survives only until the next read whose combo text matches a case, or
            // until a read while disabled, which forces "0".
            set => _LogSection = value;
        }

        public bool Enable
        {
            get => _Enable;
            set
            {
                // As in the other report filters, the assigned value is ignored and the pane's
                // Expand state decides. The header then shows either the chosen section or the
                // disabled text.
                _Enable = UcPane1.Expand;
                if (_Enable == true)
                {
                    try
                    {
                        UcPane1.HeaderText2 = Utilities.GetTranslate("بخش '") + CMBLogSection.Text + "'";
                    }
                    catch (Exception)
                    {
                        UcPane1.HeaderText2 = Utilities.GetTranslate("بخش '") + CMBLogSection.Text + "'";
                    }
                }
                else
                {
                    UcPane1.HeaderText2 = Utilities.GetTranslate("غیر فعال");
                }
            }
        }

        public void UcPane1_OnCollapse()
        {
            // Reassigning Enable re-reads the pane's Expand state after a collapse, so LSection
            // and the header stop reporting the old state.
            Enable = Enable;
        }

        public void UcPane1_Resize(object sender, EventArgs e)
        {
            Size = UcPane1.Size;
        }

        public void CMBUser_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Refreshes the header so it names the newly selected section.
            Enable = Enable;
        }

        public void UCUser_Load(object sender, EventArgs e)
        {
            Enable = Enable;
            Size = UcPane1.Size;
            // Selects the second combo item by default, which maps to "3" in LSection and raises
            // SelectedIndexChanged to update the header.
            CMBLogSection.SelectedIndex = 1;
        }

        public string ContextGuid
        {
            get => _contextGuid;
            set
            {
                _contextGuid = value;
                // Only the pane receives the context here, because this control has no code boxes.
                UcPane1.ContextGuid = ContextGuid;
            }
        }

        private string _contextGuid;
    }
}
