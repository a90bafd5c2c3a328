/*
 * Reacts to a change of customer group by picking a code for TxtCode that lies inside the range of
 * the group's linked tafsil group. Customers with an empty Guid or empty Family have the typed
 * code checked, then the group's next code, then the range minimum. Other customers start from
 * their stored tafsil code and use the same fallback chain, and the group's tafsil group is copied
 * onto Str and its tafsil. Any exception is logged rather than thrown.
 */
using System;
using System.Windows.Forms;
using EntityCache.Business.Accounting;
using EntityCache.Business;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using FormCustom;

namespace AccountingUi.Customers.Customers;

public partial class frmCustomerNewMaster : AccountingBaseForm
{
    private async void cmb_group_SelectedIndexChanged(object? sender, EventArgs e)
    {
        try
        {
            // Runs before the range checks, so the checks below read whatever code this leaves in
            // TxtCode.
            await RefreshCodeAsync();

            // A null Str makes this comparison false, so the setting is consulted only for a
            // loaded record whose Guid is empty.
            if (Str?.Guid == Guid.Empty)
            {
                if (!LocalSettingBusiness.GetSetting(ContextGuid).Customers.SuggestNextCode)
                    TxtCode.Text = "";
            }

            // The selection is stored first because the group is reloaded from Str.GroupGuid at
            // the empty-code branch and compared against it at the end.
            if (cmb_group.SelectedValue != null)
                Str!.GroupGuid = (Guid)cmb_group.SelectedValue!;

            #region CheckCode

            CusGroupBusiness? grp = null;
            if (cmb_group.SelectedValue != null)
                grp = await CusGroupBusiness.GetAsync(ContextGuid, (Guid)cmb_group.SelectedValue!);

            if (Str == null || Str.Guid == Guid.Empty || string.IsNullOrEmpty(Str.Family))
            {
                if (grp is not null && grp.TafsilGroupGuid != Guid.Empty)
                {
                    // For example, with a range of 1000 to 1999 and a typed 12, the check fails,
                    // the group's next code (say 1005) is tried, and 1000 is used only if that
                    // also fails.
                    var b = await TafsilBusiness.IsCodeTafsilInRangeAsync(ContextGuid, TxtCode.Text.ParseToLong(),
                        grp.TafsilGroupGuid);
                    if (!b)
                    {
                        TxtCode.Text = (await TafsilBusiness
                                .NextCodeInGroupAsync(ContextGuid, EnSystem.Customer, grp.TafsilGroupGuid))
                            ?.value.ToString();

                        b = await TafsilBusiness.IsCodeTafsilInRangeAsync(ContextGuid, TxtCode.Text.ParseToLong(),
                            grp.TafsilGroupGuid);
                        if (!b)
                            TxtCode.Text =
                                (await TafsilGroupBusiness.GetAsync(ContextGuid, grp.TafsilGroupGuid)).CodeMin.ToString();
                    }
                }
                else
                {
                    // Without a tafsil group there is no range to draw a code from, so the code is
                    // blanked.
                    TxtCode.Text = null;
                }
            }
            else
            {
                var tafsil =
                    await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Customer, Str.Guid);

                // A customer with no tafsil record gets an empty code here and takes the
                // empty-code branch below.
                var code = tafsil?.Code.ToString() ?? "";

                // With no group selected, TxtCode keeps whatever the earlier steps left in it.
                if (cmb_group.SelectedValue == null)
                    return;

                if (string.IsNullOrEmpty(code))
                {
                    grp = await CusGroupBusiness.GetAsync(ContextGuid, Str.GroupGuid);

                    if (grp is null || grp.TafsilGroupGuid == Guid.Empty)
                    {
                        TxtCode.Text = null;
                        return;
                    }
                    else
                    {
                        var b = await TafsilBusiness.IsCodeTafsilInRangeAsync(ContextGuid,
                            TxtCode.Text.ParseToLong(),
                            grp.TafsilGroupGuid);
                        if (!b)
                        {
                            code = (await TafsilBusiness.NextCodeInGroupAsync(ContextGuid, EnSystem.Customer,
                                    grp.TafsilGroupGuid))
                                ?.value.ToString();

                            b = await TafsilBusiness.IsCodeTafsilInRangeAsync(ContextGuid, code.ParseToLong(),
                                grp.TafsilGroupGuid);


                            if (!b)
                                code = (await TafsilGroupBusiness.GetAsync(ContextGuid,
                                    grp.TafsilGroupGuid)).CodeMin.ToString();
                        }
                        else
                        {
                            // The typed code already lies in the range, so it is kept as is.
                            code = TxtCode.Text;
                        }
                    }
                }
                else
                {
                    // With no group or no linked tafsil group, the stored code is checked against
                    // Guid.Empty as the tafsil group.
                    var b = await TafsilBusiness.IsCodeTafsilInRangeAsync(ContextGuid, code.ParseToLong(),
                        grp?.TafsilGroupGuid ?? Guid.Empty);

                    if (!b)
                    {
                        if (grp is null || grp.TafsilGroupGuid == Guid.Empty)
                        {
                            TxtCode.Text = null;
                            return;
                        }

                        code = (await TafsilBusiness.NextCodeInGroupAsync(ContextGuid, EnSystem.Customer,
                                grp.TafsilGroupGuid))
                            ?.value.ToString();

                        b = await TafsilBusiness.IsCodeTafsilInRangeAsync(ContextGuid, code.ParseToLong(),
                            grp.TafsilGroupGuid);


                        if (!b)
                            code = (await TafsilGroupBusiness.GetAsync(ContextGuid,
                                grp.TafsilGroupGuid)).CodeMin.ToString();
                    }
                }

                // Keeps the customer's tafsil group in step with the newly chosen customer group.
                if (grp is not null)
                {
                    Str.TafsilGroupGuid = grp.TafsilGroupGuid;

                    (await Str.GetTafsilAsync(EnSystem.Customer)).TafsilGroupGuid = grp.TafsilGroupGuid;
                }

                // After the assignment above these match whenever a group is selected, so the
                // derived code is shown.
                if (((Guid?)cmb_group.SelectedValue ?? Guid.Empty) == (Str?.GroupGuid ?? Guid.Empty))
                    TxtCode.Text = code;
                else if (Str.Guid == Guid.Empty)
                    TxtCode.Text = (await TafsilBusiness.NextCodeInGroupAsync(ContextGuid, EnSystem.Customer,
                            Str.Guid))
                        ?.value.ToString();
            }

            #endregion
        }
        catch (Exception ex)
        {
            // The handler is async void, so an exception escaping it would not reach any caller.
            Log.Error(ex, "");
        }
    }
}
