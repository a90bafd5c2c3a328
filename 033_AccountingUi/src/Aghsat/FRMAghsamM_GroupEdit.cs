/*
 * Edits the instalments of one group in a grid and saves only what changed. LoadDataAsync, run on
 * Load, wraps each instalment in a Row that keeps the business object in Item and marks whether it
 * was received. The grid is bound to a BindingList over _rows, so cell edits land in those same
 * Row objects. The DataBindingComplete handler limits editing to the due date, amount and
 * description and locks received rows. SaveAsync copies changed rows back into their items, saves
 * each, and updates the group's sum before closing with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business.Accounting.Aghsat;
using FormCustom;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Records.Aghsat;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Aghsat
{
    /// <summary>
    /// The instalments of one group, one by one: the due date, amount and description of each row can be
    /// changed (a received instalment stays as it is); "ثبت" saves the changed rows, recounts the group's sum
    /// and closes with OK. Written from its callers (frmInstallmentDialog, frmOrderRemainManager).
    /// </summary>
    public class FRMAghsamM_GroupEdit : AccountingBaseForm
    {
        /// <summary>
        /// Guid.Empty when no record or group is given; the load then asks for the instalments of
        /// Guid.Empty.
        /// </summary>
        private readonly Guid _groupGuid;
        private readonly DataGridView DGrid;
        /// <summary>
        /// Starts empty, so SaveAsync has no rows to save if loading failed.
        /// </summary>
        private List<Row> _rows = new List<Row>();

        public IMenuAccess Access { get; }

        public FRMAghsamM_GroupEdit(string contextGuid, AghsatMRecord record, IMenuAccess access) : base(contextGuid)
        {
            _groupGuid = record?.GroupGuid ?? Guid.Empty;
            Access = access;
            DGrid = ListFormParts.NewGrid();
            DGrid.ReadOnly = false;
            // Runs after each binding, so the column and row locks are set again whenever
            // DataSource changes.
            DGrid.DataBindingComplete += (s, e) =>
            {
                foreach (DataGridViewColumn c in DGrid.Columns)
                    c.ReadOnly = c.Name != nameof(Row.DateSarResid) && c.Name != nameof(Row.Price) && c.Name != nameof(Row.Description);
                // The Item column holds the business object and is hidden.
                if (DGrid.Columns[nameof(Row.Item)] is DataGridViewColumn item) item.Visible = false;
                foreach (DataGridViewRow r in DGrid.Rows)
                    if (r.DataBoundItem is Row row && row.Received) r.ReadOnly = true;
            };
            var buttons = ListFormParts.NewButtonBar();
            var btnSave = ListFormParts.NewButton("ثبت");
            var btnCancel = ListFormParts.NewButton("انصراف");
            btnSave.Click += async (s, e) => await SaveAsync();
            btnCancel.Click += (s, e) => Close();
            buttons.Controls.AddRange(new Control[] { btnSave, btnCancel });
            Controls.Add(DGrid);
            Controls.Add(buttons);
            ListFormParts.SetLook(this, "ویرایش اقساط", 760, 480);
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
            Load += async (s, e) => await LoadDataAsync();
        }

        private async Task LoadDataAsync()
        {
            try
            {
                var list = await AghsatMBusiness.GetAllByGroupGuidAsync(ContextGuid, _groupGuid);
                if (IsDisposed) return;
                // Rows are ordered by due date. Received is true when any amount has been received
                // or the state says received, and such rows can be neither edited nor saved.
                _rows = (list ?? Enumerable.Empty<AghsatMBusiness>())
                    .OrderBy(q => q.DateSarResid)
                    .Select(q => new Row
                    {
                        Item = q,
                        Number = q.Id2,
                        DateSarResid = q.DateSarResid,
                        Price = q.Price,
                        Description = q.Description,
                        Received = q.ReceptionSum > 0 || q.AghsatStatus == EnAghsatMStatus.Recieved
                    })
                    .ToList();
                // A BindingList over the same _rows list, so edits in the grid change the Row
                // objects that SaveAsync reads.
                DGrid.DataSource = new BindingList<Row>(_rows);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task SaveAsync()
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // Commits the cell still being edited so its value reaches the Row before the
                // comparison.
                DGrid.EndEdit();
                foreach (var row in _rows.Where(q => !q.Received))
                {
                    var item = row.Item;
                    // Rows equal to their item in all three fields are skipped, so an untouched
                    // grid saves no instalment.
                    if (item.DateSarResid == row.DateSarResid && item.Price == row.Price && item.Description == row.Description)
                        continue;
                    // The item is changed in memory before its save; if the save fails, the object
                    // already holds the new values.
                    item.DateSarResid = row.DateSarResid;
                    item.Price = row.Price;
                    item.Description = row.Description;
                    res.AddReturnedValue(await item.SaveAsync(system));
                    if (res.HasError) return;
                }
                // The group's sum is updated even when no row changed; a group that is not found
                // is skipped without an error.
                var group = await AghsatM_GroupBusiness.GetAsync(ContextGuid, _groupGuid);
                if (group != null)
                    res.AddReturnedValue(await group.UpdateSumAsync());
                if (res.HasError) return;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (res.HasError) await this.ShowReturnedSavedFuncInfoAsync(res);
            }
        }

        private sealed class Row
        {
            public AghsatMBusiness Item { get; set; }
            [DisplayName("شماره")] public int Number { get; set; }
            [DisplayName("سررسید")] public DateTime DateSarResid { get; set; }
            [DisplayName("مبلغ")] public decimal Price { get; set; }
            [DisplayName("شرح")] public string Description { get; set; }
            [DisplayName("دریافت شده")] public bool Received { get; set; }
        }
    }
}
