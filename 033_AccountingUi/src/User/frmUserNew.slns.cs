/*
 * Adds or removes a kardex access entry for the product group selected in the grouping control,
 * depending on whether that group is checked.
 */
using EntityCache.Business;
using PacketParser.Access;
using PacketParser.Entities;
using Serilog;
using System;

namespace AccountingUi.User
{
    public partial class frmUserNew
    {
        private async void AddGroupKardexAccess()
        {
            try
            {
                // Removal happens before the empty-Guid test, so it is attempted even when no
                // group is selected.
                if (UC_Groupping.IsChecked == false)
                {
                    ucKardexAccessList1.RemoveData(UC_Groupping.CurrentGroupGuid);
                    return;
                }

                if (UC_Groupping.CurrentGroupGuid == Guid.Empty) return;

                // The group is reloaded by its Guid so the entry's label can use its name; an
                // unknown Guid adds nothing.
                var prdGroup = await PrdGroupBusiness.GetAsync(ContextGuid, UC_Groupping.CurrentGroupGuid);
                if (prdGroup == null) return;

                var kardexAccess = new clsKardexAccess(prdGroup.Guid, "گروه کالای " + prdGroup?.Name, EnKardexAccessType.PrdGroup);
                ucKardexAccessList1.AddData(kardexAccess);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
    }
}
