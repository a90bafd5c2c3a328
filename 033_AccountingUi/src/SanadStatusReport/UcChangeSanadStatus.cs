/*
 * A row control that loads the statuses of one document type and writes the chosen status to a set
 * of documents. The constructor builds the check box and status list, and InitAsync fills them on
 * the UI thread from the statuses fetched for the type. SaveAsync then loads each document, sets
 * its status, saves it, and gathers every outcome into one result. InitAsync must run first,
 * because it sets ContextGuid, AsType and the guid list that SaveAsync reads.
 */
using EntityCache.Business;
using EntityCache.Business.Report;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.SanadStatusReport
{
    /// <summary>
    /// One row per document type: a check box titled with the type, and the statuses of that type.
    /// The transfer window reads IsSelected/StatusId; the group status dialog hands the documents'
    /// guids to InitAsync and writes the chosen status to them in SaveAsync.
    /// </summary>
    public class UcChangeSanadStatus : UserControl
    {
        private readonly CheckBox chbSelect;
        private readonly ComboBox cmbStatus;
        private List<Guid> _guids = new List<Guid>();

        public UcChangeSanadStatus()
        {
            chbSelect = new CheckBox { Dock = DockStyle.Right, Width = 200, RightToLeft = RightToLeft.Yes };
            cmbStatus = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name", ValueMember = "Id" };
            // The combo is added first because docking lays out later-added controls first, so the
            // fill control takes the width left beside the check box.
            Controls.Add(cmbStatus);
            Controls.Add(chbSelect);
            Height = 33;
            RightToLeft = RightToLeft.Yes;
        }

        public string ContextGuid { get; private set; }
        public Document AsType { get; private set; }

        public Font TitleFont
        {
            get => chbSelect.Font;
            set => chbSelect.Font = value;
        }

        public bool IsSelected => chbSelect.Checked;

        /// <summary>The chosen status, null when none is chosen.</summary>
        public int? StatusId => cmbStatus.SelectedItem is SanadStatusReportBusiness s ? s.Id : (int?)null;

        public void SetSelect(bool select)
        {
            // Invoke runs the change on the UI thread when the caller is on a worker thread.
            if (InvokeRequired) Invoke(new Action(() => chbSelect.Checked = select));
            else chbSelect.Checked = select;
        }

        public async Task InitAsync(string contextGuid, Document asType, IEnumerable<Guid> guids = null, bool isSelected = false,
            CancellationToken token = default)
        {
            try
            {
                ContextGuid = contextGuid;
                AsType = asType;
                // Empty guids are dropped and null becomes an empty list. For example, three real
                // guids plus one empty guid give a count of 3.
                _guids = guids?.Where(q => q != Guid.Empty).ToList() ?? new List<Guid>();
                var list = (await SanadStatusReportBusiness.GetAllAsync(contextGuid, asType, ENAction.List, true, token))
                    ?.OrderBy(q => q.Id).ToList();
                // Checked after the await so that a cancelled or disposed row never touches its
                // controls.
                if (token.IsCancellationRequested || IsDisposed) return;
                void Fill()
                {
                    // With three documents the title reads as the type's description followed by "
                    // (3)"; with none it is the description alone.
                    chbSelect.Text = asType.GetDescription() + (_guids.Count > 0 ? $" ({_guids.Count})" : "");
                    chbSelect.Checked = isSelected;
                    cmbStatus.DataSource = list;
                }
                if (InvokeRequired) Invoke(new Action(Fill));
                else Fill();
            }
            catch (Exception ex)
            {
                // Failures are only logged, so the caller is not told and the row keeps its
                // earlier contents.
                Log.Error(ex, "");
            }
        }

        /// <summary>The gardesh rows name their type as a short.</summary>
        public Task InitAsync(string contextGuid, short asType, IEnumerable<Guid> guids, bool isSelected = false,
            CancellationToken token = default) => InitAsync(contextGuid, (Document)asType, guids, isSelected, token);

        /// <summary>Sets the chosen status on every document handed to InitAsync, when this row is checked.</summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // An unchecked row, no chosen status, or no documents returns an empty result with
                // no errors.
                if (!IsSelected || StatusId == null || _guids.Count == 0) return res;
                foreach (var guid in _guids)
                {
                    // Cancelling stops the loop but keeps the results gathered so far.
                    if (token.IsCancellationRequested) break;
                    var order = await OrderBusiness.GetAsync(ContextGuid, guid, AsType);
                    if (order == null)
                    {
                        // A missing document adds an error and the loop moves on to the rest.
                        res.AddError(Utilities.GetTranslate("سند یافت نشد") + $" ({AsType.GetDescription()})");
                        continue;
                    }
                    order.StatusId = (short)StatusId.Value;
                    res.AddReturnedValue(await order.SaveAsync(EnSystem.Accounting));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // An exception stops the remaining documents, while earlier saves stay saved.
                res.AddReturnedValue(ex);
            }
            return res;
        }
    }
}
