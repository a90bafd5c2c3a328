/*
 * Lets the user pick a Moein account for each of six visitor sale and back-sale slots on the
 * record being edited, and shows the chosen account's name next to each slot. Each click handler
 * opens an FRMKolMoein dialog built from the form's shared ContextGuid and lstMoeinguid and passes
 * its own name to FormCustom.Utilities.CheckVisibility. On OK it writes the selected guid into one
 * _currentObject property. It then loads that Moein through MoeinBusiness.GetAsync to fill the
 * matching text box. The handlers share state only through those form fields and differ only in
 * the property and text box they touch.
 */
using System;
using System.Windows.Forms;
using Accounting2006.Businesses;
using Common2006;
using DevComponents.DotNetBar.Controls;
using EntityCache;
using EntityCache.Business.Accounting;
using EntityCache.Entities.Accounting;
using System.Data.SqlClient;
using EntityCache.Business;
using Serilog;

namespace AccountingUi.Hesab.Forms.TafsilGroup
{
    public partial class frmTafsilGroupNew : FormCustom.AccountingBaseForm
    {
        /// <summary>
        /// Fills the MoeinBazaryabSell1 slot and txtMoein_VisitorSell1. The handler is async void,
        /// so the surrounding catch is where any failure from the dialog, the CheckVisibility call
        /// or the lookup ends up.
        /// </summary>
        private async void btnMoein_VisitorSell1_OnClick(object sender, EventArgs e)
        {
            try
            {
                // The dialog is built before CheckVisibility runs, and every handler passes the
                // same positional arguments, including the form-level lstMoeinguid list.
                var frm = new FRMKolMoein(
                    ContextGuid,
                    true,
                    "",
                    false,
                    null,
                    lstMoeinguid
                );
                // The string passed here is this handler's own name, so renaming the method means
                // updating this literal too.
                FormCustom.Utilities.CheckVisibility(this, "btnMoein_VisitorSell1_OnClick");
                // Any result other than OK, such as closing the dialog, leaves both the stored
                // guid and the text box as they were.
                if (frm.ShowDialog(this) != DialogResult.OK)
                    return;

                // The guid is stored before the await, so if the lookup throws, the record keeps
                // the new guid while the text box still shows the previous name.
                _currentObject.MoeinBazaryabSell1 = frm.SelectedMoeinGuid;
                var txt = txtMoein_VisitorSell1;
                // If GetAsync returns null, the null-conditional makes Text null, which a WinForms
                // text box displays as empty.
                txt.Text = (await EntityCache.Business.Accounting.MoeinBusiness.GetAsync(
                    ContextGuid,
                    _currentObject.MoeinBazaryabSell1
                ))?.Name;
            }
            catch (Exception exc)
            {
                // Errors are logged with an empty message template, so only the exception itself
                // identifies which slot failed.
                Log.Error(exc, "");
            }
        }

        /// <summary>
        /// Same flow as the Sell1 handler, writing MoeinBazaryabSell2 and txtMoein_VisitorSell2.
        /// </summary>
        private async void btnMoein_VisitorSell2_OnClick(object sender, EventArgs e)
        {
            try
            {
                var frm = new FRMKolMoein(
                    ContextGuid,
                    true,
                    "",
                    false,
                    null,
                    lstMoeinguid
                );
                FormCustom.Utilities.CheckVisibility(this, "btnMoein_VisitorSell2_OnClick");
                if (frm.ShowDialog(this) != DialogResult.OK)
                    return;

                _currentObject.MoeinBazaryabSell2 = frm.SelectedMoeinGuid;
                var txt = txtMoein_VisitorSell2;
                txt.Text = (await EntityCache.Business.Accounting.MoeinBusiness.GetAsync(
                    ContextGuid,
                    _currentObject.MoeinBazaryabSell2
                ))?.Name;
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }
        }

