/*
 * Two click handlers of this partial control. The post handler keeps only the current sanad's
 * detail rows typed Intact_Commodity and binds them, sortable, to the grid's binding source; it
 * warns and stops when there are none. The source handler edits the selected grid row: non-manual
 * rows go through CLSEditSanad, and manual rows with a quantity open FRMDecimalSelect with a unit
 * price taken from the amount, then write its results back. Both handlers log exceptions instead
 * of rethrowing them.
 */
using System;
using AccountingUi.Decimal;
using AccountingUi.Forms;
using AccountingDAL.Public;
using System.Windows.Forms;
using AccountingDAL.Extensions;
using AccountingDAL.Gardesh_hesab;
using AccountingDAL.Sanad;
using DevComponents.DotNetBar;
using EntityCache.Business;
using FormCustom;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.SpecialMethod;
using Serilog;
using System.ComponentModel;
using System.Linq;
using AccountingUi.Controls;
using EntityCache.Entities;
using DbUtilities;
using FormCustom.Dlg;
using AccountingDAL.Sanad.DataAccessesLayer;
using AccountingDAL.Services.Sanad;
using static AccountingUi.Sanad.UcSourceSearch;
using DevComponents.DotNetBar.Controls;
using AccountingDAL.Reports;
using Error = DevComponents.DotNetBar.Controls.Error;

namespace AccountingUi.SanadUi
{
    public partial class UcSanadNew : UserControl, IHasContext
    {
        private async void btpost_Click(object sender, EventArgs e)
        {

            try
            {
                // The null-conditional chain yields null when Sanad or its detail list is missing,
                // so the check below covers that case as well as an empty filter result.
                var details = Sanad?.ListSanad_Det?.Where(q => q.AsType == Document.Intact_Commodity);

                if (details == null || !details.Any())
                {
                    await this.ShowWarningAsync("سند جاری شامل اقلام غیر اتومات نمی باشد", "هشدار");
                    return;
                }

                sanadDetBusinessBindingSource.DataSource = details.ToSortableBindingList();

            }
            catch (Exception ce)
            {
                // The exception is logged with an empty message and the user is not told.
                Log.Error(ce, "");
            }
        }


        private async void picSource_OnClick(object sender, EventArgs e)
        {

            try
            {

                // The group stays disabled while this handler awaits or shows dialogs; the finally
                // block re-enables it on every exit, including the early returns.
                ucGroupBox1.Enabled = false;

                DGrid.Focus();

                if (DGrid.CurrentRow == null)
                    return;

                if (!IsManualSanad(DGrid.CurrentRow.Index))
                {

                    // On OK, OnSanadChanged receives the master sanad number, or 0 when the
                    // selected item or its master is null.
                    if (await CLSEditSanad.EditSanadAsync(ContextGuid: ContextGuid, owner: this.FindForm(), selectedItemAsType: SelectedItem.AsType, selectedItemGuid: SelectedItem.AsGuid,
                         access: Access, sanadNo: SanadNo) == DialogResult.OK)
                        OnSanadChanged?.Invoke(SelectedItem?.MasterSanadItem?.SanadNo ?? 0);
                    return;
                }


                // A zero or negative quantity skips the dialog, which also keeps the divisions
                // below from dividing by zero.
                if (SelectedItem.Qt > 0)
                {

                    decimal price = default(decimal);
                    if (Debit > 0)
                    {
                        // Math.Round on a decimal with a MidpointRounding rounds to a whole
                        // number, and ties go to the even value. For example, Credit 10 with Qt 4
                        // gives 2.5, which rounds to a price of 2. Debit 10 gives -2, because a
                        // debit yields a negative price.
                        price = -System.Math.Round(Debit / SelectedItem.Qt, MidpointRounding.ToEven);
                    }

                    else
                    {
                        price = System.Math.Round(Credit / SelectedItem.Qt, MidpointRounding.ToEven);
                    }
                    // Without a decimal guid the dialog cannot be built, so the handler exits.
                    if (SelectedItem.DecimalGuid == null)
                        return;
                    FRMDecimalSelect frm = new FRMDecimalSelect(ContextGuid, SelectedItem.DecimalGuid.Value, SelectedItem.Qt, price, Description);
                    this.CheckVisibility();
                    if (frm.ShowDialog(this) == DialogResult.OK)
                    {
                        Description = frm.FullDesc;
                        // The new amount goes back to the side that was used before. When Debit is
                        // not positive, Credit is overwritten.
                        if (Debit > 0)
                        {
                            Debit = frm.Price;
                        }
                        else
                        {
                            Credit = frm.Price;
                        }
                        // A null Current clears DecimalGuid.
                        SelectedItem.DecimalGuid = frm.Current?.Guid;
                        SelectedItem.Qt = frm.QT;
                    }
                }
            }
            catch (Exception ce)
            {
                Log.Error(ce, "");
            }
            finally
            {
                ucGroupBox1.Enabled = true;
            }
        }
    }
}
