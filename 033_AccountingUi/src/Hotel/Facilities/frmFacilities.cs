/*
 * Fills in the hooks of the editable list base for facilities. NewRow gives each added line a
 * fresh Guid, and ReadRowsAsync loads the stored facilities ordered by name. IsComplete counts a
 * row as complete only when its name has non-blank text. SaveRowAsync and RemoveRowAsync both
 * persist through SaveAsync(system), and removal is only a status change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business.Accounting.Bill;
using FormCustom;
using PacketParser.BusinessLayer;
using Serilog;

namespace AccountingUi.Hotel.Facilities
{
    /// <summary>
    /// The hotel's facilities (name and price), edited in the grid: a new row adds one, Save stores the rows
    /// that changed, Delete makes the current one inactive.
    /// </summary>
    public class frmFacilities : EditableListWindowBase<FacilitiesBusiness>
    {
        public frmFacilities(string contextGuid) : base(contextGuid, "مدیریت امکانات", 600, 450)
        {
            DGrid.AddBoundColumn(nameof(FacilitiesBusiness.Name), "عنوان");
            DGrid.AddBoundColumn(nameof(FacilitiesBusiness.Price), "مبلغ");
        }

        /// <summary>
        /// The Guid is set here so a new row has its own identity before its first save.
        /// </summary>
        protected override FacilitiesBusiness NewRow() => new FacilitiesBusiness(ContextGuid) { Guid = Guid.NewGuid() };

        protected override async Task<IEnumerable<FacilitiesBusiness>> ReadRowsAsync()
            => (await FacilitiesBusiness.GetAllAsync(ContextGuid, true))?.OrderBy(p => p.Name);

        /// <summary>
        /// A row whose name is empty or only spaces counts as incomplete, whatever its price.
        /// </summary>
        protected override bool IsComplete(FacilitiesBusiness row) => !string.IsNullOrWhiteSpace(row.Name);

        protected override Task<ReturnedSaveFuncInfo> SaveRowAsync(FacilitiesBusiness row) => row.SaveAsync(system);

        protected override Task<ReturnedSaveFuncInfo> RemoveRowAsync(FacilitiesBusiness row)
        {
            // The facility is not deleted. Status is set to false and the row is saved like any
            // other edit.
            row.Status = false;
            return row.SaveAsync(system);
        }
    }
}
