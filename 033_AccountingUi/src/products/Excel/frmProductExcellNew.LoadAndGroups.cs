using EntityCache.Business;
using EntityCache.Business.Products;
using ExcelDataReader;
using FormCustom;
using FormCustom.Excel;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.BusinessLayer.Models.Product;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AccountingUi.Products.Excel
{
    public partial class frmProductExcellNew : AccountingBaseForm
    {
        /// <summary>
        /// Picks a group for an imported row. A named group is found or created, a group chosen on
        /// the form is used as is, and otherwise the default group is used. Any failure is logged
        /// and gives Guid.Empty.
        /// </summary>
        private async Task<Guid> FindOrCreateProductGroupAsync(string input)
        {
            try
            {
                if (!chbGroup.Checked && input != "")
                {
                    var foundGroup = await EntityCache.Business.PrdGroupBusiness.GetListByGrpNameAsync(ContextGuid, input);
                    // If several groups share the name, the first one returned wins. Guid.Empty
                    // means no match.
                    var groupGuid = foundGroup?.FirstOrDefault()?.Guid ?? Guid.Empty;

                    if (groupGuid != Guid.Empty)
                        return groupGuid;
                    else
                    {
                        var grp = new EntityCache.Business.PrdGroupBusiness(ContextGuid)
                        {
                            Name = input,
                            Description = "",
                            Code = await EntityCache.Business.PrdGroupBusiness.GetNextCodeAsync(ContextGuid,Guid.Empty,default(CancellationToken)),
                            Slug = PacketParser.Text.WordPressFixSlugOrSku(input),
                            Status = true,
                            Type = ProductType,
                        };
                        // FullCode is given the same value as Code.
                        grp.FullCode = grp.Code;
                        await grp.SaveAsync(system);
                        return grp.Guid;
                    }

                }
                else if (chbGroup.Checked && SelectedGroupGuid != Guid.Empty)
                {
                    // With the override ticked, every row goes to the chosen group and the row's
                    // own group name is ignored.
                    return SelectedGroupGuid;
                }
                else
                {
                    // This covers an empty name, or the override ticked with no group chosen. Such
                    // rows share the group named ExcellManager.EmptyName, which is created the
                    // first time it is needed.
                    var emptyGuid = Guid.Empty;
                    var foundEmptyGroup = await EntityCache.Business.PrdGroupBusiness.GetListByGrpNameAsync(ContextGuid, ExcellManager.EmptyName);
                    if (foundEmptyGroup != null && foundEmptyGroup.Any())
                    {
                        emptyGuid = foundEmptyGroup.FirstOrDefault().Guid;
                    }

                    if (emptyGuid != Guid.Empty)
                        return emptyGuid;
                    else
                    {
                        // This group is saved without the Code, Slug and Status that named groups
                        // get.
                        var grp = new EntityCache.Business.PrdGroupBusiness(ContextGuid)
                        {
                            Name = ExcellManager.EmptyName,
                            Description = "",
                            Type = ProductType,
                        };
                        await grp.SaveAsync(system);
                        return grp.Guid;
                    }
                }
                    
            }
            catch (Exception e)
            {
                Log.Error(e,"");
            }

            return Guid.Empty;
        }

#if OTHER_VERSION // another version of LoadDataAsync (frmProductExcellNew.cs, kept), over GetProductKinds, GetProductMappingKeys and kind and key values (goods, CommodityAndService) that no part holds
        private async Task LoadDataAsync(CancellationToken token)
        {
            // The lists are built before switching to the UI thread. Special groups are never
            // offered as choices.
            var groupList = EntityCache.Business.PrdGroupBusiness.GetList(ContextGuid).Where(p => !p.Special).ToList();
            var kindList = GetProductKinds();
            var mappingList = GetProductMappingKeys();

            this.SafeInvoke(() =>
            {
                // The form may be closed, or the load cancelled, while the lists are being built.
                if (this.IsDisposed || token.IsCancellationRequested)
                    return;

                try
                {
                    // آپدیت UI (در Thread اصلی)
                    ProductsGroupBindingSource.DataSource = Utilities.ToSortableBindingList(groupList, token);
                    ProductKindBindingSource.DataSource = Utilities.ToSortableBindingList(kindList, token);
                    ProductMappingKeyBindingSource.DataSource = Utilities.ToSortableBindingList(mappingList, token);

                    CMBDuplicateName.SelectedIndex = 0;
                    CMBDuplicateCode.SelectedIndex = 0;
                    CMBNoCode.SelectedIndex = 1;
                    // The mapping key can be chosen only when updating or when adding variations.
                    cmbMappingKey.Enabled = !IsAdd || IsVariation;
                    cmbMappingKey.SelectedValue = EnProductMappingKey.goods;
                    cmbGroup.Enabled = chbGroup.Checked;
                    btnSelectGroup.Enabled = chbGroup.Checked;
                    cmbProductKind.SelectedValue = EnProductKind.CommodityAndService;



                    ucParentMappId.Enabled = IsVariation && IsAdd;
                    ucAttributeName1.Enabled = ucAttributeValue1.Enabled = IsVariation && IsAdd;
                    ucAttributeName2.Enabled = ucAttributeValue2.Enabled = IsVariation && IsAdd;
                    ucAttributeName3.Enabled = ucAttributeValue3.Enabled = IsVariation && IsAdd;
                    ucAttributeName4.Enabled = ucAttributeValue4.Enabled = IsVariation && IsAdd;
                    ucAttributeName5.Enabled = ucAttributeValue5.Enabled = IsVariation && IsAdd;
                    ucAttributeName6.Enabled = ucAttributeValue6.Enabled = IsVariation && IsAdd;


                    // Update mode fixes the duplicate and missing-code handling and locks those
                    // choices. Clearing chbGroup sends rows through the name or default-group
                    // path.
                    if (!IsAdd)
                    {
                        CMBDuplicateCode.SelectedIndex = 2;
                        CMBDuplicateCode.Enabled = false;

                        CMBDuplicateName.SelectedIndex = 2;
                        CMBDuplicateName.Enabled = false;

                        CMBNoCode.SelectedIndex = 0;
                        CMBNoCode.Enabled = false;

                        chbGroup.Checked = false;
                        chbGroup.Enabled = cmbGroup.Enabled = btnSelectGroup.Enabled = false;

                        cmbProductKind.Enabled = false;
                    }
                }
                catch (Exception e)
                {
                    // Errors are only logged, so the form may be left with some settings
                    // unapplied.
                    Log.Error(e, "");
                }

            });
        }
#endif

    }
}
