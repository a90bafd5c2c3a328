using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Report;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Report.UC
{
    /// <summary>
    /// The states (وضعیت) of a document kind to filter a report by: each active state with a check box, those saved
    /// before checked. SelectedItems are the checked states (none when the box is disabled).
    /// </summary>
    public class UcSanadStatusReports : UserControl
    {
        private readonly CheckedListBox LSTStatus;
        private readonly CheckBox CHEnable;

        public UcSanadStatusReports()
        {
            CHEnable = new CheckBox { Text = PacketParser.Utilities.GetTranslate("وضعیت"), Dock = DockStyle.Top, Height = 24, Checked = true };
            LSTStatus = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, DisplayMember = nameof(SanadStatusReportBusiness.Name) };
            CHEnable.CheckedChanged += (s, e) => LSTStatus.Enabled = CHEnable.Checked;
            Controls.Add(LSTStatus);
            Controls.Add(CHEnable);
        }

        public string ContextGuid { get; private set; }

        public bool Enable
        {
            get => CHEnable.Checked;
            set => CHEnable.Checked = value;
        }

        public IEnumerable<SanadStatusReportBusiness> SelectedItems
            => Enable ? LSTStatus.CheckedItems.OfType<SanadStatusReportBusiness>().ToList() : null;

        /// <summary>Lists the active states of the document kind, checking those whose ids are given.</summary>
        public async Task SetContextGuidAsync(string contextGuid, Document asType, List<int> selectedIds)
        {
            try
            {
                ContextGuid = contextGuid;
                var list = (await SanadStatusReportBusiness.GetAllAsync(contextGuid, asType, true))?.OrderBy(q => q.Id).ToList()
                           ?? new List<SanadStatusReportBusiness>();
                if (IsDisposed)
                    return;
                void Bind()
                {
                    LSTStatus.Items.Clear();
                    foreach (var item in list)
                        LSTStatus.Items.Add(item, selectedIds?.Contains(item.Id) == true);
                }
                if (IsHandleCreated && InvokeRequired)
                    BeginInvoke((Action)Bind);
                else
                    Bind();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
