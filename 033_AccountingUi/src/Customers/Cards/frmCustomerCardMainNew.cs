/*
 * Shows customer cards in a grid and opens the card editor for a new card or the selected one.
 * With an empty customer Guid, the list comes from GetAllAsync with the search text. With a
 * customer Guid, it comes from GetAllByCusGuidAsync, which gets no search text, so typing then
 * reloads the same list. Every load sorts by CardNo and replaces the grid's data source. EditAsync
 * hands a card to frmCustomerCardNew and reloads only when that dialog returns OK, so a cancelled
 * edit leaves the grid as it was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business.Customers;
using FormCustom.Cache;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Customers.Cards
{
    /// <summary>
    /// The customers' cards (کارت های مشتریان): number, name, start and expiry and state; those of one customer where
    /// a customer is given, else all (CusCardBusiness). New (F2) and Edit (F3, or a double click) open the card
    /// window (frmCustomerCardNew); the list reloads after it is saved. The search box narrows by number or name.
    /// </summary>
    public class frmCustomerCardMainNew : CacheBaseForm
    {
        /// <summary>
        /// Guid.Empty means no customer: the list shows all cards and new cards get no customer.
        /// Any other value limits the list to that customer and presets new cards to it.
        /// </summary>
        private readonly Guid _cusGuid;
        private readonly DataGridView DGrid;
        private readonly TextBox TXTSearch;

        public IMenuAccess Access { get; private set; }

        public frmCustomerCardMainNew(string contextGuid, IMenuAccess access, Guid cusGuid) : base(contextGuid)
        {
            Access = access;
            _cusGuid = cusGuid;
            TXTSearch = new TextBox { Dock = DockStyle.Top };
            // Each change of the text starts a full reload.
            TXTSearch.TextChanged += async (s, e) => await LoadDataAsync();
            DGrid = ListFormParts.NewGrid(false);
            DGrid.AddBoundColumn(nameof(CusCardBusiness.CardNo), "شماره کارت");
            DGrid.AddBoundColumn(nameof(CusCardBusiness.CardName), "نام کارت");
            DGrid.AddBoundColumn(nameof(CusCardBusiness.DateStart), "تاریخ شروع");
            DGrid.AddBoundColumn(nameof(CusCardBusiness.DateExpire), "تاریخ انقضا");
            DGrid.AddBoundColumn(nameof(CusCardBusiness.Status), "فعال");
            DGrid.AddBoundColumn(nameof(CusCardBusiness.Description), "توضیحات");
            // RowIndex is -1 for the header row, so double-clicking a header does not open the
            // editor.
            DGrid.CellDoubleClick += async (s, e) => { if (e.RowIndex >= 0) await EditAsync(false); };
            var buttons = ListFormParts.NewButtonBar();
            var btnNew = ListFormParts.NewButton("جدید (F2)");
            var btnEdit = ListFormParts.NewButton("ویرایش (F3)");
            btnNew.Click += async (s, e) => await EditAsync(true);
            btnEdit.Click += async (s, e) => await EditAsync(false);
            buttons.Controls.AddRange(new Control[] { btnNew, btnEdit });
            Controls.Add(DGrid);
            Controls.Add(TXTSearch);
            Controls.Add(buttons);
            ListFormParts.SetLook(this, "کارت های مشتریان", 800, 480, centerParent: false);
            // F2 and F3 are marked handled before the awaited edit so the key goes no further;
            // Escape just closes the form.
            KeyDown += async (s, e) =>
            {
                switch (e.KeyCode)
                {
                    case Keys.F2: e.Handled = true; await EditAsync(true); break;
                    case Keys.F3: e.Handled = true; await EditAsync(false); break;
                    case Keys.Escape: Close(); break;
                }
            };
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            await LoadDataAsync();
        }

        private async Task LoadDataAsync()
        {
            try
            {
                IEnumerable<CusCardBusiness> list = _cusGuid == Guid.Empty
                    ? await CusCardBusiness.GetAllAsync(ContextGuid, TXTSearch.Text, default, null)
                    : await CusCardBusiness.GetAllByCusGuidAsync(ContextGuid, _cusGuid, null);
                // The form may have been closed during the await; in that case the grid is left
                // alone.
                if (IsDisposed) return;
                // A null result shows an empty grid. ToList gives the grid an IList, which
                // DataSource needs for binding; a plain sorted sequence would not bind.
                DGrid.DataSource = (list ?? Enumerable.Empty<CusCardBusiness>()).OrderBy(q => q.CardNo).ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task EditAsync(bool isNew)
        {
            try
            {
                CusCardBusiness card;
                // A new card comes with defaults and the list's customer, or null when none is
                // set. For an edit, the selected row is reloaded by Guid so the editor gets a
                // current copy, with the row itself as the fallback when nothing is returned. With
                // no selected row, nothing opens.
                if (isNew)
                    card = await CusCardBusiness.GenerateNewWithDefaultsAsync(ContextGuid, EnSystem.Accounting,
                        _cusGuid == Guid.Empty ? (Guid?)null : _cusGuid);
                else if (DGrid.CurrentRow?.DataBoundItem is CusCardBusiness row)
                    card = await CusCardBusiness.GetAsync(ContextGuid, row.Guid) ?? row;
                else
                    return;
                // The editor changes the card it is given in place and maps its snapshot back when
                // closed without OK. The using block disposes the editor after the dialog, and the
                // editor's own flag makes that second Dispose return at once.
                using (var frm = new frmCustomerCardNew(ContextGuid, card, Access))
                    if (frm.ShowDialog(this) == DialogResult.OK)
                        await LoadDataAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
