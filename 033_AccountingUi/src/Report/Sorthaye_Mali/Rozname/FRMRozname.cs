using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using Serilog;

namespace AccountingUi.Report.Sorthaye_Mali.Rozname
{
    /// <summary>
    /// The journal (دفتر روزنامه) between two dates: every voucher line by date and voucher number, with its kol,
    /// moein and tafsil, description, debit and credit, and the totals under them.
    /// </summary>
    public class FRMRozname : AccountingBaseForm
    {
        private readonly DateTime _date1;
        private readonly DateTime _date2;
        private readonly DataGridView DGrid;
        private readonly Label LBLSum;

        public IMenuAccess Access { get; }

        public FRMRozname(string contextGuid, DateTime date1, DateTime date2, IMenuAccess access) : base(contextGuid)
        {
            _date1 = date1;
            _date2 = date2;
            Access = access;
            DGrid = ListFormParts.NewGrid();
            DGrid.DataBindingComplete += (s, e) =>
            {
                foreach (DataGridViewColumn column in DGrid.Columns)
                    if (column.ValueType == typeof(decimal))
                        column.DefaultCellStyle.Format = "N0";
            };
            LBLSum = new Label { Dock = DockStyle.Bottom, Height = 30, TextAlign = System.Drawing.ContentAlignment.MiddleRight };
            Controls.Add(DGrid);
            Controls.Add(LBLSum);
            ListFormParts.SetLook(this, "دفتر روزنامه", 1000, 560);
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
                var list = await SanadBusiness.GetAllRoznameSanadDetAsync(ContextGuid, _date1, _date2) ?? new List<SanadDetReportBusiness>();
                if (IsDisposed)
                    return;
                var rows = list.OrderBy(q => q.DateM).ThenBy(q => q.SanadNo).Select(q => new Row
                {
                    DateSh = PacketParser.Calendar.MiladiToShamsi(q.DateM), SanadNo = q.SanadNo, Kol = q.KolName, Moein = q.MoeinName, Tafsil = q.TafsilName,
                    Description = q.Description, Debit = q.Debit, Credit = q.Credit
                }).ToList();
                DGrid.DataSource = rows;
                LBLSum.Text = PacketParser.Utilities.GetTranslate("جمع بدهکار") + ": " + rows.Sum(q => q.Debit).ToString("N0") + "    " +
                              PacketParser.Utilities.GetTranslate("جمع بستانکار") + ": " + rows.Sum(q => q.Credit).ToString("N0");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private sealed class Row
        {
            [DisplayName("تاریخ")] public string DateSh { get; set; }
            [DisplayName("شماره سند")] public string SanadNo { get; set; }
            [DisplayName("کل")] public string Kol { get; set; }
            [DisplayName("معین")] public string Moein { get; set; }
            [DisplayName("تفصیلی")] public string Tafsil { get; set; }
            [DisplayName("شرح")] public string Description { get; set; }
            [DisplayName("بدهکار")] public decimal Debit { get; set; }
            [DisplayName("بستانکار")] public decimal Credit { get; set; }
        }
    }
}
