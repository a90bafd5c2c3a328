/*
 * Lets the user choose a detail (tafsil) account at one of four levels for the current grid row,
 * then fills in a missing moein from the relations of that tafsil's group. SelectTafsilAsync reads
 * the row's current values and opens FRMTafsil_Main in select mode. After the user confirms, it
 * writes the choice through SelectedItem and raises OnMoeinSelected and OnTafsilSelected so
 * listeners can react, then moves focus onward or back to the tafsil code cell. ImportDet rebinds
 * the grid to the document's lines whose type is not Automation. Both methods log exceptions
 * instead of passing them to callers.
 */
#region

using AccountingDal;
using AccountingUi.Hesab;
using AccountingUi.Hesab.Forms;
using AccountingUi.Hesab.Forms.Moein;
using AccountingUi.Hesab.Forms.Tafsil;
using AccountingUi.Properties;
using DevComponents.DotNetBar;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Newtonsoft.Json;

#endregion


namespace AccountingUi.SanadUi
{
    public partial class UcSanadNew : UserControl, IHasContext
    {
       
           
        private async Task SelectTafsilAsync(EnMoeinTafsilRelationLevel level)
        {
            try
            {
                // Guid.Empty here means no item is selected or the row has no moein yet, and only
                // in that case does the method later resolve a moein after the tafsil is chosen.
                var guidMoein = SelectedItem?.MoeinGuid ?? Guid.Empty;
                Guid? guidTafsil = null;
                EnTafsilLevel enTafsilLevel2 = default(EnTafsilLevel);
                // Maps the requested relation level to the row's current tafsil and to the
                // matching EnTafsilLevel passed to the dialog; for example, Three gives
                // TafsilGuid3 and Level3. Any other enum value leaves guidTafsil null and the
                // level at its default.
                switch (level)
                {
                    case EnMoeinTafsilRelationLevel.One:
                        guidTafsil = SelectedItem?.TafsilGuid ?? Guid.Empty;
                        enTafsilLevel2 = EnTafsilLevel.Level1;
                        break;
                    case EnMoeinTafsilRelationLevel.Two:
                        guidTafsil = SelectedItem?.TafsilGuid2 ?? Guid.Empty;
                        enTafsilLevel2 = EnTafsilLevel.Level2;
                        break;
                    case EnMoeinTafsilRelationLevel.Three:
                        guidTafsil = SelectedItem?.TafsilGuid3 ?? Guid.Empty;
                        enTafsilLevel2 = EnTafsilLevel.Level3;
                        break;
                    case EnMoeinTafsilRelationLevel.Four:
                        guidTafsil = SelectedItem?.TafsilGuid4 ?? Guid.Empty;
                        enTafsilLevel2 = EnTafsilLevel.Level4;
                        break;
                }

                // The grid gets focus before its current row is read, so the checks below act on
                // the row the user is on.
                DGrid.Focus();
                if (DGrid.CurrentRow == null)
                {
                    await this.ShowWarningAsync(PacketParser.Utilities.GetTranslate("هیچ حسابی جهت انتخاب وجود ندارد"), "هشدار");
                    return;
                }
                // Automatically generated lines cannot be edited here; the user only gets a
                // message and nothing changes.
                if (!IsManualSanad(DGrid.CurrentRow.Index))
                {
                    this.ShowMessage(PacketParser.Utilities.GetTranslate("ویرایش اقلام اتوماتیک سند فقط از طریق اصلاح برگه اصلی امکانپذیر است."), "پیغام سیستم");
                    return;
                }
                var cashierBusiness = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, CancellationToken.None);
                var userAcc = (await cashierBusiness.GetUserAsync(CancellationToken.None));

                // Without the Hesab_See permission the method returns without any message.
                if (!userAcc.UserAccess.Hesab.Hesab_See) return;

                if (DGrid.CurrentRow == null) return;
                // A Guid's text form is never empty, so the parse always runs and selectedGuid
                // ends up equal to guidMoein.
                var strGuid = guidMoein.ToString();
                Guid selectedGuid = Guid.Empty;
                if (!string.IsNullOrEmpty(strGuid))
                    selectedGuid = Guid.Parse(strGuid);

                // Reads the code typed in the tafsil code column of the same level and passes it
                // to the dialog; it stays empty when the cell has no value.
                var code = "";
                switch (level)
                {
                    case EnMoeinTafsilRelationLevel.One:
                        if (DGrid[DGCodeTafsil.Index, DGrid.CurrentRow.Index].Value != null)
                        {
                            code = DGrid[DGCodeTafsil.Index, DGrid.CurrentRow.Index].Value.ToString();
                        }

                        break;
                    case EnMoeinTafsilRelationLevel.Two:
                        if (DGrid[DGCodeTafsil2.Index, DGrid.CurrentRow.Index].Value != null)
                        {
                            code = DGrid[DGCodeTafsil2.Index, DGrid.CurrentRow.Index].Value.ToString();
                        }

                        break;
                    case EnMoeinTafsilRelationLevel.Three:
                        if (DGrid[DGCodeTafsil3.Index, DGrid.CurrentRow.Index].Value != null)
                        {
                            code = DGrid[DGCodeTafsil3.Index, DGrid.CurrentRow.Index].Value.ToString();
                        }

                        break;
                    case EnMoeinTafsilRelationLevel.Four:
                        if (DGrid[DGCodeTafsil4.Index, DGrid.CurrentRow.Index].Value != null)
                        {
                            code = DGrid[DGCodeTafsil4.Index, DGrid.CurrentRow.Index].Value.ToString();
                        }

                        break;
                }

                var frm = new FRMTafsil_Main(ContextGuid,Access, code, selectedGuid, level, enTafsilLevel2)
                {
                    SelectMode = true
                };
                this.CheckVisibility();
                // Only OK applies a choice; on cancel guidTafsil keeps its value from before the
                // dialog and drives the focus handling below.
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    // Each setter is awaited and guidTafsil is then read back from the item, so
                    // the focus decision uses the value actually stored on the row.
                    switch (level)
                    {
                        case EnMoeinTafsilRelationLevel.One:
                            await SelectedItem.SetTafsilGuidAsync(frm.SelectedGuid);
                            guidTafsil = SelectedItem?.TafsilGuid ?? Guid.Empty;
                            break;
                        case EnMoeinTafsilRelationLevel.Two:
                            await SelectedItem.SetTafsil2GuidAsync(frm.SelectedGuid);
                            guidTafsil = SelectedItem?.TafsilGuid2 ?? Guid.Empty;
                            break;
                        case EnMoeinTafsilRelationLevel.Three:
                            await SelectedItem.SetTafsil3GuidAsync(frm.SelectedGuid);
                            guidTafsil = SelectedItem?.TafsilGuid3 ?? Guid.Empty;
                            break;
                        case EnMoeinTafsilRelationLevel.Four:
                            await SelectedItem.SetTafsil4GuidAsync(frm.SelectedGuid);
                            guidTafsil = SelectedItem?.TafsilGuid4 ?? Guid.Empty;
                            break;
                    }

                    // When the row already had a moein, only the tafsil event is raised; otherwise
                    // a moein is derived from the chosen tafsil.
                    if (selectedGuid == Guid.Empty)
                    {
                        var tfa = await TafsilBusiness.GetAsync(ContextGuid,Sysstem, guidTafsil.GetValueOrDefault());
                        // Loads the moein relations of the chosen tafsil's group and keeps only
                        // those at the same level, so relations for other levels do not affect the
                        // count.
                        var countRelationMoein = (await MoeinTafsilGroupRelationsBusiness.GetAllAsync(ContextGuid, null, tfa?.TafsilGroupGuid))?.Where(q =>
                            q.Level == level);
                        // With exactly one relation the moein is set without a dialog. For
                        // example, if the group is linked to one moein at level Two, that moein
                        // comes from the tafsil group's GetMoeinGuidAsync and is stored on the
                        // row.
                        if (countRelationMoein?.Count() == 1)
                        {
                            var par = await TafsilGroupBusiness.GetAsync(ContextGuid,
                                    tfa?.TafsilGroupGuid ?? Guid.Empty, EnSystem.Accounting);
                            var parentGuid = ContextGuid;
                            var moein = await MoeinBusiness.GetAsync(contextGuid: parentGuid, await par.GetMoeinGuidAsync());
                            
                            // The moein is stored before the events fire, so handlers see the
                            // updated item.
                            await SelectedItem.SetMoeinGuidAsync(moein.Guid);
                            OnMoeinSelected?.Invoke(moein.Guid);
                            OnTafsilSelected?.Invoke(SelectedItem);
                        }
                        else if (countRelationMoein != null && countRelationMoein.Any())
                        {
                            // Several relations: FRMMoein_Main is opened with the tafsil so the
                            // user picks among them; on cancel no event is raised.
                            var frmMoeinMain =
                                new FRMMoein_Main(ContextGuid,tfa);
                            this.CheckVisibility();
                            if (frmMoeinMain.ShowDialog(this) == DialogResult.OK)
                            {
                                await SelectedItem.SetMoeinGuidAsync(frmMoeinMain.SelectedGuid);
                                OnMoeinSelected?.Invoke(frmMoeinMain.SelectedGuid);
                                OnTafsilSelected?.Invoke(SelectedItem);
                            }
                           
                        }
                        else if (countRelationMoein == null || !countRelationMoein.Any())
                        {
                            // No relations, or none could be loaded: the general FRMKolMoein
                            // picker is opened instead.
                            var frmKolMoein =
                                new FRMKolMoein(ContextGuid,true, "", false);
                            if (frmKolMoein.ShowDialog(this) == DialogResult.OK)
                            {
                                await SelectedItem.SetMoeinGuidAsync(frmKolMoein.SelectedMoeinGuid);
                                OnMoeinSelected?.Invoke(frmKolMoein.SelectedMoeinGuid);
                                OnTafsilSelected?.Invoke(SelectedItem);
                            }

                        }
                    }
                    else
                    {

                        // The existing moein is kept; listeners are told only that the tafsil
                        // changed.
                        OnTafsilSelected?.Invoke(SelectedItem);

                    }
                }

