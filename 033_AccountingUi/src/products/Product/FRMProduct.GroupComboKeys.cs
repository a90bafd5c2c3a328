/*
 * Handles key presses on the product-group combo box: Return moves focus on, Insert opens the
 * group form for a new group and F7 opens it for the selected one. After OK, the group list is
 * reloaded and the saved group selected.
 */
using AccountingUi.Products.products_group;
using EntityCache.Business;
using FormCustom;
using Serilog;
using System;
using System.Windows.Forms;

namespace AccountingUi.Products.Product
{
    public partial class FRMproduct : AccountingBaseForm
    {
		private async void CMBGP_KeyDown(object? sender, KeyEventArgs e)
		{
			try
			{
				if (e.KeyCode == Keys.Return)
					SendKeys.Send("{Tab}");

				if (e.KeyCode == Keys.Insert)
				{
					// A new group starts with no parent and the current product's type, or Product
					// when none is loaded.
					var cls = new PrdGroupBusiness(ContextGuid)
					{
						ParentGuid = Guid.Empty,
						Type = _currentProduct?.Type ?? PacketParser.Entities.EnProductType.Product
					};
					var frm = new FRMProductsGroup(cls);
					Utilities.CheckVisibility(this, "CMBGP_KeyDown");
					if (frm.ShowDialog(this) == DialogResult.OK)
					{
						// Reloading first lets the list contain the group whose guid is selected
						// next.
						await UpdateGroupAsync();
						CMBGP.SelectedValue = frm.PrdGroupGuid;
					}
				}
				else if (e.KeyCode == Keys.F7)
				{

					// With nothing selected the cast throws, which the catch below logs.
					var cls = await PrdGroupBusiness.GetAsync(ContextGuid, (Guid)CMBGP.SelectedValue);
					var frm = new FRMProductsGroup(cls);
					Utilities.CheckVisibility(this, "CMBGP_KeyDown");
					if (frm.ShowDialog(this) == DialogResult.OK)
					{
						await UpdateGroupAsync();
						CMBGP.SelectedValue = frm.PrdGroupGuid;
					}
				}
			}
			catch (Exception exception)
			{
				Log.Error(exception, "");
			}
		}
	}
}
