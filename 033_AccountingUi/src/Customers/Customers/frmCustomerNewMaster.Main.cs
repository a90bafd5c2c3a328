using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Customers.Customers.BankInfo;
using EntityCache.Business;
using EntityCache.Business.Global;
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;

namespace AccountingUi.Customers.Customers
{
    /// <summary>
    /// The customer (person) entry window: opened with the person to edit, or a new CusBusiness to add one.
    /// On OK, Str is the saved person and CurrentCustumerGuid its Guid.
    /// </summary>
    public partial class frmCustomerNewMaster : AccountingBaseForm
    {
        /// <summary>The person shown and saved by the window.</summary>
        public CusBusiness Str { get; private set; }

        /// <summary>The saved person's Guid, set when the window closes with OK.</summary>
        public Guid CurrentCustumerGuid { get; private set; }

        // A new person is added, a saved one edited.
        private readonly bool _isAdd;
        private readonly CancellationTokenSource _loadToken = new CancellationTokenSource();

        // Optional inputs of the load: a tafsil code and a visitor to link.
        private long? tafsilCode;
        private Guid? visitorGuid;

        private AccGlobalSettings _setting;
        private List<OccasionCalendarModel> _lstCalendar;

        // The visit area chosen in the area combo.
        private VisitorAreaBusiness AreaBusiness => CmbArea.SelectedItem as VisitorAreaBusiness;

        public frmCustomerNewMaster(string contextGuid, CusBusiness str) : base(contextGuid)
        {
            InitializeComponent();
            cmbVisitPeriod.DisplayMember = "Name";
            cmbVisitPeriod.ValueMember = "Value";
            cmbVisitPeriod.DataSource = Enum.GetValues(typeof(EnVisitPeriod)).Cast<EnVisitPeriod>().Select(q => new { Value = q, Name = q.ToString() }).ToList();
            // A new CusBusiness already holds a fresh Guid; a saved person always has a family name
            // (btn_sabt_OnClick requires it), as cmb_group_SelectedIndexChanged also tells them apart.
            _isAdd = str == null || str.Guid == Guid.Empty || string.IsNullOrEmpty(str.Family);
            Str = str ?? new CusBusiness(contextGuid);
            // Numbers the caller gave a new person (a caller-ID number) show until stored ones are loaded.
            ucNumbers.SetNumbers(Str.TafsilNumbers);
            FormClosed += (s, e) => _loadToken.Cancel();
            HookPieces();
        }

        // The role decides the links: a customer has a visitor, a visitor has a supervisor and a
        // percentage, a supervisor has a percentage.
        private void ChangeCustType()
        {
            ucCustomerVisitor1.Enabled = RBCust.Checked;
            SetCBSupervisorVisibility(RBVisitor.Checked);
            TXTVisitorPercent.Enabled = !RBCust.Checked;
        }

        private void SetCBSupervisorVisibility(bool visible) => CMBSuperViser.Visible = visible;

        // A bank editor asked to be removed from the bank panel.
        private Task Uc_OnDeleteRequest(Guid guid)
        {
            foreach (var uc in pnlBankInfo.Controls.OfType<UcCustomerBankInfo>().Where(q => q.Guid == guid).ToList())
            {
                pnlBankInfo.Controls.Remove(uc);
                uc.Dispose();
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Puts the extra fields into Str's metadata, under the keys AddMetaList reads them back from;
        /// Str stores them when it is saved. An unchecked date is stored empty.
        /// </summary>
        private void SetMetaData()
        {
            Str.AddDet(CustomerMetaKey.Deserve, New_RSTR1.Text);
            Str.AddDet(CustomerMetaKey.Macroeconomics, New_RSTR6.Text);
            Str.AddDet(CustomerMetaKey.Province, New_RSTR7.Text);
            Str.AddDet(CustomerMetaKey.City, New_RSTR8.Text);
            Str.AddDet(CustomerMetaKey.Tasis, New_Rstr10.Text);
            var dates = new[]
            {
                (CustomerMetaKey.LimitFiscal, CBDate1, New_RDate1), (CustomerMetaKey.LicenseDate, CBDate2, New_RDate2),
                (CustomerMetaKey.Preferential, CBDate3, New_RDate3), (CustomerMetaKey.VIP, CBDate4, New_RDate4),
                (CustomerMetaKey.NationalId, CBDate5, New_RDate5),
            };
            foreach (var (key, check, date) in dates)
                Str.AddDet(key, check.Checked ? date.MiladiDate.ToString("yyyy-MM-dd") : "", EnDataType.DateTime);
            Str.AddDet(CustomerMetaKey.VisitPeriod, cmbVisitPeriod.SelectedValue is EnVisitPeriod period ? ((short)period).ToString() : "0");
            Str.AddDet(CustomerMetaKey.VisitPriod, txtVisitPriod.Visible ? txtVisitPriod.Value.ToString() : "");
            var banks = pnlBankInfo.Controls.OfType<UcCustomerBankInfo>().Select((q, i) => new CustomerBankInfo
            {
                BankType = q.BankType,
                ShabaNumber = q.ShabaNumber,
                CardNumber = q.CardNumber,
                HesabNumber = q.HesabNumber,
                OwnerName = q.OwnerName,
                OwnerNationalCode = q.OwnerNationalCode,
                Ordinal = (short)i,
            }).ToList();
            Str.AddDet(CustomerMetaKey.BankInfo, banks.ToStringJson());
        }

        // Joins the handlers and the load of the other pieces (frmCustomerNewMaster.Hooks.cs).
        partial void HookPieces();
    }
}
