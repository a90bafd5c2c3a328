using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using Serilog;

namespace AccountingUi.Report.Sorthaye_Mali.TarazTest
{
    /// <summary>
    /// The test of the balance sheet up to a date (تست ترازنامه): each kol with its debit and credit up to that
    /// date, and under them the two totals and their difference, which is zero when the books balance.
    /// </summary>
    public class FRMTarazTest : AccountingBaseForm
    {
        private readonly DateTime _dateM;
        private readonly DataGridView DGrid;
        private readonly Label LBLSum;

        public FRMTarazTest(string contextGuid, DateTime dateM) : base(contextGuid)
        {
            _dateM = dateM;
            DGrid = ListFormParts.NewGrid(false);
            DGrid.AddBoundColumn(nameof(SanadDetRoznameKolBusiness.CodeKol), "کد کل");
            DGrid.AddBoundColumn(nameof(SanadDetRoznameKolBusiness.KolName), "نام کل");
            DGrid.AddBoundColumn(nameof(SanadDetRoznameKolBusiness.Debit), "بدهکار");
            DGrid.AddBoundColumn(nameof(SanadDetRoznameKolBusiness.Credit), "بستانکار");
            DGrid.Columns[nameof(SanadDetRoznameKolBusiness.Debit)].DefaultCellStyle.Format = "N0";
            DGrid.Columns[nameof(SanadDetRoznameKolBusiness.Credit)].DefaultCellStyle.Format = "N0";
            LBLSum = new Label { Dock = DockStyle.Bottom, Height = 30, TextAlign = System.Drawing.ContentAlignment.MiddleRight };
            Controls.Add(DGrid);
            Controls.Add(LBLSum);
            ListFormParts.SetLook(this, "تست ترازنامه" + " " + PacketParser.Calendar.MiladiToShamsi(dateM), 700, 500);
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
                var list = await SanadBusiness.GetTestTarazNameAsync(ContextGuid, _dateM) ?? new List<SanadDetRoznameKolBusiness>();
                if (IsDisposed)
                    return;
                DGrid.DataSource = list.OrderBy(q => q.CodeKol).ToList();
                decimal debit = list.Sum(q => q.Debit), credit = list.Sum(q => q.Credit);
                LBLSum.Text = PacketParser.Utilities.GetTranslate("جمع بدهکار") + ": " + debit.ToString("N0") + "    " +
                              PacketParser.Utilities.GetTranslate("جمع بستانکار") + ": " + credit.ToString("N0") + "    " +
                              PacketParser.Utilities.GetTranslate("اختلاف") + ": " + (debit - credit).ToString("N0");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
