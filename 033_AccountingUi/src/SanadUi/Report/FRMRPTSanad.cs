/*
 * Lists the vouchers that a voucher filter returns in a grid, with a count and a total below it.
 * The constructor only builds the grid and the bottom label and makes Escape close the form. The
 * data is fetched once in OnLoad and projected into private Row objects, whose DisplayName
 * attributes become the column headers. The rows are ordered by voucher number and then bound. A
 * failed fetch is logged and leaves both the grid and the label empty.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.SanadUi.Report
{
    /// <summary>
    /// The vouchers the voucher filter finds (گزارش اسناد), by number: date, description, type, state, user and
    /// sum, with the count and the total sum under them.
    /// </summary>
    public class FRMRPTSanad : AccountingBaseForm
    {
        private readonly SanadFilter _filter;
        private readonly DataGridView DGrid;
        private readonly Label LBLSum;

        public IMenuAccess Access { get; }

        public FRMRPTSanad(string contextGuid, SanadFilter filter, IMenuAccess access) : base(contextGuid)
        {
            // A null filter is replaced by an empty SanadFilter, so the report then runs with that
            // filter's defaults.
            _filter = filter ?? new SanadFilter();
            Access = access;
            DGrid = ListFormParts.NewGrid();
            DGrid.DataBindingComplete += (s, e) =>
            {
                // The Sum column can be looked up by name only after binding, so its
                // thousands-separated, no-decimal format is set here rather than in the
                // constructor.
                if (DGrid.Columns[nameof(Row.Sum)] is DataGridViewColumn c)
                    c.DefaultCellStyle.Format = "N0";
            };
            LBLSum = new Label { Dock = DockStyle.Bottom, Height = 30, TextAlign = System.Drawing.ContentAlignment.MiddleRight };
            Controls.Add(DGrid);
            Controls.Add(LBLSum);
            ListFormParts.SetLook(this, "گزارش اسناد", 950, 540);
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Escape)
                    Close();
            };
        }

        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                var list = (await SanadBusiness.GetAllAsync(ContextGuid, _filter))?.ToList();
                // The form may close while the fetch is awaited, so this returns early instead of
                // writing to disposed controls.
                if (IsDisposed || list == null)
                    return;
                // Vouchers without a stored Shamsi date show DateM converted by
                // PacketParser.Calendar.
                DGrid.DataSource = list.OrderBy(q => q.SanadNo)
                    .Select(q => new Row
                    {
                        SanadNo = q.SanadNo, DateSh = string.IsNullOrEmpty(q.DateSh) ? PacketParser.Calendar.MiladiToShamsi(q.DateM) : q.DateSh,
                        Description = q.Description, Type = q.SanadTypeName, State = q.SanadStName, User = q.UserName, Sum = q.Sum
                    })
                    .ToList();
                // The count and the total come from the whole fetched list. For example, three
                // vouchers of 1000, 2500 and 500 show a count of 3 and a total of 4,000.
                LBLSum.Text = PacketParser.Utilities.GetTranslate("تعداد") + ": " + list.Count + "    " +
                              PacketParser.Utilities.GetTranslate("جمع") + ": " + list.Sum(q => q.Sum).ToString("N0");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private sealed class Row
        {
            [DisplayName("شماره سند")] public int SanadNo { get; set; }
            [DisplayName("تاریخ")] public string DateSh { get; set; }
            [DisplayName("شرح")] public string Description { get; set; }
            [DisplayName("نوع سند")] public string Type { get; set; }
            [DisplayName("وضعیت")] public string State { get; set; }
            [DisplayName("کاربر")] public string User { get; set; }
            [DisplayName("مبلغ")] public decimal Sum { get; set; }
        }
    }
}
