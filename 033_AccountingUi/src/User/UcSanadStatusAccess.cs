/*
 * Shows and edits one user's per-status document rights in a grid. InitAsync keeps the given or
 * active statuses whose document kind has a rights list in the user's AccessLevel, then waits for
 * the control's window and posts FillGrid to the UI thread, which adds one row per status and tags
 * it with that status. SetData reads each tagged row's five check boxes back into the matching
 * entry of the same list, creating the entry when absent. AccessList is the one mapping from
 * document kind to rights list that every step goes through.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Accounting;
using EntityCache.Business.Report;
using PacketParser;
using PacketParser.Access;
using PacketParser.Access.SanadStatusAccess;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace AccountingUi.SanadStatusReport.UserControls
{
    /// <summary>
    /// What one user may do with the documents in each voucher status: one row per status (of
    /// the document kinds whose access keeps per-status rights), with Add, Edit, Show, Delete and
    /// ChangeStatus. InitAsync reads the user's rights (a status with no stored row shows the
    /// defaults, all allowed); SetData writes the grid back into the user's access.
    /// </summary>
    public class UcSanadStatusAccess : UserControl, IHasContext
    {
        private readonly DataGridView grid;
        private UserAccBusiness _user;
        /// <summary>
        /// The statuses shown, in row order; FillGrid reads it, and SetData relies on the rows'
        /// tags instead.
        /// </summary>
        private List<SanadStatusReportBusiness> _statuses = new List<SanadStatusReportBusiness>();

        public string ContextGuid { get; set; }

        public UcSanadStatusAccess()
        {
            RightToLeft = RightToLeft.Yes;
            grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            };
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "dgDocument", HeaderText = Utilities.GetTranslate("نوع سند"), ReadOnly = true });
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "dgStatus", HeaderText = Utilities.GetTranslate("وضعیت"), ReadOnly = true });
            // The five check box columns are named after the access properties, so SetData can
            // read a cell by the same nameof it writes to.
            grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = nameof(BaseSanadStatusAccess.Add), HeaderText = Utilities.GetTranslate("صدور") });
            grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = nameof(BaseSanadStatusAccess.Edit), HeaderText = Utilities.GetTranslate("ویرایش") });
            grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = nameof(BaseSanadStatusAccess.Show), HeaderText = Utilities.GetTranslate("مشاهده") });
            grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = nameof(BaseSanadStatusAccess.Delete), HeaderText = Utilities.GetTranslate("حذف") });
            grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = nameof(BaseSanadStatusAccess.ChangeStatus), HeaderText = Utilities.GetTranslate("تغییر وضعیت") });
            Controls.Add(grid);
        }

        /// <summary>
        /// Loads the user's rights per status. With no statuses given, the active statuses are
        /// read. The grid is filled on the UI thread once the control has a window.
        /// </summary>
        public async Task InitAsync(string contextGuid, UserAccBusiness user, IEnumerable<SanadStatusReportBusiness> statuses = null, CancellationToken token = default)
        {
            try
            {
                ContextGuid = contextGuid;
                _user = user;
                statuses ??= await SanadStatusReportBusiness.GetAllAsync(contextGuid, null, true, token);
                // A status is dropped when its kind maps to no list or the user's list for it is
                // null; with a null user every status is dropped and the grid stays empty. Rows
                // sort by document kind, then by Id.
                _statuses = statuses?.Where(q => q != null && AccessList(user?.UserAccess, q.AsType, out _) != null)
                    .OrderBy(q => q.AsType).ThenBy(q => q.Id).ToList() ?? new List<SanadStatusReportBusiness>();

                // BeginInvoke needs a window handle, so this polls every 100 ms and gives up
                // without filling once the control is disposed or the token is cancelled.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }
                // BeginInvoke only queues FillGrid on the UI thread, so InitAsync can finish
                // before the rows exist.
                BeginInvoke(new Action(FillGrid));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void FillGrid()
        {
            try
            {
                // Clearing first lets a second InitAsync replace the rows rather than add to them.
                grid.Rows.Clear();
                foreach (var status in _statuses)
                {
                    // A status with no stored entry shows the values of a new
                    // BaseSanadStatusAccess; nothing is added to the user's access until SetData.
                    var access = Find(status) ?? new BaseSanadStatusAccess();
                    // Cell values follow the constructor's column order: document kind name,
                    // status name, then Add, Edit, Show, Delete and ChangeStatus. The Tag is what
                    // SetData uses to find the status again.
                    var index = grid.Rows.Add(status.AsTypeName, status.Name, access.Add, access.Edit, access.Show, access.Delete, access.ChangeStatus);
                    grid.Rows[index].Tag = status;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Writes each row into the user's access of its document kind, adding the status's entry
        /// where the user had none.
        /// </summary>
        public void SetData()
        {
            try
            {
                var level = _user?.UserAccess;
                if (level == null) return;
                // Commits a check box still being edited, otherwise its last click would not yet
                // be in the cell's Value.
                grid.EndEdit();
                foreach (DataGridViewRow row in grid.Rows)
                {
                    if (!(row.Tag is SanadStatusReportBusiness status)) continue;
                    var list = AccessList(level, status.AsType, out var create);
                    if (list == null) continue;
                    // Entries are matched by StatusId; when a list holds several for one status
                    // only the first is updated.
                    var access = list.Cast<BaseSanadStatusAccess>().FirstOrDefault(q => q.StatusId == status.Id);
                    if (access == null)
                    {
                        // create builds the list's own element type, so the IList.Add below
                        // accepts it.
                        access = create();
                        access.StatusId = status.Id;
                        list.Add(access);
                    }
                    // The name is copied from the status on each save, so a renamed status is
                    // stored with its current name.
                    access.StatusName = status.Name;
                    access.Add = IsChecked(row, nameof(BaseSanadStatusAccess.Add));
                    access.Edit = IsChecked(row, nameof(BaseSanadStatusAccess.Edit));
                    access.Show = IsChecked(row, nameof(BaseSanadStatusAccess.Show));
                    access.Delete = IsChecked(row, nameof(BaseSanadStatusAccess.Delete));
                    access.ChangeStatus = IsChecked(row, nameof(BaseSanadStatusAccess.ChangeStatus));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// A null or non-bool cell counts as unchecked.
        /// </summary>
        private static bool IsChecked(DataGridViewRow row, string column) => row.Cells[column].Value is bool b && b;

        private BaseSanadStatusAccess Find(SanadStatusReportBusiness status) =>
            AccessList(_user?.UserAccess, status.AsType, out _)?.Cast<BaseSanadStatusAccess>().FirstOrDefault(q => q.StatusId == status.Id);

        /// <summary>
        /// The user's per-status rights list of the document kind (as the voucher-status lookup
        /// reads them), and how to make a new entry of it; null where the kind keeps none.
        /// </summary>
        private static IList AccessList(AccessLevel level, Document document, out Func<BaseSanadStatusAccess> create)
        {
            // With no level the factory stays null; SetData never reaches it, because a null list
            // is skipped first.
            create = null;
            if (level == null) return null;
            // Kinds not listed here, such as Sanad, have no per-status rights list, so their
            // statuses never appear in the grid.
            switch (document)
            {
                case Document.Reception: return Use(level.Reception?.SanadStatusAccess, out create);
                case Document.Pardakht: return Use(level.Pardakht?.SanadStatusAccess, out create);
                case Document.Sell: return Use(level.Sell?.SanadStatusAccess, out create);
                case Document.Buy: return Use(level.Buy?.SanadStatusAccess, out create);
                case Document.BackBuy: return Use(level.BackBuy?.SanadStatusAccess, out create);
                case Document.BackSell: return Use(level.BackSell?.SanadStatusAccess, out create);
                case Document.PishFactor: return Use(level.PishFacotr?.SanadStatusAccess, out create);
                case Document.PreBuy: return Use(level.PreBuy?.SanadStatusAccess, out create);
                case Document.Zayeat: return Use(level.Zayeat?.SanadStatusAccess, out create);
                case Document.AnbarGardani: return Use(level.AnbarGardani?.SanadStatusAccess, out create);
                case Document.AmaniVorod: return Use(level.AmaniVarede?.SanadStatusAccess, out create);
                case Document.AmaniKhorooj: return Use(level.AmaniSadere?.SanadStatusAccess, out create);
                case Document.Manual: return Use(level.ManualSanad?.SanadStatusAccess, out create);
                case Document.Cheque: return Use(level.Check?.SanadStatusAccess, out create);
                case Document.Resid: return Use(level.Resid?.SanadStatusAccess, out create);
                case Document.SarNakh: return Use(level.SarNakh?.SanadStatusAccess, out create);
                case Document.Tolid: return Use(level.Tolid?.SanadStatusAccess, out create);
                case Document.Ticket: return Use(level.TicketAccess?.SanadStatusAccess, out create);
                default: return null;
            }
        }

        /// <summary>
        /// The generic parameter records the list's element type so the factory makes entries of
        /// that subtype; the list is returned as it is, null included.
        /// </summary>
        private static IList Use<T>(List<T> list, out Func<BaseSanadStatusAccess> create) where T : BaseSanadStatusAccess, new()
        {
            create = () => new T();
            return list;
        }
    }
}
