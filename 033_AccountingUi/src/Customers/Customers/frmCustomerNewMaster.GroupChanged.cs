/*
 * Reacts to a change of customer group by choosing a detail-account code for the customer being
 * edited and writing it into TxtCode. The customer record is Str, and the selected group gives a
 * range of detail-account codes. The code shown in TxtCode is checked against that range. If it
 * falls outside, the next free code in the group is tried, and if that also falls outside, the
 * range's CodeMin is used. Any exception is caught and logged.
 */
using System;
using System.Threading;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser;
using Serilog;

namespace AccountingUi.Customers.Customers
{
    public partial class frmCustomerNewMaster : AccountingBaseForm
    {
        /// <summary>
        /// async void event handler, so the whole body is wrapped in try/catch to keep exceptions
        /// from escaping into the UI message loop.
        /// </summary>
        private async void cmb_group_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                
                await RefreshCodeAsync();
                // For a new record (empty Guid), the code box is cleared unless the customer
                // settings ask for the next code to be suggested.
                if (Str?.Guid == Guid.Empty && !setting.Customers.SuggestNextCode)
                    TxtCode.Text = "";
                
                // Str.GroupGuid is updated before the group-specific logic below, which later
                // reads it back.
                if (cmb_group.SelectedValue != null)
                    Str.GroupGuid = (Guid)cmb_group.SelectedValue;
                
                // cusGroup stays null when nothing is selected. The new-record path then clears
                // the code.
                CusGroupBusiness cusGroup = null;
                if (cmb_group.SelectedValue != null)
                    cusGroup = await CusGroupBusiness.GetAsync(ContextGuid, (Guid)cmb_group.SelectedValue);

                // New records, and records with an empty Family, take the first path; existing
                // records with a Family keep their stored code if it still fits.
                if (Str == null || Str.Guid == Guid.Empty || string.IsNullOrEmpty(Str.Family))
                {
                    if (cusGroup != null && cusGroup.TafsilGroupGuid != Guid.Empty)
                    {
                        // The current text is parsed as a long, with 0 passed as the fallback, and
                        // checked against the group's detail-account range.
                        var findCode = await TafsilBusiness.IsCodeTafsilInRangeAsync(ContextGuid,
                            PacketParser.Utilities.ParseToLong(TxtCode.Text, 0), cusGroup.TafsilGroupGuid);
                        if (!findCode)
                        {
                            TxtCode.Text = (await TafsilBusiness.NextCodeInGroupAsync(ContextGuid, system,
                                    cusGroup.TafsilGroupGuid))
                                ?.value.ToString();
                            // The suggested next code is checked again. For example, with a range
                            // of 1000–1999 and a next code of 2000, the text falls back to
                            // CodeMin, giving "1000".
                            if (!await TafsilBusiness.IsCodeTafsilInRangeAsync(ContextGuid,
                                    PacketParser.Utilities.ParseToLong(TxtCode.Text, 0), cusGroup.TafsilGroupGuid))
                            {
                                TxtCode.Text = (await TafsilGroupBusiness.GetAsync(ContextGuid,
                                        cusGroup.TafsilGroupGuid, system))
                                    .CodeMin.ToString();
                            }
                        }
                    }
                    else
                        TxtCode.Text = null;
                }
                else
                {
                    // Looks up the stored detail-account code for this record. A missing record or
                    // code yields an empty string.
                    var string_code =
                        (await TafsilBusiness.GetAsync(ContextGuid, system, Str.Guid, "", CancellationToken.None))?.Code
                        .ToString() ?? "";
                    if (cmb_group.SelectedValue != null)
                    {
                        if (string.IsNullOrEmpty(string_code))
                        {
                            // Str.GroupGuid was set from the current selection earlier, so this
                            // reloads the selected group.
                            cusGroup = await CusGroupBusiness.GetAsync(ContextGuid, Str.GroupGuid);
                            // Without a linked detail-account group there is no range to pick
                            // from, so the code is cleared and the handler exits early.
                            if (cusGroup == null || cusGroup.TafsilGroupGuid == Guid.Empty)
                            {
                                TxtCode.Text = null;
                                return;
                            }
                            else
                            {
                                var findCode = await TafsilBusiness.IsCodeTafsilInRangeAsync(ContextGuid,
                                    PacketParser.Utilities.ParseToLong(TxtCode.Text, 0), cusGroup.TafsilGroupGuid);

                                if (!findCode)
                                {
                                    var string_temp = (await TafsilBusiness.NextCodeInGroupAsync(ContextGuid,
                                            system,
                                            cusGroup.TafsilGroupGuid))
                                        ?.value.ToString();
                                    findCode = await TafsilBusiness.IsCodeTafsilInRangeAsync(ContextGuid,
                                        PacketParser.Utilities.ParseToLong(string_temp, 0),
                                        cusGroup.TafsilGroupGuid);
                                    // Falls back to the group's CodeMin when the suggested next
                                    // code lies outside the range.
                                    if (findCode)
                                        string_code = string_temp;
                                    else
                                        string_code = (await TafsilGroupBusiness.GetAsync(ContextGuid,
                                                cusGroup.TafsilGroupGuid, system))
                                            .CodeMin.ToString();
                                }
                                else
                                {
                                    // The code already in the box is inside the range, so it is
                                    // kept as is.
                                    string_code = TxtCode.Text;
                                }
                            }
                        }
                        else
                        {
                            // The stored code is validated against the new group's range. When no
                            // group was loaded, Guid.Empty is passed as the group.
                            var findCode = await TafsilBusiness.IsCodeTafsilInRangeAsync(ContextGuid,
                                PacketParser.Utilities.ParseToLong(string_code, 0),
                                cusGroup?.TafsilGroupGuid ?? Guid.Empty);
                            if (!findCode)
                            {
                                string_code = (await TafsilBusiness.NextCodeInGroupAsync(ContextGuid, system,
                                        cusGroup.TafsilGroupGuid))
                                    ?.value.ToString();
                                findCode = await TafsilBusiness.IsCodeTafsilInRangeAsync(ContextGuid,
                                    PacketParser.Utilities.ParseToLong(string_code, 0), cusGroup.TafsilGroupGuid);
                                if (!findCode)
                                {
                                    string_code = (await TafsilGroupBusiness.GetAsync(ContextGuid,
                                            cusGroup.TafsilGroupGuid, system)).CodeMin
                                        .ToString();
                                }
                            }
                        }

                        // Both the customer and its detail-account record are moved to the group's
                        // detail-account group so they stay consistent with the chosen customer
                        // group.
                        if (cusGroup != null)
                        {
                            Str.TafsilGroupGuid = cusGroup.TafsilGroupGuid;
                            (await Str.GetTafsilAsync(system)).TafsilGroupGuid = cusGroup.TafsilGroupGuid;
                        }

                        // The code is written back only when the selection still matches
                        // Str.GroupGuid.
                        if ((Guid)cmb_group.SelectedValue == (Str?.GroupGuid ?? Guid.Empty))
                        {
                            TxtCode.Text = string_code;
                        }
                        else if (Str.Guid == Guid.Empty)
                        {
                            TxtCode.Text = (await TafsilBusiness.NextCodeInGroupAsync(ContextGuid, system,
                                Str.Guid))?.value.ToString();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged with the exception and an empty message, and the form stays
                // open.
                Log.Error(ex, "");
            }
        }
    }
}
