using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using EntityCache.Business;
using FormCustom;
using PacketParser.Filters;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Khazane.Reception
{
    /// <summary>
    /// Received cheques that already carry the number being entered (other than the cheque itself).
    /// The caller shows it only when Count is above zero; OK goes on with the save, Cancel stops it.
    /// Written from its caller (frmCheque).
    /// </summary>
    public class FRMCheckTekrari : AccountingBaseForm
    {
        public int Count { get; }

        public FRMCheckTekrari(string contextGuid, string number, Guid guid, IMenuAccess access) : base(contextGuid)
        {
            var same = Task.Run(() => ReceptionCheckBusiness.GetAllAsync(contextGuid, new ReceptionChequeFilter { Number = number ?? "" }))
                .GetAwaiter().GetResult()?
                .Where(q => q.Guid != guid && q.Number == number).ToList();
            Count = same?.Count ?? 0;
            Text = Utilities.GetTranslate("چک با این شماره قبلا ثبت شده است");
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(560, 280);
            var grid = new DataGridView
            {
                Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            grid.Columns.Add("Number", Utilities.GetTranslate("شماره"));
            grid.Columns.Add("Bank", Utilities.GetTranslate("بانک"));
            grid.Columns.Add("Date", Utilities.GetTranslate("تاریخ"));
            grid.Columns.Add("Price", Utilities.GetTranslate("مبلغ"));
            foreach (var c in same ?? Enumerable.Empty<ReceptionCheckReportBusiness>())
                grid.Rows.Add(c.Number, c.BankName, c.DateSh, c.Price.ToString("N0"));
            var ok = new Button { Text = Utilities.GetTranslate("ادامه ثبت"), DialogResult = DialogResult.OK, Dock = DockStyle.Right, Width = 110 };
            var cancel = new Button { Text = Utilities.GetTranslate("انصراف"), DialogResult = DialogResult.Cancel, Dock = DockStyle.Left, Width = 110 };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 34 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(grid);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
