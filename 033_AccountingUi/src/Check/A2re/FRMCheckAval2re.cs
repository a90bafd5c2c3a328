/*
 * Shows the opening-balance cheques of the period on two tabbed grids: received cheques on one and
 * issued cheques on the other. On form Load, both cheque lists are fetched, only entries flagged
 * Aval2re are kept, each is mapped to a display Row, and the result is bound to its grid. Received
 * cheques are sorted by Date but show DateSh. Issued cheques are sorted by DateSaresid and show it
 * converted through MiladiToCalendar. Any failure is logged and the grids are left as they were.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business;
using FormCustom;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.Check.A2re
{
    /// <summary>
    /// The opening cheques of the period (اسناد دریافتنی و پرداختنی ابتدای دوره): the received cheques and the
    /// issued cheques brought into this fiscal year as opening balances (Aval2re), each on its own page with
    /// number, bank, party, due date, amount and state.
    /// </summary>
    public class FRMCheckAval2re : AccountingBaseForm
    {
        private readonly DataGridView DGridReception;
        private readonly DataGridView DGridPardakht;

        public FRMCheckAval2re(string contextGuid, IMenuAccess menu) : base(contextGuid)
        {
            Access = menu;
            ListFormParts.SetLook(this, "اسناد دریافتنی و پرداختنی ابتدای دوره", 900, 500, centerParent: false);
            DGridReception = ListFormParts.NewGrid();
            DGridPardakht = ListFormParts.NewGrid();
            var tabs = new TabControl { Dock = DockStyle.Fill, RightToLeftLayout = true };
            tabs.TabPages.Add(NewPage("اسناد دریافتنی", DGridReception));
            tabs.TabPages.Add(NewPage("اسناد پرداختنی", DGridPardakht));
            Controls.Add(tabs);
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
            // The data is fetched only after the form loads, not in the constructor. The async
            // lambda relies on LoadDataAsync catching its own exceptions.
            Load += async (s, e) => await LoadDataAsync();
        }

        public IMenuAccess Access { get; }

        private static TabPage NewPage(string title, Control grid)
        {
            var page = new TabPage(PacketParser.Utilities.GetTranslate(title));
            page.Controls.Add(grid);
            return page;
        }

        private async Task LoadDataAsync()
        {
            try
            {
                // Both calls pass a new, default filter, and the second fetch starts only after
                // the first finishes.
                var received = await ReceptionCheckBusiness.GetAllAsync(ContextGuid, new ReceptionChequeFilter());
                var issued = await PardakhtCheckShBusiness.GetAllAsync(ContextGuid, new PardakhtChequeFilter());
                // If the form was closed during the awaits, nothing is bound to its disposed
                // grids.
                if (IsDisposed)
                    return;
                // A null result binds an empty list. ToList is needed because a DataGridView
                // cannot bind a plain IEnumerable, only a list.
                DGridReception.DataSource = (received ?? Enumerable.Empty<ReceptionCheckReportBusiness>())
                    .Where(q => q.Aval2re)
                    .OrderBy(q => q.Date)
                    .Select(q => new Row
                    {
                        Number = q.Number,
                        Bank = q.BankName,
                        Party = q.TafsilName,
                        DueDate = q.DateSh,
                        Price = q.Price,
                        State = PacketParser.Utilities.GetDisplay(q.Status),
                        Description = q.Description
                    })
                    .ToList();
                DGridPardakht.DataSource = (issued ?? Enumerable.Empty<PardakhtCheckShReportBusiness>())
                    .Where(q => q.Aval2re)
                    .OrderBy(q => q.DateSaresid)
                    .Select(q => new Row
                    {
                        Number = q.Number,
                        Bank = q.BankName,
                        Party = q.TafsilName,
                        DueDate = PacketParser.Utilities.MiladiToCalendar(q.DateSaresid),
                        Price = q.Price,
                        State = PacketParser.Utilities.GetDisplay(q.Status),
                        Description = q.Description
                    })
                    .ToList();
            }
            catch (Exception ex)
            {
                // The exception is logged with an empty message, and the user sees no error.
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Both grids share this shape. When the grid generates its columns from the bound type,
        /// the headers come from the DisplayName attributes.
        /// </summary>
        private sealed class Row
        {
            [DisplayName("شماره چک")] public string Number { get; set; }
            [DisplayName("بانک")] public string Bank { get; set; }
            [DisplayName("طرف حساب")] public string Party { get; set; }
            [DisplayName("سررسید")] public string DueDate { get; set; }
            [DisplayName("مبلغ")] public decimal Price { get; set; }
            [DisplayName("وضعیت")] public string State { get; set; }
            [DisplayName("توضیحات")] public string Description { get; set; }
        }
    }
}
