/*
 * Opens a turnover view for the account code under the grid's current cell. The current column
 * decides which Guid is read from SelectedItem. The Moein column opens a Moein filter form. Each
 * of the four Tafsil columns first counts the accounts linked to that Tafsil, then opens either a
 * Moein–Tafsil form or a per-person turnover report. An empty Guid, or any other column, ends the
 * call with nothing shown, and exceptions are logged rather than raised.
 */
using DevComponents.DotNetBar;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;
using EntityCache.ClientHub;
using EntityCache.Entities.SmartSystem.Accounting;
using Mohasebe;
using PacketParserStandard;
using PayamakSettings;
using PrintV6.Extentions;
using Stimulsoft.Report;
using AccountingUi.Hesab;
using AccountingUi.Report;
using AccountingUi.Report.NazaratiNaghd;
using AccountingUi.SanadUi.Forms;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Payam = Payamak_Hesabdari.Forms;
using Serilog;
using AccountingDal.Access.Interfaces;
using PacketParser.BusinessLayer.Abstraction;
using PacketParser.BusinessLayer.Models;
using PacketParser.FormCustom;
using PacketParser.FormCustom.Interfaces;
using PacketParser.Entities.Interfaces;
using PacketParser.BusinessLayer;
using System.Runtime.InteropServices;
using PacketParser.Enums;
using PacketParser.Assistance;
using PacketParser.Native;
using System.Web;
using AccountingUi.Report.Filter_Forms;
using Microsoft.Data.SqlClient;
using PacketParser.Entities;
using PacketParser.FormCustom.Utility;

