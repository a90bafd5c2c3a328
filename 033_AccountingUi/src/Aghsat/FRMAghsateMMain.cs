/*
 * Lists receivable instalments in a ListWindowBase window. The base class shows what ReadAsync
 * returns, and a state list docked on top makes it read again with the chosen state as the filter.
 * The base window's buttons are hidden, so this list is view-only.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business.Accounting.Aghsat;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.Aghsat
{
    /// <summary>
    /// The instalments to receive (اقساط دریافتنی): number, party, due date, amount with its penalty, what has been
    /// received and the state, nearest due date first; the state chosen above the list narrows it.
    /// </summary>
    public class FRMAghsateMMain : ListWindowBase
    {
        private readonly ComboBox CMBStatus;

        public FRMAghsateMMain(string contextGuid, IMenuAccess menu)
            : base(contextGuid, "اقساط دریافتنی", 900, 500, centerParent: false, autoColumns: true)
        {
            Access = menu;
            Buttons.Visible = false;
            CMBStatus = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name", ValueMember = "Status" };
            // The first entry has a null state and the translated word for all; one entry per
            // EnAghsatMStatus value follows, each with its display name.
            var states = new[] { new { Status = (PacketParser.Entities.EnAghsatMStatus?)null, Name = PacketParser.Utilities.GetTranslate("همه") } }.ToList();
            foreach (PacketParser.Entities.EnAghsatMStatus st in Enum.GetValues(typeof(PacketParser.Entities.EnAghsatMStatus)))
                states.Add(new { Status = (PacketParser.Entities.EnAghsatMStatus?)st, Name = PacketParser.Utilities.GetDisplay(st) });
            CMBStatus.DataSource = states;
            // Each change of the chosen state reads the list again.
            CMBStatus.SelectedIndexChanged += async (s, e) => await ReloadAsync();
            Controls.Add(CMBStatus);
        }

        public IMenuAccess Access { get; }

        protected override async Task<IList> ReadAsync()
        {
            // The null entry gives a null Status, so the filter has no state; any other entry
            // gives its own state.
            var filter = new AghsatMFilter { Status = CMBStatus.SelectedValue as PacketParser.Entities.EnAghsatMStatus? };
            var list = await AghsatMBusiness.GetAllAsync(ContextGuid, filter);
            // A null result becomes an empty list; rows are ordered by due date and show the due
            // date as text.
            return (list ?? Enumerable.Empty<AghsatMBusiness>())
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
