/*
 * Seven click handlers share one flow: each opens an FRMKolMoein picker built from ContextGuid and
 * lstMoeinguid, and waits for it modally. On OK it writes the chosen Guid to one MoeinBazaryab
 * property of _currentObject, fetches that record through MoeinBusiness.GetAsync and shows its
 * Name in the paired text box. Four handlers fill the BackSell2–4 slots and three fill the Sell1–4
 * slots except Sell1's BackSell counterpart. No handler reads another's slot, so the slots can be
 * set in any order.
 */
using DevComponents.DotNetBar;
using EntityCache.Business.Accounting;
using FormCustom;
using System;
using System.Windows.Forms;

namespace AccountingUi.Hesab.Forms.TafsilGroup
{
    public partial class frmTafsilGroupNew : AccountingBaseForm
    {
        /// <summary>
        /// Being async void, any exception not caught here would escape to the UI message loop. The
        /// try/catch therefore wraps the dialog, the assignment and the lookup.
        /// </summary>
        private async void btnMoein_VisitorBSell2_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Each handler creates a new picker with the same arguments, so every slot chooses
                // from the same list, lstMoeinguid.
                var frm = new FRMKolMoein(ContextGuid, true, "", false, null, lstMoeinguid);
                this.CheckVisibility();
                // ShowDialog blocks until the picker closes. Any result other than OK, such as
                // Cancel or closing the window, leaves both the property and the text box as they
                // were.
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    // The Guid is stored before the lookup. If GetAsync then throws,
                    // _currentObject still holds the new Guid but the text box keeps its old text.
                    _currentObject.MoeinBazaryabBackSell2 = frm.SelectedMoeinGuid;
                    // The lookup runs after the assignment and reads the stored property, so it
                    // uses exactly the value just saved.
                    var selectedItems = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBazaryabBackSell2);
                    // The null-conditional means a lookup that returns null sets the text to null
                    // rather than throwing.
                    this.txtMoein_VisitorBSell2.Text = selectedItems?.Name;
                }
            }
            catch (Exception exception)
            {
                // The exception is logged with an empty message template, and the user gets no
                // dialog or other visible sign of it.
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Same flow as the BackSell2 handler, targeting MoeinBazaryabBackSell3 and
        /// txtMoein_VisitorBSell3.
        /// </summary>
        private async void btnMoein_VisitorBSell3_OnClick(object sender, EventArgs e)
        {
            try
            {
                var frm = new FRMKolMoein(ContextGuid, true, "", false, null, lstMoeinguid);
                this.CheckVisibility();
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    _currentObject.MoeinBazaryabBackSell3 = frm.SelectedMoeinGuid;
                    var selectedItems = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBazaryabBackSell3);
                    this.txtMoein_VisitorBSell3.Text = selectedItems?.Name;
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Same flow, targeting MoeinBazaryabBackSell4 and txtMoein_VisitorBSell4.
        /// </summary>
        private async void btnMoein_VisitorBSell4_OnClick(object sender, EventArgs e)
        {
            try
            {
                var frm = new FRMKolMoein(ContextGuid, true, "", false, null, lstMoeinguid);
                this.CheckVisibility();
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    _currentObject.MoeinBazaryabBackSell4 = frm.SelectedMoeinGuid;
                    var selectedItems = await MoeinBusiness.GetAsync(ContextGuid , _currentObject.MoeinBazaryabBackSell4);
                    this.txtMoein_VisitorBSell4.Text = selectedItems?.Name;
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// The first of the Sell handlers. It follows the same picker, store and look-up steps for
        /// MoeinBazaryabSell1 and txtMoein_VisitorSell1.
        /// </summary>
        private async void btnMoein_VisitorSell1_OnClick(object sender, EventArgs e)
        {
            try
            {
                var frm = new FRMKolMoein(ContextGuid, true, "", false, null, lstMoeinguid);
                this.CheckVisibility();
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    _currentObject.MoeinBazaryabSell1 = frm.SelectedMoeinGuid;
                    var selectedItems = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBazaryabSell1);
                    this.txtMoein_VisitorSell1.Text = selectedItems?.Name;
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Same flow for MoeinBazaryabSell2 and txtMoein_VisitorSell2.
        /// </summary>
        private async void btnMoein_VisitorSell2_OnClick(object sender, EventArgs e)
        {
            try
            {
                var frm = new FRMKolMoein(ContextGuid, true, "", false, null, lstMoeinguid);
                this.CheckVisibility();
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    _currentObject.MoeinBazaryabSell2 = frm.SelectedMoeinGuid;
                    var selectedItems = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBazaryabSell2);
                    this.txtMoein_VisitorSell2.Text = selectedItems?.Name;
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Same flow for MoeinBazaryabSell3 and txtMoein_VisitorSell3.
        /// </summary>
        private async void btnMoein_VisitorSell3_OnClick(object sender, EventArgs e)
        {
            try
            {
                var frm = new FRMKolMoein(ContextGuid, true, "", false, null, lstMoeinguid);
                this.CheckVisibility();
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    _currentObject.MoeinBazaryabSell3 = frm.SelectedMoeinGuid;
                    var selectedItems = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBazaryabSell3);
                    this.txtMoein_VisitorSell3.Text = selectedItems?.Name;
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Same flow for MoeinBazaryabSell4 and txtMoein_VisitorSell4. A change to the shared steps
        /// must be copied into all seven handlers.
        /// </summary>
        private async void btnMoein_VisitorSell4_OnClick(object sender, EventArgs e)
        {
            try
            {
                var frm = new FRMKolMoein(ContextGuid, true, "", false, null, lstMoeinguid);
                this.CheckVisibility();
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    _currentObject.MoeinBazaryabSell4 = frm.SelectedMoeinGuid;
                    var selectedItems = await MoeinBusiness.GetAsync(ContextGuid, _currentObject.MoeinBazaryabSell4);
                    this.txtMoein_VisitorSell4.Text = selectedItems?.Name;
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
    }
}
