using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business.Accounting.Aghsat;
using FormCustom;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.Aghsat
{
    /// <summary>
    /// The instalments to receive (اقساط دریافتنی): number, party, due date, amount with its penalty, what has been
    /// received and the state, nearest due date first; the state chosen above the list narrows it.
    /// </summary>
    public class FRMAghsateMMain : AccountingBaseForm
    {
        private readonly ComboBox CMBStatus;
        private readonly DataGridView DGrid;

        public FRMAghsateMMain(string contextGuid, IMenuAccess menu) : base(contextGuid)
        {
            Access = menu;
            ListFormParts.SetLook(this, "اقساط دریافتنی", 900, 500, centerParent: false);
            CMBStatus = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name", ValueMember = "Status" };
            var states = new[] { new { Status = (PacketParser.Entities.EnAghsatMStatus?)null, Name = PacketParser.Utilities.GetTranslate("همه") } }.ToList();
            foreach (PacketParser.Entities.EnAghsatMStatus st in Enum.GetValues(typeof(PacketParser.Entities.EnAghsatMStatus)))
                states.Add(new { Status = (PacketParser.Entities.EnAghsatMStatus?)st, Name = PacketParser.Utilities.GetDisplay(st) });
            CMBStatus.DataSource = states;
            CMBStatus.SelectedIndexChanged += async (s, e) => await LoadDataAsync();
            DGrid = ListFormParts.NewGrid();
            Controls.Add(DGrid);
            Controls.Add(CMBStatus);
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
            Load += async (s, e) => await LoadDataAsync();
        }

        public IMenuAccess Access { get; }

        private async Task LoadDataAsync()
        {
            try
            {
                var filter = new AghsatMFilter { Status = CMBStatus.SelectedValue as PacketParser.Entities.EnAghsatMStatus? };
                var list = await AghsatMBusiness.GetAllAsync(ContextGuid, filter);
                if (IsDisposed)
                    return;
                DGrid.DataSource = (list ?? Enumerable.Empty<AghsatMBusiness>())
                    .OrderBy(q => q.DateSarResid)
                    .Select(q => new Row
                    {
                        Number = q.Id2,
                        Party = q.FullName,
                        TafsilCode = q.TafsilCode,
                        DateSarResid = q.DateSarResidSh,
                        Price = q.TotalPrice,
                        Received = q.ReceptionSum,
                        State = q.StatusName,
                        Description = q.Description
                    })
                    .ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private sealed class Row
        {
            [DisplayName("شماره")] public int Number { get; set; }
            [DisplayName("طرف حساب")] public string Party { get; set; }
            [DisplayName("کد تفصیل")] public string TafsilCode { get; set; }
            [DisplayName("سررسید")] public string DateSarResid { get; set; }
            [DisplayName("مبلغ")] public decimal Price { get; set; }
            [DisplayName("دریافت شده")] public decimal Received { get; set; }
            [DisplayName("وضعیت")] public string State { get; set; }
            [DisplayName("توضیحات")] public string Description { get; set; }
        }
    }
}
