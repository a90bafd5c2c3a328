/*
 * Handles two grid actions on this entry control: changing the moein account of the current row,
 * and inserting a moein (optionally with a tafsil) into a target row. The edit action checks that
 * the row exists and is manual, checks the current cashier's user for Hesab_See, opens FRMKolMoein
 * in select mode, then refocuses a code cell. The insert action picks a target row, asks
 * Ctrl_Moein_Main2 for codes, and loads moein, tafsil and description text into that row. It then
 * recomputes the row's cells and calls Calc_Bes_Bed. Both actions log any exception and swallow
 * it.
 */
using AccountingUi.ExtentionClass;
using AccountingUi.Hesab.Forms;
using DevComponents.DotNetBar;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Entities.Entities.AccountingDbEntities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using static PacketParser.Utilities;


namespace AccountingUi.SanadUi
{
    public partial class UcSanadNew : UserControl, IHasContext
    {

        public async Task BtnEditDetailsClick()
        {
            try
            {
                // The moein Guid is captured before the dialog opens, so the focus choice at the
                // end reflects the moein the item had beforehand.
                Guid MoeinGuid = SelectedItem?.MoeinGuid ?? Guid.Empty;
                if (DGrid.CurrentRow is null)
                {
                   await  this.ShowWarningAsync(GetTranslate("هیچ حسابی جهت انتخاب وجود ندارد"), "هشدار");
                    return;
                }

                // Rows that fail IsManualSanad get a message and the selection dialog is never
                // opened for them.
                if (!IsManualSanad(DGrid.CurrentRow.Index))
                {
                   this.ShowMessage(
                        GetTranslate(
                            "ویرایش اقلام اتوماتیک سند فقط از طریق اصلاح برگه اصلی امکانپذیر است."),
                        "پیغام سیستم");
                    return;
                }

                DGrid.Focus();
                // CurrentRow is checked again after focusing, and the method returns silently if
                // it is null.
                if (DGrid.CurrentRow is null)
                {
                    return;
                }
                var Csh = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);

                var acc = await Csh.GetUserAsync();

                // Without Hesab_See the method returns with no message shown.
                if (!acc.UserAccess.Hesab.Hesab_See)
                {
                    return;
                }

                var form = new FRMKolMoein(ContextGuid, true);
                form.SelectMode = true;
                // Only an OK result updates SelectedItem and raises OnMoeinSelected; on cancel the
                // focus step below still runs.
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    await SelectedItem.SetMoeinGuidAsync(form.SelectedMoeinGuid);
                    OnMoeinSelected?.Invoke(form.SelectedMoeinGuid);
                }


                // If the item already had a moein, the tafsil code cell gets focus; otherwise the
                // moein code cell does.
                var dgRow = MoeinGuid != Guid.Empty
                    ? DGrid[DGCodeTafsil.Index, DGrid.CurrentRow.Index]
                    : DGrid[DGCodeMoein.Index, DGrid.CurrentRow.Index];
                DGrid.CurrentCell = dgRow;
                DGrid.Focus();

            }

