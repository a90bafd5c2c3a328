/*
 * Handles keyboard shortcuts on the group combo box and keeps the form's current product kind and
 * mapping type in step with their binding sources. Insert opens the group dialog with an empty
 * parent, F7 opens it with the combo's selected group as parent, and either one selects the
 * returned group after OK. Each handler logs and swallows its exceptions, so a failure never
 * closes the form.
 */
using System;
using System.Windows.Forms;
using AccountingDal;
using AccountingUi.Products.products_group;
using AccountingUi.Properties;
using DevComponents.DotNetBar;
using EntityCache.Business;
using ExcelDataReader;
using FormCustom;
using PacketParser.BusinessLayer.Models.Product;
using Serilog;
namespace AccountingUi.Products.Excel
{
    public partial class frmProductExcellNew : AccountingBaseForm
    {
        
        #region ComboMethod

        private void cmbGroup_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Insert:
                        {
                            var frm = new FRMProductsGroup(new PrdGroupBusiness(ContextGuid) { ParentGuid = Guid.Empty });
                            Utilities.CheckVisibility(this);
                            // Returning on cancel or on an empty group id leaves the combo's
                            // current selection unchanged.
                            if (frm.ShowDialog(this) != DialogResult.OK ||
                                frm?.PrdGroupGuid == Guid.Empty) return;
                            cmbGroup.SelectedValue = frm.PrdGroupGuid;
                        }
                        break;
                    case Keys.F7:
                        {
                            // SelectedGroupGuid becomes the parent, so the new group sits under
                            // whichever group the combo shows when F7 is pressed.
                            var frm = new FRMProductsGroup(new PrdGroupBusiness(ContextGuid)
                            {
                                ParentGuid = SelectedGroupGuid
                            });
                            Utilities.CheckVisibility(this);
                            if (frm.ShowDialog(this) != DialogResult.OK
                                || frm?.PrdGroupGuid == Guid.Empty) return;
                            cmbGroup.SelectedValue = frm?.PrdGroupGuid;
                        }break;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        #endregion

        #region BindingSource

        private void ProductKindBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // The direct cast throws on an item of another type; the catch then logs it, and
                // CurrentKind keeps its previous value.
                CurrentKind = (ProductKindForDisplay)ProductKindBindingSource.Current;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void ProductMappingKeyBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // Same pattern as the kind handler: a failed cast leaves CurrentMappingType
                // unchanged.
                CurrentMappingType = (ProductMappingKeyForDisplay)ProductMappingKeyBindingSource.Current;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        #endregion
    }
}
