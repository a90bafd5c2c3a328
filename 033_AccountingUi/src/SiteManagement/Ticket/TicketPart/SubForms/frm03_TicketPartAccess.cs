/*
 * Lets the user tick which other active ticket parts are valid for the part being edited, and
 * stores the ticked identifiers in that part's MetaData. LoadDataAsync fetches the active parts
 * with full names and drops the edited part. It then binds the rest on the UI thread, sorted by
 * FullName, and calls Hightlight to mark rows already listed in ValidPartGuidList. A click or the
 * Space key on the check column flips IsChecked on the current item, which the binding source's
 * CurrentChanged keeps in CurrentTicket. FetchDataAsync later writes the ticked identifiers back
 * to the part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Tickets;
using AccountingDal.Settings;
using FormCustom;
using FormCustom.Cache;
using PacketParser.Entities;
using PacketParser.Filters.Global;
using System.Drawing;

namespace AccountingUi.SiteManagement.Ticket.TicketPart.SubForms
{
    public partial class frm03_TicketPartAccess : frmTicketPartBaseForm
    {
        /// <summary>
        /// The base form receives contextGuid, and LoadDataAsync reads it back as ContextGuid. An
        /// exception during setup is logged and not rethrown, so construction still completes.
        /// </summary>
        public frm03_TicketPartAccess(string contextGuid, TicketPartBusiness part)
            : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                TicketPart = part;
                DGrid.Initialize(ApllicationSettings.APPSettings.Font, isEditable: true);
            }
            catch (Exception ex)
            {
               WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Set only by the CurrentChanged handler, and both toggle handlers act on this item.
        /// </summary>
        public TicketPartBusiness CurrentTicket { get; private set; }
        /// <summary>
        /// Null until a load has assigned it. FetchDataAsync reads the IsChecked flags from the
        /// items in this sequence.
        /// </summary>
        IEnumerable<TicketPartBusiness> list;
        public override async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                list = await TicketPartBusiness.GetAllAsync(contextGuid: ContextGuid, filter: new TicketPartFilter
                {
                    Status = true,
                    IsLoadFullName = true,
                }, token);

                // Where is lazy, so this exclusion is applied again each time the sequence is
                // enumerated. A null result from the fetch stays null.
                list = list?.Where(q => q.Guid != TicketPart.Guid);
                if (IsDisposed || token.IsCancellationRequested) return;

                // تا زمانی که Handle فرم ساخته نشده است صبر کن
                while (!this.IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;

                // اجرای UI
                this.BeginInvoke(new Action(() =>
                {
                    // The delegate is queued and may run after the form was closed, so the checks
                    // are repeated here.
                    if (IsDisposed || token.IsCancellationRequested) return;
                    try
                    {
                        // Sorting happens before binding. Assigning the DataSource also moves the
                        // binding source's current item, which raises CurrentChanged.
                        TicketPartBindingSource.DataSource =
                            list?.OrderBy(q => q.FullName).ToSortableBindingList(token);
                        // Runs after binding, so the grid rows it scans already exist.
                        Hightlight(token);
                    }
                    catch (Exception e)
                    {
                        WebErrorLog.Instance.StartLog(e);
                    }
                }));
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
        }


        public override Task FetchDataAsync(CancellationToken token)
        {
            try
            {
                if (list == null)
                    return Task.CompletedTask;
                TicketPart.MetaData ??= new();
                TicketPart.MetaData.ValidPartGuidList ??= [];

                // Example: with three parts loaded and two ticked, the stored list holds exactly
                // those two Guids, replacing the previous list.
                TicketPart.MetaData.ValidPartGuidList = list?.Where(q => q.IsChecked).Select(q => q.Guid).ToList();
                // When nothing is ticked, the whole settings object is cleared, not just the
                // identifier list. A list not loaded yet (or whose load failed) returns above and
                // keeps the stored settings.
                if (TicketPart.MetaData?.ValidPartGuidList?.Any() != true)
                    TicketPart.MetaData = null;
            }
            catch (Exception ex)
            {
               WebErrorLog.Instance.StartLog(ex);
            }

            return Task.CompletedTask;
        }

        private void Hightlight(CancellationToken token)
        {
            try
            {
                // With nothing stored, no row is marked and no row colour changes.
                if (this.TicketPart?.MetaData?.ValidPartGuidList?.Any() != true)
                    return;

                // Every row is scanned once for each stored Guid. A stored Guid with no row, such
                // as the edited part's own Guid, marks nothing.
                foreach (var guid in TicketPart.MetaData?.ValidPartGuidList)
                {
                    for (int rowIndex = 0; rowIndex < DGrid.RowCount; rowIndex++)
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;

                        // بررسی وجود سلول و مقدار داخلش
                        if (DGrid[dgGuid.Index, rowIndex] == null)
                            continue;
                        if (DGrid[dgGuid.Index, rowIndex].Value == null)
                            continue;

                        // مقایسه گوید مطمئن
                        if ((Guid)DGrid[dgGuid.Index, rowIndex].Value != guid)
                            continue;

                        // Uses the same light blue that the toggle handlers apply, so preloaded
                        // rows and newly ticked rows look alike.
                        DGrid[dgIsChecked.Index, rowIndex].Value = true;
                        DGrid.Rows[rowIndex].DefaultCellStyle.BackColor = Color.LightBlue;
                    }
                }
            }
            catch (Exception ex)
            {
               WebErrorLog.Instance.StartLog(ex);
            }
        }

        private bool _isDisposed;
        private CancellationTokenSource _loadDataToken;

        protected override void Dispose(bool disposing)
        {
            try
            {
                // The flag makes repeat calls return at once. The FormClosed handler calls
                // Dispose, and the framework may call it again afterwards.
                if (_isDisposed)
                    return;

                _isDisposed = true;
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
               WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Hides the base property, so code that calls through this type sees true as soon as
        /// Dispose has started here.
        /// </summary>
        public new bool IsDisposed => _isDisposed || base.IsDisposed;

        private void frm01_ProductPublicInfo_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private void DGrid_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Only the Space key on the check column toggles a row; every other key falls
                // through to the grid.
                if (e.KeyCode != Keys.Space) return;

                if (CurrentTicket == null) return;
                if (DGrid?.CurrentCell == null || DGrid?.CurrentRow == null) return;
                if (DGrid?.CurrentCell?.ColumnIndex != dgIsChecked.Index) return;

                // Flips the flag on the business object and recolours the row: light blue when
                // ticked, white when not.
                CurrentTicket.IsChecked = !CurrentTicket.IsChecked;
                DGrid!.CurrentRow!.DefaultCellStyle.BackColor = CurrentTicket.IsChecked ? Color.LightBlue : Color.White;
            }
            catch (Exception ex)
            {
               WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void DGrid_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                // Right clicks are ignored. The toggle uses the current cell, which the click has
                // already moved.
                if (CurrentTicket == null || e.Button == MouseButtons.Right) return;
                if (DGrid?.CurrentCell == null || DGrid?.CurrentRow == null) return;
                if (DGrid?.CurrentCell?.ColumnIndex != dgIsChecked.Index) return;


                CurrentTicket.IsChecked = !CurrentTicket.IsChecked;
                DGrid!.CurrentRow!.DefaultCellStyle.BackColor = CurrentTicket.IsChecked ? Color.LightBlue : Color.White;
            }
            catch (Exception ex)
            {
               WebErrorLog.Instance.StartLog(ex);
            }
        }


        private void TicketPartBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // Becomes null when the binding source holds no items, and the toggle handlers
                // then do nothing.
                CurrentTicket = (TicketPartBusiness)TicketPartBindingSource.Current;
            }
            catch (Exception ex)
            {
               WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
