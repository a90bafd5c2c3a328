/*
 * Lets the user edit customer roles in a grid by filling the hooks of EditableListWindowBase.
 * Beside the name and description text columns, it adds a combo column bound to PriceType that
 * lists every EnPriceType value with its display text. A select-mode flag decides whether a double
 * click picks a role and closes the window. Every row that is created, saved or deactivated gets
 * Modified set to the current local time before it is stored.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business.Customers;
using FormCustom;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Customers.Role
{
    /// <summary>
    /// The customer roles (name, description and the sale price level a role buys at), edited in the grid:
    /// a new row adds a role, Save stores the rows that changed, Delete makes the current one inactive.
    /// In select mode a double click chooses the current role (SelectedGuid, DialogResult.OK).
    /// </summary>
    public class frmCustomerRoleMain : EditableListWindowBase<CustomerRoleBusiness>
    {
        /// <summary>
        /// When false, a double click does nothing, and the window serves only as an editor.
        /// </summary>
        private readonly bool _selectMode;

        public Guid SelectedGuid { get; private set; }

        public frmCustomerRoleMain(string contextGuid, bool selectMode) : base(contextGuid, "نقش های مشتریان", 700, 450)
        {
            _selectMode = selectMode;
            DGrid.AddBoundColumn(nameof(CustomerRoleBusiness.Name), "عنوان");
            DGrid.AddBoundColumn(nameof(CustomerRoleBusiness.Description), "توضیحات");
            // Each combo item is an anonymous { Value, Text } pair built from one enum member.
            // ValueMember "Value" and ValueType EnPriceType make the cell hold the enum itself
            // rather than its display text, which matches the type of the bound PriceType
            // property.
            DGrid.Columns.Add(new DataGridViewComboBoxColumn
            {
                DataPropertyName = nameof(CustomerRoleBusiness.PriceType),
                HeaderText = PacketParser.Utilities.GetTranslate("سطح قیمت فروش"),
                DataSource = Enum.GetValues(typeof(EnPriceType)).Cast<EnPriceType>()
                    .Select(p => new { Value = p, Text = p.GetDisplay() }).ToList(),
                DisplayMember = "Text",
                ValueMember = "Value",
                ValueType = typeof(EnPriceType)
            });
        }

        protected override Task OnRowDoubleClickAsync()
        {
            if (_selectMode && CurrentRow is CustomerRoleBusiness role)
            {
                SelectedGuid = role.Guid;
                DialogResult = DialogResult.OK;
                Close();
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// A new row starts active, with a fresh Guid and a Modified stamp, before it is ever
        /// saved.
        /// </summary>
        protected override CustomerRoleBusiness NewRow()
            => new CustomerRoleBusiness(ContextGuid) { Guid = Guid.NewGuid(), Status = true, Modified = DateTime.Now };

        /// <summary>
        /// The roles are sorted by name; a null result from GetAllAsync stays null.
        /// </summary>
        protected override async Task<IEnumerable<CustomerRoleBusiness>> ReadRowsAsync()
            => (await CustomerRoleBusiness.GetAllAsync(ContextGuid, true))?.OrderBy(p => p.Name);

        protected override bool IsComplete(CustomerRoleBusiness row) => !string.IsNullOrWhiteSpace(row.Name);

        /// <summary>
        /// Modified is refreshed on every save, so it records the last time the row was stored from
        /// this grid.
        /// </summary>
        protected override Task<ReturnedSaveFuncInfo> SaveRowAsync(CustomerRoleBusiness row)
        {
            row.Modified = DateTime.Now;
            return row.SaveAsync(system, default, true);
        }

        /// <summary>
        /// Removal sets the role inactive and stamps Modified, then saves it like any other change;
        /// the record is kept rather than deleted.
        /// </summary>
        protected override Task<ReturnedSaveFuncInfo> RemoveRowAsync(CustomerRoleBusiness row)
        {
            row.Status = false;
            row.Modified = DateTime.Now;
            return row.SaveAsync(system, default, true);
        }
    }
}
