/*
 * Loads and checks the data behind the product form's entry controls. It warns when the typed code
 * already belongs to another product or matches a barcode. It fills the unit combo and picks a
 * unit, titles the eight technical-info labels from the product group or the local settings, and
 * loads the group list and chooses a group. The unit and label methods follow one pattern: fetch
 * data, return if the form is disposed or the token is cancelled, poll every 100 ms until the
 * window handle exists, then write to the controls through BeginInvoke. The members share
 * _currentProduct, _lstPrdVahed, LstGroup, DefGroupId and the _inload and _isAdd flags.
 */
using EntityCache.Business;
using FormCustom;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Products.Product
{
    public partial class FRMproduct : AccountingBaseForm
    {
        /// <summary>
        /// Checks TXTCode against existing products and barcodes and shows LBLCode with the owner's
        /// name. It is async void, so callers cannot await it, and any exception is logged rather
        /// than passed on.
        /// </summary>
        private async void REagProductsEntry()
        {
            try
            {
                CancellationToken token = default;
                // While the form is loading no check runs, so filling TXTCode from code shows no
                // warning.
                if (_inload)
                    return;

                // Kept as a non-null placeholder when the code is empty; the first branch below
                // still requires non-empty text, so the placeholder never produces a warning.
                ProductCompactBusiness codeOwner = new ProductCompactBusiness(ContextGuid);
                if (TXTCode.Text != "")
                {
                    codeOwner = await ProductCompactBusiness.GetAsync(ContextGuid, TXTCode.Text, EnSystem.Accounting, true, "", null, default);
                }

                // The barcode lookup runs even for an empty code and uses the trimmed text, while
                // the product lookup above uses the text untrimmed.
                var barcode = await BarcodeBusiness.GetAsync(ContextGuid, TXTCode.Text.Trim(), token, "");

                // A code owned by another product takes precedence over a barcode match; comparing
                // with _currentProduct's Guid keeps a product's own code from warning about
                // itself.
                if (TXTCode.Text != "" && codeOwner != null && codeOwner?.Guid != Guid.Empty && codeOwner?.Guid != _currentProduct?.Guid)
                {
                    LBLCode.Visible = true;
                    LBLCode.Text = PacketParser.Utilities.GetTranslate("این کد متعلق به کالای ") + codeOwner?.Name + PacketParser.Utilities.GetTranslate(" می باشد ");
                }
                else if (barcode != null && !_isAdd)
                {
                    // A barcode match is reported only when _isAdd is false; the owner is fetched
                    // by the barcode's PrdGuid, or by Guid.Empty when that is missing.
                    LBLCode.Visible = true;
                    var barcodeOwner = await ProductCompactBusiness.GetAsync(ContextGuid, barcode?.PrdGuid ?? Guid.Empty, EnSystem.Accounting, null, "", default, true);
                    LBLCode.Text = PacketParser.Utilities.GetTranslate("این بارکد متعلق به کالای ") + barcodeOwner?.Name + PacketParser.Utilities.GetTranslate(" می باشد ");
                }
                else
                {
                    // No conflict was found, so the label is hidden and its text cleared.
                    LBLCode.Visible = false;
                    LBLCode.Text = "";
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Loads all units into _lstPrdVahed and selects vahedGuid. An empty vahedGuid is replaced
        /// by the settings' default unit, else by the first unit by name, else it stays empty.
        /// </summary>
        async Task FillVahed(CancellationToken token, Guid vahedGuid)
        {
            try
            {
                if (IsDisposed || token.IsCancellationRequested) return;

                var vahedName = (await _currentProduct.GetVahedAsync(default, ""))?.Name;

                _lstPrdVahed = await PrdVahedBusiness.GetAllAsync(ContextGuid, true, default, "");
                _lstPrdVahed = _lstPrdVahed?.ToSortableBindingList(token);
                // BeginInvoke needs a window handle, so this polls for it; the checks inside end
                // the wait once the form is disposed or the token is cancelled.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;
                if (vahedGuid == Guid.Empty)
                {
                    var settings = await LocalSettingBusiness.GetSettingAsync(ContextGuid, default, "");
                    Guid? DefaultUnitGuid = settings?.Products?.DefaultUnitGuid;
                    if ((DefaultUnitGuid ?? Guid.Empty) != Guid.Empty)
                    {
                        vahedGuid = settings.Products.DefaultUnitGuid.Value;
                    }
                    else
                    {
                        var alist = await PrdVahedBusiness.GetAllAsync(ContextGuid, true, default, "");
                        if (alist != null)
                        {
                            // Example: units named B, A, C give A's Guid; an empty list gives
                            // Guid.Empty.
                            vahedGuid = alist.OrderBy(q=> q.Name)?.FirstOrDefault()?.Guid ?? Guid.Empty;
                        }
                    }
                }
                // The binding source and the selection are set together on the UI thread, and
                // DataSource is assigned first so SelectedValue can match an item in the list.
                BeginInvoke(new Action(() =>
                {
                    ProductsvahedBindingSource.DataSource = _lstPrdVahed;
                    CMBVahed.SelectedValue = vahedGuid;
                }));

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Sets LBLTec1 to LBLTec8 from the product group's technical-info titles and falls back to
        /// the settings' name for each title the group leaves null or empty. Returns without
        /// changes if the product has no group or the group is not found.
        /// </summary>
        async Task FillVariableLable(CancellationToken token)
        {
            try
            {
                if ((_currentProduct?.GuidGroup ?? Guid.Empty) == Guid.Empty)
                {
                    return;
                }

                var settings = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token, "");
                var group = await PrdGroupBusiness.GetAsync(ContextGuid, _currentProduct.GuidGroup, token, "");
                if (group == null || IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                // Example: an empty TechnicalInfo1Title with settings TechnicalInfo1Name "Color"
                // gives "Color"; a group title "Size" gives "Size".
                string title1 = !string.IsNullOrEmpty(group?.TechInfo?.TechnicalInfo1Title) ? group.TechInfo.TechnicalInfo1Title : settings.Products.TechnicalInfo1Name;
                string title2 = !string.IsNullOrEmpty(group?.TechInfo?.TechnicalInfo2Title) ? group.TechInfo.TechnicalInfo2Title : settings.Products.TechnicalInfo2Name;
                string title3 = !string.IsNullOrEmpty(group?.TechInfo?.TechnicalInfo3Title) ? group.TechInfo.TechnicalInfo3Title : settings.Products.TechnicalInfo3Name;
                string title4 = !string.IsNullOrEmpty(group?.TechInfo?.TechnicalInfo4Title) ? group.TechInfo.TechnicalInfo4Title : settings.Products.TechnicalInfo4Name;
                string title5 = !string.IsNullOrEmpty(group?.TechInfo?.TechnicalInfo5Title) ? group.TechInfo.TechnicalInfo5Title : settings.Products.TechnicalInfo5Name;
                string title6 = !string.IsNullOrEmpty(group?.TechInfo?.TechnicalInfo6Title) ? group.TechInfo.TechnicalInfo6Title : settings.Products.TechnicalInfo6Name;
                string title7 = !string.IsNullOrEmpty(group?.TechInfo?.TechnicalInfo7Title) ? group.TechInfo.TechnicalInfo7Title : settings.Products.TechnicalInfo7Name;
                string title8 = !string.IsNullOrEmpty(group?.TechInfo?.TechnicalInfo8Title) ? group.TechInfo.TechnicalInfo8Title : settings.Products.TechnicalInfo8Name;

                if (IsDisposed || token.IsCancellationRequested) return;
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;
                BeginInvoke(new Action(() =>
                {
                    LBLTec1.Text = title1;
                    LBLTec2.Text = title2;
                    LBLTec3.Text = title3;
                    LBLTec4.Text = title4;
                    LBLTec5.Text = title5;
                    LBLTec6.Text = title6;
                    LBLTec7.Text = title7;
                    LBLTec8.Text = title8;
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Reloads all groups of the current system with full names filled, binds them sorted by
        /// FullGroupParentName, then picks the group to select.
        /// </summary>
        private async Task REagGroupsEntryProducts()
        {
            try
            {
                if (LstGroup != null)
                {
                    var list = LstGroup.ToList();
                    list.Clear();
                }

                LstGroup = await PrdGroupBusiness.GetAllAsync(ContextGuid, new ProductGroupFilter()
                { System = system, LoadJustParents = false, FillFullGroupName = true }, default, "");
                ProductsgroupBindingSource.DataSource = LstGroup?.OrderBy(q => q.FullGroupParentName).ToSortableBindingList();


                // Selection order: DefGroupId when the product has no group, then the product's
                // own group, then the settings' default group; when none is set, the empty group
                // Guid is selected.
                if (this.DefGroupId != Guid.Empty && (_currentProduct?.GuidGroup ?? Guid.Empty) == Guid.Empty)
                {
                    this.CMBGP.SelectedValue = DefGroupId;
                }
                else
                    if (_currentProduct.GuidGroup != Guid.Empty)
                {
                    this.CMBGP.SelectedValue = _currentProduct.GuidGroup;
                }
                else
                {
                    var settings = await LocalSettingBusiness.GetSettingAsync(ContextGuid, default, "");
                    Guid? DefaultGroupGuid = settings?.Products?.DefaultGroupGuid;
                    if ((DefaultGroupGuid ?? Guid.Empty) != Guid.Empty)
                    {
                        this.CMBGP.SelectedValue = settings.Products.DefaultGroupGuid;
                    }
                    else
                    {
                        this.CMBGP.SelectedValue = _currentProduct.GuidGroup;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