            catch (Exception e)
            {

                // The error is logged with an empty message and not rethrown, so awaiting callers
                // see the task complete normally.
                Log.Error(e,"");
            }
        }
        public async Task Btn_InsertMoeinClick(EnMoeinTafsilRelationLevel level)
        {
            try
            {
                // -1 stands for no current row.
                int CurrentRow = DGrid.CurrentRow?.Index ?? -1;
                if (CurrentRow < 0)
                {
                    // When a handler is attached, its returned RowIndex becomes the target row;
                    // otherwise a new row is appended to the grid.
                    if (OnMoeinCodeValidating != null)
                    {
                        var fa = await OnMoeinCodeValidating();
                        CurrentRow = fa.RowIndex;
                    }
                    else
                    {
                        CurrentRow = DGrid.Rows.Add();
                    }
                }

                // The item's current moein Guid is passed in, or Guid.Empty when there is no item.
                var aa = Ctrl_Moein_Main2(false, "", level, SelectedItem?.MoeinGuid ?? Guid.Empty);
                // Nothing is loaded when MoeinCode is null or empty, but Calc_Bes_Bed below still
                // runs.
                if (!(string.IsNullOrEmpty(aa?.MoeinCode)))
                {
                    // MoeinCode is parsed as a Guid here; a non-Guid string throws and is caught
                    // and logged.
                    var e = await MoeinBusiness.GetAsync(Guid.Parse(aa.MoeinCode), GetContextGuid());
                    var row = DGrid.Rows[CurrentRow];

                    
                    if (string.IsNullOrEmpty(aa?.TafsilCode))
                    {
                        await row.LoadMoeinAsync(e.Guid, ContextGuid);
                        // With mcb1 checked, all rows are cleared first when more than one item is
                        // selected, and then this row is validated using the moein name.
                        if (mcb1.Checked)
                        {
                            if (SelectedItems.Count > 1)
                                PublicValidateEmptyAllRows();
                            PublicValidate_Moein_or_Tafsil( DGrid.Rows[CurrentRow]
                                , "", e.Name);
                        }
                        // A zero debit cell sends the row to POS.Set_Row_Cells_Rows; a nonzero
                        // debit uses this control's Set_Row_Cells_Rows.
                        if (DGrid.Rows[CurrentRow].Cells[DGCodeBedehkar.Name].Value.ToDecimal() ==
                            0)
                            //محض حفظ سرعت برنامه همینجا تفضیل ثبت میگردد 
                            //و دیگر نیازی به عبور 
                            //از قفل گردیدن سرتیتر بدست کار و بستانکار نمی باشد
                            POS.Set_Row_Cells_Rows(false, CurrentRow);
                        else
                            // ReSharper disable once CSharpWarnings::CS4014
                            Set_Row_Cells_Rows(false,
                                CurrentRow);
                        // ReSharper disable once CSharpWarnings::CS4014
                        CheckTafsil();
                    }
                    else
                    {
                        // The moein is loaded before the tafsil is looked up by its code.
                        await row.LoadMoeinAsync(e.Guid, ContextGuid);
                      
                        var t = await TafsilBusiness.LoadByCodeAsync(ContextGuid, aa?.TafsilCode);

                        if (mcb1.Checked)
                        {
                            if (SelectedItems.Count > 1) PublicValidateEmptyAllRows();
                             PublicValidate_Moein_or_Tafsil( DGrid.Rows[CurrentRow]
                                , "", e.Name);
                        }
                        await row.LoadTafsilAsync(t.Guid, ContextGuid);

                        string aaaa;
                        // With EntityEvent, two generated texts are combined, so "A " and " B"
                        // become "A B" after FixFarsi and Trim. Otherwise the group's DefaultValue
                        // is used, with a fixed fallback text when it is empty and the moein code
                        // is in SpecialMoeins.
                        if (aa?.TafsilGroupBusiness?.DefaultValueGeneratorType ==
                            EnDefaultValueGeneratorType.EntityEvent)
                        {
                            var sanadGenerator =
                                await DefaultValueGenerators.GetReadyValueGenratorAsync("SanadDescription");

                            var description = await sanadGenerator
                                .GenerateValueAsync(ContextGuid, Sanad.SanadGuid);

                            var valueGenerator =
                                await DefaultValueGenerators.GetReadyValueGenratorAsync("SanadDetailDescription");

                            var FillSanadTitle =
                                await valueGenerator
                                    .GenerateValueAsync(ContextGuid, Sanad.SanadGuid);

                            aaaa = $"{description.FixFarsi().Trim()} {FillSanadTitle.FixFarsi().Trim()}";
                        }
                        else
                        {
                            aaaa = aa?.TafsilGroupBusiness.DefaultValue;

                            if (string.IsNullOrEmpty(aa?.TafsilGroupBusiness.DefaultValue) &&
                                MoeinBusiness.SpecialMoeins.Any(a => a.Equals(e.Code)))
                            {
                                aaaa = "خرید نقدی یا چکی";
                            }
                        }


                        // The charge cell is reset to 0 on every tafsil insert and set to the
                        // tafsil's DefaultValue only at Charge level.
                        DGrid.CurrentRow.Cells[DGCharge.Name].Value = 0;

                        if (level.TafsilTreeLevel == EnTafsilLevel.Charge)
                        {
                            DGrid.CurrentRow.Cells[DGCharge.Name].Value = t.DefaultValue;
                        }

                        await row.LoadTotal(UiGenerals.Nothing.ToGuid());

                        // Rowbymoeinguid decides whether the tafsil or the moein code cell
                        // receives focus.
                        DGrid.CurrentCell = Rowbymoeinguid != Guid.Empty
                            ? DGrid[DGCodeTafsil.Index, CurrentRow]
                            : DGrid[DGCodeMoein.Index, CurrentRow];

                        // The trimmed text is joined by a space to FillSanadDetailsTitle's result
                        // and stored through LoadLess, while LoadMore and LoadTozihKala receive
                        // empty strings.
                        aaaa = RemoveStartstringFirstrow(aaaa);
                        aaaa = $"{aaaa} {SanadDetailBusiness.FillSanadDetailsTitle(Sanad.SanadGuid)}";
                        await row.LoadLess(aaaa);
                        await row.LoadMore(string.Empty);

                        var ddf = RemoveStartstringFirstrow(string.Empty);
                        await row.LoadSanadRef(ddf);
                        await row.LoadTozihKala(string.Empty);
                        // This uses the same debit-based routing as the moein-only branch, but the
                        // local call is awaited here.
                        if (DGrid.Rows[CurrentRow].Cells[DGCodeBedehkar.Name].Value.ToDecimal() ==
                            0)
                            POS.Set_Row_Cells_Rows(false, CurrentRow);
                        else
                            await Set_Row_Cells_Rows(false, CurrentRow);
                        await CheckTafsil();
                    }



                    // The focus jump and OnMoeinSelected run only after a moein was loaded into
                    // the row.
                    AddFocus_BottomJump();

                    OnMoeinSelected?.Invoke(e.Guid);
                }

                // Totals are recalculated on every path that reaches here, including when no moein
                // was chosen.
                Calc_Bes_Bed();
            }
            catch (Exception e)
            {

                // The exception is logged and swallowed, so the caller's await completes without
                // error.
                Log.Error(e,"");
            }
        }
    }
}