namespace AccountingUi.SanadUi
{
    public partial class UcSanadNew : UserControl, IHasContext
    {
          /// <summary>
          /// The whole body sits inside one try, so exceptions from the awaited lookups or from
          /// opening the forms end in the catch below instead of faulting the returned task.
          /// </summary>
          private async Task GetGardeshAsync()
        {
            try
            {
                DGrid.Focus();
                // Only the current cell's column is checked here; the row data comes from
                // SelectedItem, so both must point at the same record for the right code to open.
                if (DGrid.CurrentCell.ColumnIndex == DGCodeMoein.Index)
                {
                    // A null SelectedItem and an unset Moein both become Guid.Empty, so this one
                    // early return covers having no row as well as having no code.
                    var moeinGuid = SelectedItem?.MoeinGuid ?? Guid.Empty;
                    if (moeinGuid == Guid.Empty) return;
                    FRMFilterMoein frm = new FRMFilterMoein(ContextGuid, moeinGuid, Access);
                    FormCustom.Utilities.CheckVisibility(this);
                    // Show is modeless with this control as owner, so the method returns as soon
                    // as the form appears.
                    frm.Show(this);
                }
                else if (DGrid.CurrentCell.ColumnIndex == DGCodeTafsil.Index)
                {
                    var tafciGuid = SelectedItem?.TafsilGuid ?? Guid.Empty;
                    if (tafciGuid == Guid.Empty) return;
                    // The linked accounts are fetched here only to be counted, which picks the
                    // view to open.
                    var accountPocoTable = await AccountBusiness.GetAllAsync(ContextGuid, tafciGuid);
                    // A null result turns the count into a null int?, the comparison is false, and
                    // the single-Tafsil report opens; zero or one account does the same. For
                    // example, two linked accounts take this branch and one does not.
                    if (accountPocoTable?.Count() > 1)
                    {
                        // The bounds of now minus 50 years and now plus 50 years give a 100-year
                        // window centered on the current time, so only postings outside that span
                        // are left out.
                        var frmMoein =
                            new frmMoeinTafsil(ContextGuid, tafciGuid, Access,
                                DateTime.Now.AddYears(-50), DateTime.Now.AddYears(50));
                        FormCustom.Utilities.CheckVisibility(this);
                        frmMoein.Show(this);
                        return;
                    }
                    // The Tafsil entity is loaded only after the several-accounts case has already
                    // returned.
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, Sysstem, tafciGuid);
                    var frm = new FRMRPTGardeshPerson(ContextGuid, Access, tafsil, DateTime.Now.AddYears(-50),
                        DateTime.Now.AddYears(50), true);
                    FormCustom.Utilities.CheckVisibility(this);
                    // ShowDialog is modal, unlike the several-accounts form, so the method does
                    // not finish until the report is closed.
                    frm.ShowDialog(this);
                }
                else if (DGrid.CurrentCell.ColumnIndex == DGCodeTafsil2.Index)
                {
                    // Same steps as the first Tafsil column, reading the second Tafsil Guid; any
                    // change to one of these four branches must be repeated in the other three.
                    var tafciGuid = SelectedItem?.TafsilGuid2 ?? Guid.Empty;
                    if (tafciGuid == Guid.Empty) return;
                    var accountPocoTable = await AccountBusiness.GetAllAsync(ContextGuid, tafciGuid);
                    if (accountPocoTable?.Count() > 1)
                    {
                        var frmMoein =
                            new frmMoeinTafsil(ContextGuid, tafciGuid, Access,
                                DateTime.Now.AddYears(-50), DateTime.Now.AddYears(50));
                        FormCustom.Utilities.CheckVisibility(this);
                        frmMoein.Show(this);
                        return;
                    }
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, Sysstem, tafciGuid);
                    var frm = new FRMRPTGardeshPerson(ContextGuid, Access, tafsil, DateTime.Now.AddYears(-50),
                        DateTime.Now.AddYears(50), true);
                    FormCustom.Utilities.CheckVisibility(this);
                    frm.ShowDialog(this);
                }
                else if (DGrid.CurrentCell.ColumnIndex == DGCodeTafsil3.Index)
                {
                    // Same flow, driven by the third Tafsil Guid.
                    var tafciGuid = SelectedItem?.TafsilGuid3 ?? Guid.Empty;
                    if (tafciGuid == Guid.Empty) return;
                    var accountPocoTable = await AccountBusiness.GetAllAsync(ContextGuid, tafciGuid);
                    if (accountPocoTable?.Count() > 1)
                    {
                        var frmMoein =
                            new frmMoeinTafsil(ContextGuid, tafciGuid, Access,
                                DateTime.Now.AddYears(-50), DateTime.Now.AddYears(50));
                        FormCustom.Utilities.CheckVisibility(this);
                        frmMoein.Show(this);
                        return;
                    }
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, Sysstem, tafciGuid);
                    var frm = new FRMRPTGardeshPerson(ContextGuid, Access, tafsil, DateTime.Now.AddYears(-50),
                        DateTime.Now.AddYears(50), true);
                    FormCustom.Utilities.CheckVisibility(this);
                    frm.ShowDialog(this);
                }
                else if (DGrid.CurrentCell.ColumnIndex == DGCodeTafsil4.Index)
                {
                    // Same flow, driven by the fourth Tafsil Guid.
                    var tafciGuid = SelectedItem?.TafsilGuid4 ?? Guid.Empty;
                    if (tafciGuid == Guid.Empty) return;
                    var accountPocoTable = await AccountBusiness.GetAllAsync(ContextGuid, tafciGuid);
                    if (accountPocoTable?.Count() > 1)
                    {
                        var frmMoein =
                            new frmMoeinTafsil(ContextGuid, tafciGuid, Access,
                                DateTime.Now.AddYears(-50), DateTime.Now.AddYears(50));
                        FormCustom.Utilities.CheckVisibility(this);
                        frmMoein.Show(this);
                        return;
                    }
                    var tafsil = await TafsilBusiness.GetAsync(ContextGuid, Sysstem, tafciGuid);
                    var frm = new FRMRPTGardeshPerson(ContextGuid, Access, tafsil, DateTime.Now.AddYears(-50),
                        DateTime.Now.AddYears(50), true);
                    FormCustom.Utilities.CheckVisibility(this);
                    frm.ShowDialog(this);
                }
            }
            catch (Exception exception)
            {
                // The message template is empty, so only the logged exception identifies the
                // failure, and nothing is shown to the user from here.
                Log.Error(exception, "");
            }

        }
    }
}
