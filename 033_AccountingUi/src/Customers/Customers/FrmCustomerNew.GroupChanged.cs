/*
 * Reacts to a change of customer group by recomputing the code shown in TxtCode and copying the
 * chosen group onto Str and its accounting tafsil. The chosen group is stored on Str first, then
 * the group record is loaded. A saved customer with a family name starts from its stored
 * accounting tafsil code. Any other customer starts from the code already typed. In both cases a
 * code outside the group's tafsil range is replaced by the group's next code, or by its minimum if
 * that is also outside. Exceptions are logged inside this async void handler instead of escaping.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom.Cache;
using PacketParser;
using PacketParser.Entities;
using Serilog;
using System;
using System.Windows.Forms;

namespace AccountingUi.Customers.Customers
{
    public partial class FrmCustomerNew : CacheBaseForm
    {
        private async void cmb_group_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                await RefreshCodeAsync();
                // Only for a new record (empty Guid) whose local setting turns off next-code
                // suggestion is the code cleared; a null Str skips this.
                if (Str?.Guid == Guid.Empty &&
                    !LocalSettingBusiness.GetSetting(ContextGuid).Customers.SuggestNextCode)
                {
                    TxtCode.Text = "";
                }
                if (cmb_group.SelectedValue != null)
                {
                    // The unboxing cast expects the combo's SelectedValue to hold a Guid.
                    Str.GroupGuid = (Guid)cmb_group.SelectedValue;
                }
                CusGroupBusiness? group = null;
                if (cmb_group.SelectedValue != null)
                    group = await CusGroupBusiness.GetAsync(ContextGuid, (Guid)cmb_group.SelectedValue);

                // Saved customers with a family name take this branch; new ones or those without a
                // family name fall to the else branch below.
                if (Str != null && Str.Guid != Guid.Empty && !string.IsNullOrEmpty(Str.Family))
                {
                    var a = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, Str.Guid);
                    // codeMain stays empty when no accounting tafsil is found for the customer.
                    var codeMain = a?.Code.ToString() ?? "";
                    string codeHesab = codeMain;
                    // With no group selected the handler stops here and leaves TxtCode as it is.
                    if (cmb_group.SelectedValue == null)
                        return;

                    // With no stored code, the typed code is kept if it is in the group's range.
                    // Example: with range 1000–1999 and 2500 typed, the group's next code is
                    // fetched, and if that is also outside, 1000 (CodeMin) is used.
                    if (string.IsNullOrEmpty(codeMain))
                    {
                        group = await CusGroupBusiness.GetAsync(ContextGuid, Str.GroupGuid);
                        // A missing group, or a group not linked to a tafsil group, leaves no
                        // range to check, so the code is cleared.
                        if (group == null || group.TafsilGroupGuid == Guid.Empty)
                        {
                            TxtCode.Text = null;
                            return;
                        }

                        if (!await TafsilBusiness.IsCodeTafsilInRangeAsync(ContextGuid, TxtCode.Text.ParseToLong(),
                                group.TafsilGroupGuid))
                        {
                            codeHesab =
                                (await TafsilBusiness.NextCodeInGroupAsync(ContextGuid, EnSystem.Accounting,
                                    group.TafsilGroupGuid))?.value.ToString();
                            if (!await TafsilBusiness.IsCodeTafsilInRangeAsync(ContextGuid,
                                    codeHesab.ParseToLong(), group.TafsilGroupGuid))
                            {
                                var tafsil1 =
                                    await TafsilGroupBusiness.GetAsync(ContextGuid, group.TafsilGroupGuid);
                                codeHesab = tafsil1.CodeMin.ToString();
                            }
                        }
                        else
                        {
                            codeHesab = TxtCode.Text;
                        }
                    }
                    else if (!await TafsilBusiness.IsCodeTafsilInRangeAsync(ContextGuid,
                                 codeMain.ParseToLong(), group?.TafsilGroupGuid ?? Guid.Empty))
                    {
                        // A stored code outside the newly selected group's range is replaced the
                        // same way: next code first, then the group minimum.
                        codeHesab =
                            (await TafsilBusiness.NextCodeInGroupAsync(ContextGuid, EnSystem.Accounting,
                                group.TafsilGroupGuid))?.value.ToString();
                        if (!await TafsilBusiness.IsCodeTafsilInRangeAsync(ContextGuid,
                                codeHesab.ParseToLong(), group.TafsilGroupGuid))
                        {
                            var tafsil1 =
                                await TafsilGroupBusiness.GetAsync(ContextGuid, group.TafsilGroupGuid);
                            codeHesab = tafsil1.CodeMin.ToString();
                        }
                    }

                    // Both Str and its accounting tafsil object get the group's tafsil group, so
                    // they stay in step with each other.
                    if (group != null)
                    {
                        Str.TafsilGroupGuid = group.TafsilGroupGuid;
                        var gt = await Str.GetTafsilAsync(EnSystem.Accounting);
                        gt.TafsilGroupGuid = group.TafsilGroupGuid;
                    }

                    // The result is shown only when the combo's group equals the group stored on
                    // Str.
                    if (((Guid?)cmb_group.SelectedValue ?? Guid.Empty) == (Str?.GroupGuid ?? Guid.Empty))
                    {
                        TxtCode.Text = codeHesab;
                    }
                    else if (Str.Guid == Guid.Empty)
                    {
                        TxtCode.Text =
                            (await TafsilBusiness.NextCodeInGroupAsync(ContextGuid, EnSystem.Accounting,
                                Str.Guid))?.value.ToString();
                    }
                }
                else
                {
                    // Here the typed code is kept only if it is in range. Otherwise it becomes the
                    // group's next code, or CodeMin as a last resort.
                    if (group != null && group.TafsilGroupGuid != Guid.Empty)
                    {
                        if (!await TafsilBusiness.IsCodeTafsilInRangeAsync(ContextGuid, TxtCode.Text.ParseToLong(),
                                group.TafsilGroupGuid))
                        {
                            TxtCode.Text =
                                (await TafsilBusiness.NextCodeInGroupAsync(ContextGuid, EnSystem.Accounting,
                                    group.TafsilGroupGuid))?.value.ToString();

                            if (!await TafsilBusiness.IsCodeTafsilInRangeAsync(ContextGuid, TxtCode.Text.ParseToLong(),
                                    group.TafsilGroupGuid))
                            {
                                var tafsil1 = await TafsilGroupBusiness.GetAsync(ContextGuid, group.TafsilGroupGuid);
                                TxtCode.Text = tafsil1.CodeMin.ToString();
                            }
                        }
                    }
                    else
                    {
                        // A group without a tafsil group gives no range to check, so the code box
                        // is emptied.
                        TxtCode.Text = null;
                    }
                }
            }
            catch (Exception exception)
            {
                // The error is logged and not rethrown, so TxtCode keeps whatever value it held
                // when the failure happened.
                Log.Error(exception, "");
            }
        }
    }
}
