using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;

namespace AccountingUi.Customers.Customers.UC
{
    /// <summary>
    /// The visitor (بازاریاب) of a customer, chosen from the persons marked as visitors; VisitorGuid is
    /// null while none is chosen.
    /// </summary>
    public class UcCustomerVisitor : UserControl
    {
        private readonly ComboBox _combo;

        public UcCustomerVisitor()
        {
            _combo = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
            Height = _combo.Height;
            Controls.Add(_combo);
        }

        /// <summary>The chosen visitor; null while none is chosen.</summary>
        public Guid? VisitorGuid
        {
            get => _combo.SelectedValue is Guid guid && guid != Guid.Empty ? guid : (Guid?)null;
            set => _combo.SelectedValue = value ?? Guid.Empty;
        }

        /// <summary>Shows visitors to choose from (the first row, of Guid.Empty, chooses none).</summary>
        public void SetVisitors(IEnumerable<CusCompactBusiness> visitors)
        {
            var selected = VisitorGuid;
            _combo.DisplayMember = nameof(CusCompactBusiness.FullName);
            _combo.ValueMember = nameof(CusCompactBusiness.Guid);
            _combo.DataSource = visitors?.ToList();
            VisitorGuid = selected;
        }

        /// <summary>Lists the visitors and selects visitorGuid.</summary>
        public async Task InitAsync(string contextGuid, Guid? visitorGuid, CancellationToken token)
        {
            // The list starts with an empty "<نام بازاریاب>" row of Guid.Empty.
            var visitors = await CusCompactBusiness.GetAllVisitorsAsync(contextGuid, PacketParser.Entities.EnSystem.Accounting, true, token);
            if (IsDisposed || token.IsCancellationRequested)
                return;
            SetVisitors(visitors);
            VisitorGuid = visitorGuid;
        }
    }
}
