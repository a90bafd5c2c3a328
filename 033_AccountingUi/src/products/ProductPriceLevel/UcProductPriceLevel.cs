/*
 * Shows active product price levels in a read-only grid, lets the user tick rows, and reports the
 * Guids of the ticked rows through SelectedGuidList. InitAsync loads the data off the UI thread
 * and waits until the control has a window handle. It then binds the list sorted by Ordinal and
 * ticks the rows whose Guid is in the given selection. The binding source's CurrentChanged handler
 * keeps Current pointing at the focused row's business object. The mouse-click and Space-key
 * handlers toggle that object's IsChecked when the focused cell is in the check column, painting
 * the row light blue when ticked and white when not. Exceptions are logged and not rethrown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Settings;

using EntityCache.Business.Products;
using FormCustom;
using FormCustom.Cache;
using FormCustom.Forms;
using PacketParser.Entities;
using PacketParser.Filters;


namespace AccountingUi.Products.ProductPriceLevel
{
    public partial class UcProductPriceLevel : UserControl
    {
        /// <summary>
        /// لیست کد های انتخاب شده
        /// </summary>
        public List<Guid> SelectedGuidList
        {
            // Scans every grid row and collects the hidden Guid column of each row whose check
            // cell is true. It returns an empty list when the grid has no rows or the control is
            // disposed, but null when rows exist and none is ticked, so callers must handle both
            // results. After a logged exception it returns whatever was gathered so far.
            get
            {
                var guidList = new List<Guid>();
                try
                {
                    if (DGrid.RowCount <= 0 || IsDisposed) return guidList;

                    for (var index = 0; index <= DGrid.RowCount - 1; index++)
                        if ((bool)DGrid[dgIsChecked.Index, index].Value)
                            guidList.Add((Guid)DGrid[dgGuid.Index, index].Value);

                    if (guidList == null || guidList.Any() == false) return null;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }

                return guidList;
            }
        }

        public string ContextGuid { get; private set; }

        public async Task InitAsync(string contextGuid, List<Guid> selectedGuids, CancellationToken token)
        {
            try
            {
                ContextGuid = contextGuid;

                // Each await can outlive the hosting form, so the form's presence, its disposal
                // and cancellation are checked again after every asynchronous step before any
                // control is touched.
                if (FindForm() == null || FindForm().IsDisposed || token.IsCancellationRequested) return;

                var _filter = new ProductPriceLevelFilter() { Status = true };
                // Only price levels whose Status is true are requested.
                var _listData = await ProductPriceLevelBusiness.GetAllAsync(ContextGuid, default(EnSystem), _filter, token);
                if (FindForm() == null || FindForm().IsDisposed || token.IsCancellationRequested) return;

                //این قسمت را با این بررسی نوشتم چون ترد جدا دارد و تا است که کد از حلقه بیرون بیاید الکی منتظر است 
                while (!IsHandleCreated)
                {
                    // BeginInvoke needs a window handle, so the method polls every 100 ms until
                    // one exists. It exits if the form goes away or the token is cancelled.
                    await Task.Delay(100);
                    if (FindForm() == null || FindForm().IsDisposed || token.IsCancellationRequested) return;
                }



                if (FindForm() == null || FindForm().IsDisposed || token.IsCancellationRequested) return;

                // Binding and cell edits run on the UI thread through the form's BeginInvoke, and
                // InitAsync returns without waiting for this work to finish.
                FindForm().BeginInvoke(new Action(() =>
                {
                    if (FindForm() == null || FindForm().IsDisposed || token.IsCancellationRequested) return;
                    try
                    {
                        DGrid.Initialize(ApllicationSettings.APPSettings.Font);
                        
                        // Rows are bound in ascending Ordinal order. If the loaded list is null,
                        // the data source becomes null and the grid is empty.
                        PriceLevelBindingSource.DataSource =
                            _listData?.OrderBy(q => q.Ordinal)?.ToSortableBindingList(token);

                        // Without a preselection, the rows keep whatever check state the loaded
                        // objects already carry.
                        if (selectedGuids?.Any() != true) return;

                        // Each selected Guid is compared with every row, so a Guid missing from
                        // the loaded list is ignored. For example, 3 selected Guids and 10 rows
                        // make 30 comparisons.
                        foreach (var guid in selectedGuids)
                            for (var i = 0; i <= DGrid.RowCount - 1; i++)
                                if (guid == (Guid)DGrid[dgGuid.Index, i].Value)
                                {
                                    DGrid[dgIsChecked.Index, i].Value = true;
                                    DGrid.Rows[i].DefaultCellStyle.BackColor = Color.LightBlue;
                                }
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Holds the business object under the binding source's current row, and the click and key
        /// handlers toggle its IsChecked.
        /// </summary>
        public ProductPriceLevelBusiness Current { get; private set; }

        #region Constructor

        public UcProductPriceLevel()
        {
            try
            {
                InitializeComponent();
                this.Transelate();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion

        #region Events

        private void DGrid_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                // Right clicks, and clicks outside the check column, leave the selection
                // unchanged.
                if (Current == null || e.Button == MouseButtons.Right) return;
                if (DGrid?.CurrentCell == null || DGrid?.CurrentRow == null || DGrid?.CurrentCell.ColumnIndex != dgIsChecked.Index) return;

                // The toggle is applied to the bound object rather than to the read-only cell, and
                // the row colour mirrors the new state.
                Current.IsChecked = !Current.IsChecked;
                DGrid.CurrentRow.DefaultCellStyle.BackColor = Current.IsChecked ? Color.LightBlue : Color.White;
            }
            catch (Exception ex)
            {

                WebErrorLog.Instance.StartLog(ex);
            }

        }

        private void PriceLevelBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                Current = (ProductPriceLevelBusiness)PriceLevelBindingSource.Current;

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

        }

        private void DGrid_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Only the Space key toggles, with the same checks and effect as a left click on
                // the check column.
                if (e.KeyCode != Keys.Space) return;
                if (Current == null || DGrid?.CurrentCell == null || DGrid?.CurrentRow == null || DGrid?.CurrentCell.ColumnIndex != dgIsChecked.Index) return;

                Current.IsChecked = !Current.IsChecked;
                DGrid.CurrentRow.DefaultCellStyle.BackColor = Current.IsChecked ? Color.LightBlue : Color.White;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }



        }
        #endregion

    }
}
