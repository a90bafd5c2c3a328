/*
 * Handles choosing a tafsil at one of four levels for the current line of DGrid. SelectTafsilAsync
 * checks the row and the user's access, then opens FRMTafsil_Main in select mode, seeded with the
 * code typed in that level's cell. It writes the chosen Guid to SelectedItem. When the line had no
 * moein yet, it derives one from the tafsil's group relations or asks the user for one, and it
 * raises OnMoeinSelected and OnTafsilSelected. Afterwards it moves focus on or back to the level's
 * code cell. DisplaySelectedSanadDetListAsync binds the current Sanad's lines, except those of
 * type Document.AutoDaryaft, to sanadDetBusinessBindingSource.
 */
using System.Dynamic;
using System.Linq.Expressions;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace AccountingUi.SanadUi;

public partial class UcSanadNew : UserControl, IHasContext
{
    private async Task SelectTafsilAsync(EnMoeinTafsilRelationLevel level)
    {
        // Captured before any dialog runs, so a line whose moein is empty (or with no
        // SelectedItem) later takes the branch that derives a moein from the chosen tafsil.
        var oldMoeinGuid = SelectedItem?.MoeinGuid ?? Guid.Empty;
        // Holds the level's current tafsil before the dialog. If the dialog is cancelled this
        // value decides the final focus move: a line that already had a tafsil tabs onward. A
        // level outside level1 to level4 gives null here.
        Guid? savedTafsilGuid = level switch
        {
            EnMoeinTafsilRelationLevel.level1 => SelectedItem?.TafsilGuid ?? Guid.Empty,
            EnMoeinTafsilRelationLevel.level2 => SelectedItem?.TafsilGuid2 ?? Guid.Empty,
            EnMoeinTafsilRelationLevel.level3 => SelectedItem?.TafsilGuid3 ?? Guid.Empty,
            EnMoeinTafsilRelationLevel.level4 => SelectedItem?.TafsilGuid4 ?? Guid.Empty,
            _ => null
        };
        
        // Any exception is logged and swallowed, so a failed lookup leaves the line partly updated
        // and shows no message to the user.
        try
        {
            
            
            DGrid.Focus();
            if (DGrid.CurrentRow == null)
            {
                await this.ShowWarningAsync("هیچ حسابی جهت انتخاب وجود ندارد", "هشدار");
                return;
            }

            // Only manual lines may be edited here; automatic lines show a message and the method
            // stops.
            if (!IsManualSanad(DGrid.CurrentRow.Index))
            {
                this.ShowMessage(@"ویرایش اقلام اتوماتیک سند فقط از طریق اصلاح برگه اصلی امکانپذیر است.",
                    @"پیغام سیستم");
                return;
            }

            var userAcc = await (await CashierBusiness.GetCurrentCashierAsync(ContextGuid)).GetUserAsync();
            // A user without Hesab_See access gets no message; the method simply returns.
            if (!userAcc.UserAccess.Hesab.Hesab_See) return;

            if (DGrid.CurrentRow == null)
                return;
            // Guid.ToString never yields an empty string, so the parse always runs and oId ends up
            // equal to oldMoeinGuid (Guid.Empty when there was no moein).
            var idMoein = oldMoeinGuid.ToString();
            var oId = Guid.Empty;
            if (!string.IsNullOrEmpty(idMoein)) oId = Guid.Parse(idMoein);


            // The search text is the code currently shown in the level's tafsil code column, or
            // empty when that cell is null. It pre-filters the tafsil list in the dialog.
            var search = "";
            switch (level)
            {
                case EnMoeinTafsilRelationLevel.level1:
                    if (DGrid[DGCodeTafsil.Index, DGrid.CurrentRow.Index].Value != null)
                        search = DGrid[DGCodeTafsil.Index, DGrid.CurrentRow.Index].Value!.ToString()!;
                    break;
                case EnMoeinTafsilRelationLevel.level2:
                    if (DGrid[DGCodeTafsil2.Index, DGrid.CurrentRow.Index].Value != null)
                        search = DGrid[DGCodeTafsil2.Index, DGrid.CurrentRow.Index].Value!.ToString()!;
                    break;
                case EnMoeinTafsilRelationLevel.level3:
                    if (DGrid[DGCodeTafsil3.Index, DGrid.CurrentRow.Index].Value != null)
                        search = DGrid[DGCodeTafsil3.Index, DGrid.CurrentRow.Index].Value!.ToString()!;
                    break;
                case EnMoeinTafsilRelationLevel.level4:
                    if (DGrid[DGCodeTafsil4.Index, DGrid.CurrentRow.Index].Value != null)
                        search = DGrid[DGCodeTafsil4.Index, DGrid.CurrentRow.Index].Value!.ToString()!;
                    break;
            }


            var frmTafsil =
                new FRMTafsil_Main(ContextGuid, Access, search, oId, level)
                {
                    SelectMode = true
                };
            this.CheckVisibility();
            // Nothing on SelectedItem changes unless the dialog returns OK.
            if (frmTafsil.ShowDialog(this) == DialogResult.OK)
            {
                switch (level)
                {
                    case EnMoeinTafsilRelationLevel.level1:
                        await SelectedItem.SetTafsilGuidAsync(frmTafsil.SelectedGuid);
                        break;
                    case EnMoeinTafsilRelationLevel.level2:
                        await SelectedItem.SetTafsil2GuidAsync(frmTafsil.SelectedGuid);
                        break;
                    case EnMoeinTafsilRelationLevel.level3:
                        await SelectedItem.SetTafsil3GuidAsync(frmTafsil.SelectedGuid);
                        break;
                    case EnMoeinTafsilRelationLevel.level4:
                        await SelectedItem.SetTafsil4GuidAsync(frmTafsil.SelectedGuid);
                        break;
                }

                // Re-read after the setter so the focus logic below sees the stored value. The
                // default arm keeps the earlier value for an unexpected level.
                savedTafsilGuid = level switch
                {
                    EnMoeinTafsilRelationLevel.level1 => SelectedItem?.TafsilGuid ?? Guid.Empty,
                    EnMoeinTafsilRelationLevel.level2 => SelectedItem?.TafsilGuid2 ?? Guid.Empty,
                    EnMoeinTafsilRelationLevel.level3 => SelectedItem?.TafsilGuid3 ?? Guid.Empty,
                    EnMoeinTafsilRelationLevel.level4 => SelectedItem?.TafsilGuid4 ?? Guid.Empty,
                    _ => savedTafsilGuid
                };

                // Only a line without a moein derives one from the tafsil. A line that already has
                // a moein keeps it and just raises OnTafsilSelected.
                if (oId == Guid.Empty)
                {
                    var tafsil = await DataAccess.TafsilBusiness.GetAsync(ContextGuid,Sysstem,savedTafsilGuid ?? Guid.Empty);
                    var oTafsil = tafsil;
                    var oTafsilGroup = oTafsil;
                    var tafsilGroup = await DataAccess.MoeinTafsilGroupRelationsBusiness.GetAllAsync(ContextGuid,null,oTafsilGroup?.TafsilGroupGuid);
                    // Keeps the group's relations whose TafsilOrder matches the level number; for
                    // example, level3 keeps only rows with TafsilOrder 3. An unknown level keeps
                    // none.
                    var selectedItems = tafsilGroup?.Where(_ => level switch
                    {
                        EnMoeinTafsilRelationLevel.level1 => _.TafsilOrder == 1,
                        EnMoeinTafsilRelationLevel.level2 => _.TafsilOrder == 2,
                        EnMoeinTafsilRelationLevel.level3 => _.TafsilOrder == 3,
                        EnMoeinTafsilRelationLevel.level4 => _.TafsilOrder == 4,
                        _ => false
                    });
                    // Exactly one matching relation means the moein is unambiguous. It is read
                    // from the tafsil's group rather than from the relation row, then stored on
                    // the line.
                    if (selectedItems?.Count() == 1)
                    {
                        var par = await DataAccess.TafsilGroupBusiness.GetAsync(ContextGuid,oTafsil?.TafsilGroupGuid??default);
                        var idMainMoein = await par.GetMoeinGuidAsync();
                        var mainMoein = await DataAccess.MoeinBusiness.GetAsync(ContextGuid,idMainMoein);
                        await SelectedItem.SetMoeinGuidAsync(mainMoein.Guid);
                        OnMoeinSelected?.Invoke(mainMoein.Guid);
                        OnTafsilSelected?.Invoke(SelectedItem);


                    }
                    else if (selectedItems is not null && selectedItems.Any())
                    {
                        // Several matching relations: the user picks the moein from FRMMoein_Main,
                        // which is built for this tafsil. Cancelling leaves the moein empty and
                        // raises no events.
                        var frmMoein = new FRMMoein_Main(ContextGuid, oTafsil);
                        this.CheckVisibility();
                        if (frmMoein.ShowDialog(this) == DialogResult.OK)
                        {
                            await SelectedItem.SetMoeinGuidAsync(frmMoein.SelectedGuid);
                            OnMoeinSelected?.Invoke(frmMoein.SelectedGuid);
                            OnTafsilSelected?.Invoke(SelectedItem);
                        }


                    }

                    else if (selectedItems is null || selectedItems.Count() == 0)
                    {
                        // A null group lookup or no matching relations falls back to the general
                        // FRMKolMoein picker.
                        var frmMoein = new FRMKolMoein(ContextGuid, true, "", false, null, null);
                        if (frmMoein.ShowDialog(this) == DialogResult.OK)
                        {
                            await SelectedItem.SetMoeinGuidAsync(frmMoein.SelectedMoeinGuid);

                            OnMoeinSelected?.Invoke(frmMoein.SelectedMoeinGuid);
                            OnTafsilSelected?.Invoke(SelectedItem);
                        }
                    }
                }
                else OnTafsilSelected?.Invoke(SelectedItem);
            }

            // The row may have gone away while dialogs were open, so it is checked again before
            // the grid's cells are indexed.
            if (DGrid.CurrentRow == null)
                return;
            // A non-empty tafsil moves input to the next cell; an empty one puts the current cell
            // back on the level's code column so the user can type a code.
            if ((savedTafsilGuid ?? Guid.Empty) != Guid.Empty)
                SendKeys.Send("{Tab}");
            else
                switch (level)
                {
                    case EnMoeinTafsilRelationLevel.level1:
                        DGrid.CurrentCell = DGrid[DGCodeTafsil.Index, DGrid.CurrentRow.Index];
                        break;
                    case EnMoeinTafsilRelationLevel.level2:
                        DGrid.CurrentCell = DGrid[DGCodeTafsil2.Index, DGrid.CurrentRow.Index];
                        break;
                    case EnMoeinTafsilRelationLevel.level3:
                        DGrid.CurrentCell = DGrid[DGCodeTafsil3.Index, DGrid.CurrentRow.Index];
                        break;
                    case EnMoeinTafsilRelationLevel.level4:
                        DGrid.CurrentCell = DGrid[DGCodeTafsil4.Index, DGrid.CurrentRow.Index];
                        break;
                }

            DGrid.Focus();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// async void, so callers cannot await it or see its errors; everything is caught and logged
    /// inside.
    /// </summary>
    private async void DisplaySelectedSanadDetListAsync()
    {
        try
        {
            // Keeps every line of the current Sanad except those whose AsType is
            // Document.AutoDaryaft. A missing Sanad or a missing line list gives null.
            var selecteds = Sanad?.ListSanad_Det?.Where(_ => _.AsType != Document.AutoDaryaft);
            // When nothing is left, the user sees a warning and the binding source keeps its
            // previous data.
            if (selecteds is null || !selecteds.Any())
            {
                await this.ShowWarningAsync("سند جاری شامل اقلام اتومات نمی باشد", "هشدار");
                return;
            }

            // The filter is enumerated into a sortable binding list here, so later changes to
            // ListSanad_Det do not show until this runs again.
            sanadDetBusinessBindingSource.DataSource = selecteds?.ToSortableBindingList(CancellationToken.None);
        }
        catch (Exception exception)
        {
            Log.Error(exception,"");
        }
    }
}
