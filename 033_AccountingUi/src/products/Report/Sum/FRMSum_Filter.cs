/*
 * Asks for a date range for an invoice sum report. The menu passes one invoice kind; KindsOf
 * widens it to all the document kinds the kardex may store for it. ShowReport opens
 * FRMRPTProductsGlobal as a modal child with the range and those kinds. The button and F5 both run
 * ShowReport, and Escape closes the form.
 */
using System;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.products;
using AccountingUi.UC;
using FormCustom.Cache;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Products.Report.Sum
{
    /// <summary>
    /// The date range of an invoice sum report (sum of sells, buys, their returns, waste, production, pre-invoices):
    /// OK opens the sum per product of that invoice kind between the two dates.
    /// </summary>
    public class FRMSum_Filter : CacheBaseForm
    {
        /// <summary>
        /// The kind chosen in the menu; it names the window and is expanded by KindsOf.
        /// </summary>
        private readonly Document _type;
        private readonly DateTimePicker DTPFrom;
        private readonly DateTimePicker DTPTo;

        public IMenuAccess Access { get; private set; }

        public FRMSum_Filter(string contextGuid, Document type, IMenuAccess access) : base(contextGuid)
        {
            _type = type;
            Access = access;
            // Labels sit in a fixed 90-pixel column and the pickers take the rest of the width;
            // the button goes in the second column of the third row.
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 3, Padding = new Padding(8) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 90));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            DTPFrom = new DateTimePicker { Dock = DockStyle.Fill, Value = DateTime.Today.AddMonths(-1) };
            DTPTo = new DateTimePicker { Dock = DockStyle.Fill, Value = DateTime.Today };
            table.Controls.Add(new Label { Text = PacketParser.Utilities.GetTranslate("از تاریخ"), Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleRight }, 0, 0);
            table.Controls.Add(DTPFrom, 1, 0);
            table.Controls.Add(new Label { Text = PacketParser.Utilities.GetTranslate("تا تاریخ"), Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleRight }, 0, 1);
            table.Controls.Add(DTPTo, 1, 1);
            var BTNReport = new Button { Text = PacketParser.Utilities.GetTranslate("گزارش (F5)"), Width = 110 };
            BTNReport.Click += (s, e) => ShowReport();
            table.Controls.Add(BTNReport, 1, 2);
            Controls.Add(table);

            // The title joins the translated word for sum with the display name of the kind.
            ListFormParts.SetDialogLook(this, $"{PacketParser.Utilities.GetTranslate("جمع")} {PacketParser.Utilities.GetDisplay(type)}", 360, 180, centerParent: false);
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.F5)
                {
                    e.Handled = true;
                    ShowReport();
                }
                else if (e.KeyCode == Keys.Escape)
                    Close();
            };
        }

        /// <summary>The kinds the kardex stores for an invoice kind of the menu.</summary>
        private static Document[] KindsOf(Document type)
        {
            // RFactorSell, for example, becomes five kinds, from OrderSell to RFactorSell itself.
            // A kind that is not listed is returned alone.
            switch (type)
            {
                case Document.RFactorSell:
                    return new[] { Document.OrderSell, Document.Sell, Document.SellFactor, Document.SellInvoice, Document.RFactorSell };
                case Document.BackRFactorSell:
                    return new[] { Document.OrderBackSell, Document.BackSell, Document.BackRFactorSell };
                case Document.RFactorBuy:
                    return new[] { Document.OrderBuy, Document.Buy, Document.BUY, Document.BuyFactor, Document.BuyInvoice, Document.Kharid, Document.KharidFactor, Document.RFactorBuy };
                case Document.BackRFactorBuy:
                    return new[] { Document.OrderBackBuy, Document.BackBuy, Document.BackRFactorBuy };
                case Document.Zayeat:
                    return new[] { Document.Zayeat, Document.OrderZayeat };
                case Document.Tolid:
                    return new[] { Document.Tolid, Document.Tolid_Mahsul, Document.Tolid_Mavad };
                case Document.PishFactorSell:
                    return new[] { Document.PishFactorSell, Document.PishFactor };
                default:
                    return new[] { type };
            }
        }

        private void ShowReport()
        {
            try
            {
                var from = DTPFrom.Value.Date;
                // The last tick of the To day, so rows at any time of that day are included.
                var to = DTPTo.Value.Date.AddDays(1).AddTicks(-1);
                // A form shown with ShowDialog is not disposed when it closes, so the using block
                // frees it once the dialog returns.
                using (var frm = new FRMRPTProductsGlobal(ContextGuid, from, to, KindsOf(_type), Access))
                    frm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                // Failures are only logged; the filter form stays open.
                Log.Error(ex, "");
            }
        }
    }
}
