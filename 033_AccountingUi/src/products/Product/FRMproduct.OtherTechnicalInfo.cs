/*
 * Supplies the product form's technical-info labels and combo boxes, its group picker, its unit
 * selection and its attribute variation controls. Each data method opens a unit of work from
 * ContextGroups and awaits the repository. It then pushes control changes onto the UI thread
 * through Invoke, after checking IsDisposed and the cancellation token. Exceptions are logged with
 * Serilog and swallowed, so callers never see a failure, and controls that were not reached keep
 * their previous values. State shared with the rest of the form includes _currentProduct,
 * DefGroupId, _lstPrdVahed and the fields T1 to T8 assigned here.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Products.products_group;
using EntityCache.Business.Accounting;
using FormCustom;
using Serilog;

#endregion

namespace AccountingUi.Products.Product
{
    public partial class FRMproduct : AccountingBaseForm
    {
        private async Task UpdateTecknicalInfoLabelsAsync(CancellationToken token = default)
        {
            try
            {
                await using var context = await ContextGroups.GetUnitOfWorkAsync();
                // Titles are read from the records registered under Guid.Empty as dependency id,
                // not from any product-specific dependency.
                var prdTechnical = await context.PrdTechnicalRepository.GetByDependencyIdAsync(Guid.Empty, token);

                // SingleOrDefault throws if two records share a TechnicalType; the outer catch
                // then logs it and no label changes. A missing type, or a null result, gives a
                // null title, and concatenation turns null into an empty string, so that label
                // reads "&  :".
                var title1 = prdTechnical?.SingleOrDefault(q => q.TechnicalType == 1)?.Name;
                var title2 = prdTechnical?.SingleOrDefault(q => q.TechnicalType == 2)?.Name;
                var title3 = prdTechnical?.SingleOrDefault(q => q.TechnicalType == 3)?.Name;
                var title4 = prdTechnical?.SingleOrDefault(q => q.TechnicalType == 4)?.Name;
                var title5 = prdTechnical?.SingleOrDefault(q => q.TechnicalType == 5)?.Name;
                var title6 = prdTechnical?.SingleOrDefault(q => q.TechnicalType == 6)?.Name;
                var title7 = prdTechnical?.SingleOrDefault(q => q.TechnicalType == 7)?.Name;
                var title8 = prdTechnical?.SingleOrDefault(q => q.TechnicalType == 8)?.Name;

                // Runs on the UI thread and checks again for disposal and cancellation, because
                // the form can close between the awaited query and the Invoke call.
                void UpdateLabels()
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        LBLTec1.Text = "& " + title1 + " :";
                        LBLTec2.Text = "& " + title2 + " :";
                        LBLTec3.Text = "& " + title3 + " :";
                        LBLTec4.Text = "& " + title4 + " :";
                        LBLTec5.Text = "& " + title5 + " :";
                        LBLTec6.Text = "& " + title6 + " :";
                        LBLTec7.Text = "& " + title7 + " :";
                        LBLTec8.Text = "& " + title8 + " :";
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                }

                // Invoke blocks until UpdateLabels has run, so the method completes only after the
                // labels are written.
                if (!IsDisposed)
                    Invoke(new MethodInvoker(UpdateLabels));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// The catch matters here because an exception leaving an async void handler would not
        /// reach any caller.
        /// </summary>
        private async void BTNGroup_Click(object sender, EventArgs e)
        {
            try
            {
                CMBGP.Focus();
                var frm = new FRMProductsGroupMain(ContextGuid);
                // Keeps the current selection so that a cancelled dialog can restore it; with
                // nothing selected, a new random Guid is used instead.
                var group = CMBGP.SelectedValue != null ? (Guid)CMBGP.SelectedValue : Guid.NewGuid();

                this.CheckVisibility(nameof(BTNGroup_Click));

                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    // An OK result with a null CurrentGroup sets the default group, the product
                    // and the combo all to Guid.Empty.
                    DefGroupId = frm.CurrentGroup?.Guid ?? Guid.Empty;
                    _currentProduct.GuidGroup = frm.CurrentGroup?.Guid ?? Guid.Empty;
                    CMBGP.SelectedValue = frm.CurrentGroup?.Guid ?? Guid.Empty;
                }
                else
                {
                    CMBGP.SelectedValue = group;
                }
                // Runs after both OK and cancel, so group-dependent data is refreshed even when
                // the selection was only restored.
                await UpdateGroupAsync();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Binds combo number cmtno (1 to 8) to a blank entry plus t, stores t in the matching
        /// field and shows that type's title. A null t throws when DependencyGuid is read, and the
        /// outer catch logs it, so nothing is bound.
        /// </summary>
        private async Task LoadTechnicalInfoAsync(short cmtno, PrdTechnicalBusiness t, CancellationToken token = default)
        {
            try
            {
                await using var context = await ContextGroups.GetUnitOfWorkAsync();
                var prdTechnical = await context.PrdTechnicalRepository.GetByDependencyIdAsync(t.DependencyGuid, token);

                void FillCombo()
                {
                    if (token.IsCancellationRequested || IsDisposed)
                        return;

                    try
                    {
                        var title = "";
                        ComboBox item = null;

                        // A cmtno outside 1 to 8 leaves item null, so the DisplayMember assignment
                        // throws and the inner catch logs it.
                        switch (cmtno)
                        {
                            case 1:
                                item = CMT1;
                                T1 = t;
                                title = prdTechnical?.SingleOrDefault(q => q.TechnicalType == 1)?.Name ?? "";
                                break;
                            case 2:
                                item = CMT2;
                                T2 = t;
                                title = prdTechnical?.SingleOrDefault(q => q.TechnicalType == 2)?.Name ?? "";
                                break;
                            case 3:
                                item = CMT3;
                                T3 = t;
                                title = prdTechnical?.SingleOrDefault(q => q.TechnicalType == 3)?.Name ?? "";
                                break;
                            case 4:
                                item = CMT4;
                                T4 = t;
                                title = prdTechnical?.SingleOrDefault(q => q.TechnicalType == 4)?.Name ?? "";
                                break;
                            case 5:
                                item = CMT5;
                                T5 = t;
                                title = prdTechnical?.SingleOrDefault(q => q.TechnicalType == 5)?.Name ?? "";
                                break;
                            case 6:
                                item = CMT6;
                                T6 = t;
                                title = prdTechnical?.SingleOrDefault(q => q.TechnicalType == 6)?.Name ?? "";
                                break;
                            case 7:
                                item = CMT7;
                                T7 = t;
                                title = prdTechnical?.SingleOrDefault(q => q.TechnicalType == 7)?.Name ?? "";
                                break;
                            case 8:
                                item = CMT8;
                                T8 = t;
                                title = prdTechnical?.SingleOrDefault(q => q.TechnicalType == 8)?.Name ?? "";
                                break;
                        }

                        var lst = new List<PrdTechnicalBusiness>();

                        if (t != null)
                            lst.Add(t);

                        // t is replaced by a new empty business object, which is added last and
                        // then moved to the front by Reverse. For example, [t, blank] becomes
                        // [blank, t], while a null t gives just [blank].
                        t = new PrdTechnicalBusiness(ContextGuid);

                        lst.Add(t);
                        lst.Reverse();

                        item.DisplayMember = nameof(PrdTechnicalBusiness.Name);
                        item.ValueMember = nameof(PrdTechnicalBusiness.Guid);
                        // DisplayMember and ValueMember are set before DataSource, so the new
                        // binding uses Name and Guid from the start.
                        item.DataSource = lst.ToSortableBindingList(token: default);
                        // Setting Text after binding replaces the displayed text with the type
                        // title, or with an empty string when no title exists.
                        item.Text = title;
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                }

                if (!IsDisposed)
                    Invoke(new MethodInvoker(FillCombo));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// The Task.Run work only calls Invoke, which blocks the pool thread until the UI update
        /// has finished. The update sets both unit combos and the product's GuidVahed to vahedGuid.
        /// </summary>
        private Task UpdatePrdVahedAsync(Guid vahedGuid, string vahedName, CancellationToken token)
        {
            return Task.Run(() =>
            {
                try
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    Invoke(new MethodInvoker(() =>
                    {
                    // The list is rebound before SelectedValue is set, so the Guid is matched
                    // against the current contents of _lstPrdVahed.
                    ProductsvahedBindingSource.DataSource = _lstPrdVahed;
                    CMBVahedBase.SelectedValue = vahedGuid;
                    CMBVahed.SelectedValue = vahedGuid;

                    _currentProduct.GuidVahed = vahedGuid;

                    // When the base unit combo is empty, the three labels keep their earlier text.
                    if (CMBVahedBase.Items.Count > 0)
                    {
                        LB_VahedPaye2.Text = vahedName;
                        LB_VahedPaye3.Text = vahedName;
                        LB_VahedPaye4.Text = vahedName;
                    }
                    }));
                }
                catch (Exception e)
                {
                    Log.Error(e, "FrmProduct.UpdatePrdVahedAsync");
                }
            });
        }

        /// <summary>
        /// Task.Run with an async delegate returns a task that completes only when InitAsync
        /// finishes. So ucAllVariations is fully initialised before the selected values are
        /// gathered and ucVariationSelect starts.
        /// </summary>
        private async Task InitProductAttributeAsync(List<Guid> listAttribute)
        {
            await Task.Run(() => ucAllVariations.InitAsync(ContextGuid, listAttribute));

            // Only relations whose ProductGuid matches the current product are passed, as the
            // preselected attribute values.
            var selectedAttribute = _currentProduct.ProductAttributeRelations
                .Where(q => q.ProductGuid == _currentProduct.Guid)
                .Select(q => q.AttributeValueGuid).ToList();

            await Task.Run(() => ucVariationSelect.InitAsync(ContextGuid, listAttribute, selectedAttribute));
        }
    }
}
