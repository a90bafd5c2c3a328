/*
 * Creates one list controller per lookup list and wires the window's events. Most controllers fill
 * a combo box by a display member; the visitor list goes to the visitor picker, and the group list
 * goes to OnGroupLoaded. The Load handler runs InitAsync, which loads each controller in turn and
 * then fills the form, so HookPieces has to run before the window loads.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using AccountingUi.Customers.MasterController;
using EntityCache.Business;
using EntityCache.Business.Advertise;
using EntityCache.Business.Customers;

namespace AccountingUi.Customers.Customers
{
    public partial class frmCustomerNewMaster
    {
        // The lists InitAsync loads first: cities, supervisors, areas, visitors, titles, groups and roles.
        private ListController<CityBusiness> _ctController;
        private ListController<CusCompactBusiness> _supController;
        private ListController<VisitorAreaBusiness> _areaController;
        private ListController<CusCompactBusiness> _bazaryabController;
        private ListController<CusTitleBusiness> _titleController;
        private ListController<CusGroupBusiness> _customersGroupController;
        private ListController<CustomerRoleBusiness> _roleController;

        // The handlers of the pieces, the lists and the load (InitAsync) joined to the window.
        partial void HookPieces()
        {
            _ctController = ListController<CityBusiness>.ForCombo(Lstshahr, (c, t) => CityBusiness.GetAllAsync(c, true, t), nameof(CityBusiness.CityName));
            _supController = ListController<CusCompactBusiness>.ForCombo(CMBSuperViser, (c, t) => CusCompactBusiness.GetAllSupervisorAsync(c, system, true, t), nameof(CusCompactBusiness.FullName));
            _areaController = ListController<VisitorAreaBusiness>.ForCombo(CmbArea, (c, t) => VisitorAreaBusiness.GetAllAsync(c, true, t), nameof(VisitorAreaBusiness.Name));
            // Visitors go to ucCustomerVisitor1 rather than a combo box; LoadBazaryabAsync later
            // selects the person's own visitor among them.
            _bazaryabController = new ListController<CusCompactBusiness>((c, t) => CusCompactBusiness.GetAllVisitorsAsync(c, system, true, t),
                (items, t) => { ucCustomerVisitor1.SetVisitors(items); return Task.CompletedTask; });
            _titleController = ListController<CusTitleBusiness>.ForCombo(CMBTitle, (c, t) => CusTitleBusiness.GetAllAsync(c, true, t), nameof(CusTitleBusiness.Name));
            // Groups land in CoustomersgroupBindingSource through OnGroupLoaded; InitAsync binds
            // cmb_group to that source only after every controller has loaded.
            _customersGroupController = new ListController<CusGroupBusiness>((c, t) => CusGroupBusiness.GetAllAsync(c, system, true, true, t), OnGroupLoaded);
            _roleController = ListController<CustomerRoleBusiness>.ForCombo(cmbRole, (c, t) => CustomerRoleBusiness.GetAllAsync(c, true, t), nameof(CustomerRoleBusiness.Name));

            btn_sabt.Click += btn_sabt_OnClick;
            // InitAsync's assignments to cmb_group.SelectedValue can raise this event, which
            // reruns the code-range check.
            cmb_group.SelectedIndexChanged += cmb_group_SelectedIndexChanged;
            // A switch raises CheckedChanged on the button turning off and on the one turning on;
            // the Checked guard makes ChangeCustType run once per switch.
            RBCust.CheckedChanged += (s, e) => { if (RBCust.Checked) ChangeCustType(); };
            RBVisitor.CheckedChanged += (s, e) => { if (RBVisitor.Checked) ChangeCustType(); };
            RBSUP.CheckedChanged += (s, e) => { if (RBSUP.Checked) ChangeCustType(); };
            Load += async (s, e) =>
            {
                try
                {
                    // Load does not wait for this async lambda, so errors InitAsync lets escape
                    // are logged here instead.
                    await InitAsync(_loadToken.Token);
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                }
            };
        }

        // Selects the person's visitor among those _bazaryabController listed.
        private async Task LoadBazaryabAsync(CancellationToken token)
        {
            var visitorGuid = await Str.GetVisitorGuidAsync(null, token);
            // The await may finish after the form closed or loading was cancelled, so the control
            // is written only if both are still false.
            if (!IsDisposed && !token.IsCancellationRequested)
                ucCustomerVisitor1.VisitorGuid = visitorGuid;
        }
    }
}
