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
    /// The journal by kol (دفتر روزنامه کل) between two dates: each voucher's debit and credit on each kol, by date
    /// and voucher number, and the totals under them.
    /// </summary>
    public class FRMRoznameKol : AccountingBaseForm
    {
        private readonly DateTime _date1;
        private readonly DateTime _date2;
        private readonly DataGridView DGrid;
        private readonly Label LBLSum;

        public IMenuAccess Access { get; }

        public FRMRoznameKol(string contextGuid, DateTime date1, DateTime date2, IMenuAccess access) : base(contextGuid)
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
            ListFormParts.SetLook(this, "دفتر روزنامه کل", 900, 540);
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
                var list = await SanadBusiness.GetAllSanadDetRoznameKolAsync(ContextGuid, _date1, _date2) ?? new List<SanadDetRoznameKolBusiness>();
                if (IsDisposed)
                    return;
                var rows = list.OrderBy(q => q.DateM).ThenBy(q => q.SanadNo).ThenBy(q => q.CodeKol).Select(q => new Row
                {
                    DateSh = PacketParser.Calendar.MiladiToShamsi(q.DateM), SanadNo = q.SanadNo, CodeKol = q.CodeKol, KolName = q.KolName,
                    Debit = q.Debit, Credit = q.Credit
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
            [DisplayName("شماره سند")] public int SanadNo { get; set; }
            [DisplayName("کد کل")] public long CodeKol { get; set; }
            [DisplayName("نام کل")] public string KolName { get; set; }
            [DisplayName("بدهکار")] public decimal Debit { get; set; }
            [DisplayName("بستانکار")] public decimal Credit { get; set; }
        }
    }
}
