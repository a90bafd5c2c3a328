/*
 * Shows two checkboxes inside a collapsible panel and reports their states only while the section
 * is enabled. Expanding or collapsing the panel sets Enable, which sets Expand and the header note
 * to match.
 */
using System;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using PacketParser.Entities.Interfaces;
using static PacketParser.Utilities;
using Serilog;

namespace AccountingUi.Report.UC
{
    public partial class UcOrderStatus : UserControl, IHasContext
    {

        public string ContextGuid { get; set; }
        /// <summary>
        /// Returns null while disabled so callers can skip this filter; assigning null unchecks the
        /// box.
        /// </summary>
        public bool? SanadAffective
        {
            get
            {
                if (!_enable)
                {
                    return null;
                }
                return chbSanadAffective.Checked;
            }
            set => chbSanadAffective.Checked = value ?? false;
        } 
        public bool? KardexAffective
        {
            get
            {
                if (!_enable)
                {
                    return null;
                }
                return chbKardexAffective.Checked;
            }
            set => chbKardexAffective.Checked = value ?? false;
        }

        /// <summary>
        /// Keeps the panel's Expand state and its second header line in step with _enable; when
        /// disabled, the header shows a translated inactive note.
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
                }
                else
                {
                    UcPane1.Expand = false;
                    UcPane1.HeaderText2 = GetTranslate("غیر فعال");
                }
            }
        }
        /// <summary>
        /// Starts true, matching the panel's designer Expand setting, so both values can be read
        /// before any toggle.
        /// </summary>
        bool _enable = true;

        public UcOrderStatus()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Keeps this control the same size as the panel, so collapsing the panel shrinks the
        /// control.
        /// </summary>
        void UcPane1_Resize(object sender, EventArgs e)
        {
            Size = UcPane1.Size;
        }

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
