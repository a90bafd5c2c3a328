using System;
using System.Linq;
using System.Threading;
using FormCustom;

namespace AccountingUi.Products.Excel;

public partial class FRMProducts_AddExcel : AccountingBaseForm
{
    public async System.Threading.Tasks.Task<Guid> GetGroupGuidAsync(string input)
    {
        try
        {
            if (!CBGroup.Checked && input != "")
            {
                var item = (await EntityCache.Business.PrdGroupBusiness
                        .GetListByGrpNameAsync(ContextGuid, input))
                    ?.FirstOrDefault();
                Guid exId = item is not null ? item.Guid : Guid.Empty;
                if (exId != Guid.Empty)
                {
                    return exId;
                }
                else
                {
                    EntityCache.Business.PrdGroupBusiness item1 = new EntityCache.Business.PrdGroupBusiness(ContextGuid)
                    {
                        Name = input,
                        Description = "",
                        Code = await EntityCache.Business.PrdGroupBusiness.GetNextCodeAsync(ContextGuid, Guid.Empty),
                        Slug = PacketParser.Text.WordPressFixSlugOrSku(input),
                        Status = true,
                        Type = ProductType
                    };
                    EntityCache.Business.PrdGroupBusiness item0 = item1;
                    item0.FullCode = item0.Code;
                    var item2 = item0;
                    await item2.SaveAsync(system, token: CancellationToken.None);
                    return item2.Guid;
                }
            }
            else if (CBGroup.Checked && SelectedGroupGuid != Guid.Empty)
            {
                return SelectedGroupGuid;
            }
            Guid grpguidex = Guid.Empty;
            var item3 = (await EntityCache.Business.PrdGroupBusiness.GetListByGrpNameAsync(ContextGuid, EMPName))?.FirstOrDefault();
            if (item3 != null)
            {
                grpguidex = item3.Guid;
            }

            if (grpguidex != Guid.Empty)
            {
                return grpguidex;
            }
            EntityCache.Business.PrdGroupBusiness group = new EntityCache.Business.PrdGroupBusiness(ContextGuid)
            {
                Name = EMPName,
                Description = "",
                Type = ProductType
            };
            await group.SaveAsync(system);
            return group.Guid;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
        }
        return Guid.Empty;
    }
}
