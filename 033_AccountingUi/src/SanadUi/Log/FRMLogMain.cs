/*
 * Shows a read-only, right-to-left grid of user log entries that are fetched once, when the form
 * loads. Both constructors build the same grid and filter. The first narrows the filter to one
 * document guid. The second chains to the first, then swaps that guid for user, description and
 * date-range criteria. On Load the filter goes to CashiersLogBusiness.GetAllAsync, the result is
 * narrowed by log type and sorted newest first, and any failure is only logged, which leaves the
 * grid empty.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Cache;
using AccountingUi.UC;
using PacketParser.Entities;
using PacketParser.Filters;

namespace AccountingUi.CashierLog
{
    /// <summary>
    /// The change history of one document: the users' log entries recorded for its guid (and
    /// of its log type), newest first, read-only. Opened from the log filter, the entries of a
    /// user (Guid.Empty: all), a text in their description and a section (None: all) between two dates.
    /// </summary>
    public class FRMLogMain : CacheBaseForm
    {
        /// <summary>
        /// Built in the constructors and read only by the Load handler, so it must be complete
        /// before the form is shown.
        /// </summary>
        private readonly CashierLogFilter _filter;
        private readonly EnLog _type;
        private readonly DataGridView dgLog;

        public IMenuAccess Access { get; }

        public FRMLogMain(string contextGuid, Guid guid, EnLog type, IMenuAccess access) : base(contextGuid)
        {
            _filter = new CashierLogFilter { SanadGuid = guid };
            _type = type;
            Access = access;
            dgLog = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AutoGenerateColumns = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                RightToLeft = RightToLeft.Yes,
            };
            // Columns are added by hand because AutoGenerateColumns is off, and each one binds to
            // the CashiersLogBusiness property of the same name.
            dgLog.AddBoundColumn(nameof(CashiersLogBusiness.DateSH), "تاریخ");
            dgLog.AddBoundColumn(nameof(CashiersLogBusiness.Time), "ساعت");
            dgLog.AddBoundColumn(nameof(CashiersLogBusiness.CashierName), "کاربر");
            dgLog.AddBoundColumn(nameof(CashiersLogBusiness.Action), "عملیات");
            dgLog.AddBoundColumn(nameof(CashiersLogBusiness.Title), "شرح");
            ClientSize = new System.Drawing.Size(800, 450);
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            Text = PacketParser.Utilities.GetTranslate("تاریخچه تغییرات");
            Controls.Add(dgLog);
            Load += FRMLogMain_Load;
        }

        public FRMLogMain(string contextGuid, Guid cashierGuid, string description, DateTime date1, DateTime date2, EnLog section,
            IMenuAccess access) : this(contextGuid, Guid.Empty, section, access)
        {
            // The chained constructor set Guid.Empty here, and setting null lifts the restriction
            // to one document.
            _filter.SanadGuid = null;
            _filter.CashierGuid = cashierGuid == Guid.Empty ? null : cashierGuid;
            _filter.Description = description ?? "";
            _filter.Date1 = date1;
            _filter.Date2 = date2;
        }

        private async void FRMLogMain_Load(object sender, EventArgs e)
        {
            try
            {
                var list = await CashiersLogBusiness.GetAllAsync(ContextGuid, _filter, Token);
                // Because && binds before ||, an entry is kept when the type is None and no
                // document guid is set, or else when its SanadType equals the type. With a
                // document guid and type None, only entries whose SanadType is None remain.
                dgLog.DataSource = list?.Where(p => _type == EnLog.None && _filter.SanadGuid == null || p.SanadType == _type).OrderByDescending(p => p.DateM)
                    .ToSortableBindingList();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
    }
}