        /// <summary>
        /// Same flow, writing MoeinBazaryabSell3 and txtMoein_VisitorSell3.
        /// </summary>
        private async void btnMoein_VisitorSell3_OnClick(object sender, EventArgs e)
        {
            try
            {
                var frm = new FRMKolMoein(
                    ContextGuid,
                    true,
                    "",
                    false,
                    null,
                    lstMoeinguid
                );
                FormCustom.Utilities.CheckVisibility(this, "btnMoein_VisitorSell3_OnClick");
                if (frm.ShowDialog(this) != DialogResult.OK)
                    return;

                _currentObject.MoeinBazaryabSell3 = frm.SelectedMoeinGuid;
                var txt = txtMoein_VisitorSell3;
                txt.Text = (await EntityCache.Business.Accounting.MoeinBusiness.GetAsync(
                    ContextGuid,
                    _currentObject.MoeinBazaryabSell3
                ))?.Name;
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }
        }

        /// <summary>
        /// Same flow, writing MoeinBazaryabSell4 and txtMoein_VisitorSell4.
        /// </summary>
        private async void btnMoein_VisitorSell4_OnClick(object sender, EventArgs e)
        {
            try
            {
                var frm = new FRMKolMoein(
                    ContextGuid,
                    true,
                    "",
                    false,
                    null,
                    lstMoeinguid
                );
                FormCustom.Utilities.CheckVisibility(this, "btnMoein_VisitorSell4_OnClick");
                if (frm.ShowDialog(this) != DialogResult.OK)
                    return;

                _currentObject.MoeinBazaryabSell4 = frm.SelectedMoeinGuid;
                var txt = txtMoein_VisitorSell4;
                txt.Text = (await EntityCache.Business.Accounting.MoeinBusiness.GetAsync(
                    ContextGuid,
                    _currentObject.MoeinBazaryabSell4
                ))?.Name;
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }
        }

        /// <summary>
        /// Same flow for a back-sale slot: the guid goes to MoeinBazaryabBackSell3 and the name to
        /// txtMoein_VisitorBSell3.
        /// </summary>
        private async void btnMoein_VisitorBSell3_OnClick(object sender, EventArgs e)
        {
            try
            {
                var frm = new FRMKolMoein(
                    ContextGuid,
                    true,
                    "",
                    false,
                    null,
                    lstMoeinguid
                );
                FormCustom.Utilities.CheckVisibility(this, "btnMoein_VisitorBSell3_OnClick");
                if (frm.ShowDialog(this) != DialogResult.OK)
                    return;

                _currentObject.MoeinBazaryabBackSell3 = frm.SelectedMoeinGuid;
                var txt = txtMoein_VisitorBSell3;
                txt.Text = (await EntityCache.Business.Accounting.MoeinBusiness.GetAsync(
                    ContextGuid,
                    _currentObject.MoeinBazaryabBackSell3
                ))?.Name;
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
            }
        }

        /// <summary>
        /// Same flow for the other back-sale slot, writing MoeinBazaryabBackSell4 and
        /// txtMoein_VisitorBSell4.
        /// </summary>
        private async void btnMoein_VisitorBSell4_OnClick(object sender, EventArgs e)
        {
            try
            {
                var frm = new FRMKolMoein(
                    ContextGuid,
                    true,
                    "",
                    false,
                    null,
                    lstMoeinguid
                );
                FormCustom.Utilities.CheckVisibility(this, "btnMoein_VisitorBSell4_OnClick");
                if (frm.ShowDialog(this) != DialogResult.OK)
                    return;

                _currentObject.MoeinBazaryabBackSell4 = frm.SelectedMoeinGuid;
                var txt = txtMoein_VisitorBSell4;
                txt.Text = (await EntityCache.Business.Accounting.MoeinBusiness.GetAsync(
                    ContextGuid,
                    _currentObject.MoeinBazaryabBackSell4
                ))?.Name;
            }
            catch (Exception exc)
            {
                // As in the other handlers, a failure is only logged, so the form stays open and
                // the user gets no message.
                Log.Error(exc, "");
            }
        }
    }
}
