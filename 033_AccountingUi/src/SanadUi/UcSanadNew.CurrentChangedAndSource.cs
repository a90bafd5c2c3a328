/*
 * Two event handlers for the UcSanadNew control that work on the detail rows of the current Sanad.
 * OnCurrentChanged filters those rows to the ones whose AsType is Document.PayamakPouya and binds
 * them to the grid. picSource_OnClick acts on the grid's current row. A row that is not manual
 * goes to CLSEditSanad, and OnSanadChanged is raised when that returns OK. A manual row with a
 * positive quantity opens FRMDecimalSelect and writes the chosen values back. Both handlers log
 * and swallow exceptions.
 */
using AccountingUi.SanadUi.SanadForms;
using AccountingDal;
using AccountingDal.Dal.DalSanad;
using AccountingDal.Model;
using AccountingUi.Basic_Information.Scale;
using AccountingUi.Decimal;
using AccountingUi.Emkanat;
using AccountingUi.Hesab;
using AccountingUi.InputForm;
using AccountingUi.Operation.FRMSend;
using AccountingUi.Properties;
using AccountingUi.Sanad.ERJ;
using AccountingUi.SanadUi.SanadForms.SanadFormPrint;
using AccountingUi.Tafzili;
using Calculator;
using EntityCache.Business;
using EntityCache.CachData;
using EntityCache.ViewModel;
using FormCustom;
using FormCustom.EventArguments;
using NPIndependence;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using AccountingUi.Basic_Information;
using Payamak;
using Pos2PC.EntityTab;
using Serilog;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using TimeAttendanceDAL;

namespace AccountingUi.SanadUi
{
    public partial class UcSanadNew : UserControl, IHasContext
    {
        async void OnCurrentChanged(object? sender, EventArgs e)
        {
            try
            {
                // If Sanad or its detail list is null, the chain yields null, and the check below
                // handles that.
                var manualItems = Sanad?.ListSanad_Det
                    ?.Where(q => q.AsType == Document.PayamakPouya)
                    .ToList();
                if (manualItems == null || manualItems.Count ==0)
                {
                    await this.ShowWarningAsync(PacketParser.Utilities.GetTranslate("سند جاری شامل اقلام غیر اتومات نمی باشد"), "هشدار");
                    return;
                }
                // The binding source is only replaced when at least one matching row exists;
                // otherwise the grid keeps its previous rows.
                sanadDetBusinessBindingSource.DataSource = manualItems.ToSortableBindingList();
            }
            catch (Exception ex)
            {
                // Because the handler is async void, logging here is the only place a failure is
                // recorded.
                Log.Error(ex, "");
            }

        }
        async void picSource_OnClick(object? sender, EventArgs e)
        {
            try
            {
                // The group box stays disabled while the handler runs, and the finally block
                // re-enables it on every return path.
                ucGroupBox1.Enabled = false;
                DGrid.Focus();
                if (DGrid.CurrentRow == null )
                {
                    return;
                }
                if (!IsManualSanad(DGrid.CurrentRow.Index))
                {
                    // Only if this edit returns OK is OnSanadChanged raised, with the master Sanad
                    // number or 0 when that is missing.
                    var res = await CLSEditSanad.EditSanadAsync(ContextGuid, FindForm(), SelectedItem.AsType, SelectedItem.AsGuid, Access, SanadNo);
                    if(res == DialogResult.OK)
                    {
                        OnSanadChanged?.Invoke(SelectedItem?.MasterSanadItem?.SanadNo ?? 0);
                    }
                }
                else
                {
                    // Requiring Qt > 0 guards the divisions below against a zero divisor.
                    if (SelectedItem.Qt > 0)
                    {
                        decimal price = 0;
                        // For example, Debit 1000 with Qt 3 gives -333 (333.33 rounded to even),
                        // while Credit 1000 gives 333.
                        if (Debit > 0)
                            price = -Math.Round((Debit / SelectedItem.Qt), 0);
                        else
                            price = Math.Round((Credit / SelectedItem.Qt), 0);

                        // Without a DecimalGuid the dialog cannot be opened, so the handler
                        // returns and the finally block re-enables the group box.
                        if (SelectedItem.DecimalGuid == null)
                            return;
                        FRMDecimalSelect frm = new FRMDecimalSelect(ContextGuid, SelectedItem.DecimalGuid.Value, SelectedItem.Qt, price, Description);
                        this.CheckVisibility();
                        if (frm.ShowDialog(this) != DialogResult.OK)
                            return;
                        Description = frm.FullDesc;
                        // The chosen price is written back to whichever side the original price
                        // came from.
                        if (Debit > 0)
                            Debit = frm.Price;
                        else
                            Credit = frm.Price;
                        // If the dialog has no current selection, DecimalGuid becomes null.
                        SelectedItem.DecimalGuid = frm.Current?.Guid;
                        SelectedItem.Qt = frm.QT;
                    }
                }
                DGrid.Focus();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                ucGroupBox1.Enabled = true;
            }
        }
    }
}
