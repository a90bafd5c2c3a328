/*
 * Holds two check-box filters, SanadAffective and KardexAffective, in a collapsible panel;
 * collapsing the panel disables both and expanding enables them.
 */
using System;
using System.Windows.Forms;
using PacketParser.Entities.Interfaces;

namespace AccountingUi.Report.UC
{
    public partial class UcOrderStatus : UserControl, IHasContext
    {
        private bool _enable = true;

        public string ContextGuid { get; set; }

        /// <summary>
        /// Null means the control is disabled; setting null unchecks the box.
        /// </summary>
        public bool? SanadAffective
        {
            get
            {
                if (!_enable) return null;
                return chbSanadAffective.Checked;
            }
            set
            {
                chbSanadAffective.Checked = value.GetValueOrDefault();
            }
        }

        public bool? KardexAffective
        {
            get
            {
                if (!_enable) return null;
                return chbKardexAffective.Checked;
            }
            set
            {
                chbKardexAffective.Checked = value.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Keeps panel and flag in step: enabling expands the panel and clears the second header
        /// text, disabling collapses it and labels it.
        /// </summary>
        public bool Enable
        {
            get => _enable;
            set
            {
                _enable = value;
                if (_enable)
                {
                    UcPane1.Expand = true;
                    UcPane1.HeaderText2 = "";
                    return;
                }
                UcPane1.Expand = false;
                UcPane1.HeaderText2 = "غیر فعال";
            }
        }

        public UcOrderStatus()
        {
            InitializeComponent();
        }

        private void UcPane1_Resize(object sender, EventArgs e)
        {
            Size = UcPane1.Size;
        }

        /// <summary>
        /// Collapsing or expanding the panel by hand goes through Enable, so the flag follows the
        /// panel.
        /// </summary>
        public void UcPane1_OnCollapse()
        {
            Enable = false;
        }

        public void UcPane1_OnExpand()
        {
            Enable = true;
        }
    }
}