                // If the row has a tafsil after the dialog, a Tab key press moves to the next
                // cell. If not, the current cell goes back to the tafsil code column of the same
                // level so the user can enter it again.
                if (DGrid.CurrentRow != null)
                {
                    if (guidTafsil.GetValueOrDefault() != Guid.Empty)
                    {
                        SendKeys.Send("{Tab}");
                    }
                    else
                    {
                        switch (level)
                        {
                            case EnMoeinTafsilRelationLevel.One:
                                DGrid.CurrentCell = DGrid[DGCodeTafsil.Index, DGrid.CurrentRow.Index];
                                break;
                            case EnMoeinTafsilRelationLevel.Two:
                                DGrid.CurrentCell = DGrid[DGCodeTafsil2.Index, DGrid.CurrentRow.Index];
                                break;
                            case EnMoeinTafsilRelationLevel.Three:
                                DGrid.CurrentCell = DGrid[DGCodeTafsil3.Index, DGrid.CurrentRow.Index];
                                break;
                            case EnMoeinTafsilRelationLevel.Four:
                                DGrid.CurrentCell = DGrid[DGCodeTafsil4.Index, DGrid.CurrentRow.Index];
                                break;
                        }
                    }

                    DGrid.Focus();
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a null SelectedItem while a setter is awaited, is logged
                // with an empty message, and the user sees nothing.
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// It is async void, so callers cannot await it or catch its errors; the try block catches
        /// and logs them itself.
        /// </summary>
        private async void ImportDet()
        {
            try
            {
                // Null-safe on both the document and its line list, and keeps only lines whose
                // AsType is not Automation.
                var allSanad_Det = Sanad?.ListSanad_Det?.Where(q => q.AsType != Document.Automation);
                // A missing document or an empty filtered result shows a warning and leaves the
                // current binding as it was.
                if (allSanad_Det == null || !allSanad_Det.Any())
                {
                    await this.ShowWarningAsync(PacketParser.Utilities.GetTranslate("سند جاری شامل اقلام اتومات نمی باشد"), "هشدار");
                    return;
                }

                // Replaces the binding source's data with a sortable list built from the filtered
                // lines, so the grid shows only those lines.
                sanadDetBusinessBindingSource.DataSource = allSanad_Det.ToSortableBindingList<Sanad_DetBusiness>();
            }
            catch (Exception ex)
            {
                // Errors are logged and not shown to the user.
                Log.Error(ex, "");
            }

        }
    }
}
