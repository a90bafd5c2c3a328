/*
 * Turns one row of the Excel product grid into an Excel_Products item, finding or creating the
 * related group, unit and image records along the way. ReadItemFromExcel reads cells 0 to 7 of the
 * row and hands cell 4 to GetGroupGuid_FromExcelInput. Both methods use ContextGuid, and the group
 * lookup also reads the CBGroup checkbox, SelectedGroupGuid and EMPName. A row that is rejected
 * early comes back with an empty product Guid, and no group, unit or image records are created for
 * it.
 */
using EntityCache.Business;
using ExcelDataReader;
using FormCustom;
using Microsoft.SqlServer.Server;
using PacketParser;
using System;
using System.Linq;
using System.Threading.Tasks;
using PacketParser.Entities;

namespace AccountingUi.Products.Excel
{
	public partial class FRMProducts_AddExcel : AccountingBaseForm
	{
		
		/// <summary>
		/// Picks the group in this order. If the checkbox is off and the cell has text, the group
		/// is found by name or created with the next code. If the checkbox is on and a group is
		/// selected, that group is used. Otherwise a group named EMPName is found or created. Any
		/// exception is logged and gives Guid.Empty.
		/// </summary>
		private async Task<Guid> GetGroupGuid_FromExcelInput(string input)
		{
			try
			{
				if (!CBGroup.Checked && input != "")
				{
					var v = await PrdGroupBusiness.GetListByGrpNameAsync(ContextGuid, input).ConfigureAwait(true);
					// Only the first match is used, so duplicate group names always resolve to
					// whichever record the lookup returns first.
					Guid g = v?.FirstOrDefault()?.Guid ?? Guid.Empty;
					if (g != Guid.Empty) return g;
					else
					{
						var groupInfo = new PrdGroupBusiness(ContextGuid);
						groupInfo.Name = input;
						groupInfo.Description = "";
						groupInfo.Code = await PrdGroupBusiness.GetNextCodeAsync(ContextGuid).ConfigureAwait(true);
						groupInfo.FullCode = groupInfo.Code;
						groupInfo.Slug = PacketParser.Text.WordPressFixSlugOrSku(input);
						groupInfo.Status = true;
						await groupInfo.SaveAsync().ConfigureAwait(true);
						return groupInfo.Guid;
					}
				}
				else if (CBGroup.Checked && SelectedGroupGuid != Guid.Empty)
				{
					return SelectedGroupGuid;
				}

				Guid groupGuid = Guid.Empty;
				var groups=await PrdGroupBusiness.GetListByGrpNameAsync(ContextGuid, EMPName).ConfigureAwait(true);
				if (groups != null && groups.Any())
				{
					groupGuid = groups.FirstOrDefault().Guid;
				}

				if (groupGuid != Guid.Empty)
				{
					return groupGuid;
				}
				else
				{
					// The fallback group is saved with only a name and an empty description,
					// unlike the group created above, which also gets a code, full code, slug and
					// status.
					var groupInfo = new PrdGroupBusiness(ContextGuid);
					groupInfo.Name = EMPName;
					groupInfo.Description = "";
					await groupInfo.SaveAsync().ConfigureAwait(true);
					return groupInfo.Guid;
				}

			}
			catch (Exception exp)
			{
				Serilog.Log.Error(exp, "");
				return Guid.Empty;
			}

		}

		private async Task<Excel_Products> ReadItemFromExcel(int index)
		{
			var p = new EntityCache.Business.ProductBusiness(ContextGuid);
			p.Name = ExcelTableProduct.Rows[index].Cells[0].Value.ToStr();
			p.Barcode = ExcelTableProduct.Rows[index].Cells[1].Value.ToStr();
			p.BarcodeDakheli = ExcelTableProduct.Rows[index].Cells[2].Value.ToStr();
			p.COP = ExcelTableProduct.Rows[index].Cells[3].Value.ToStr();
			p.Halate = 0;
			// The code is copied from an existing Product with the same Name, or set to 0 when
			// there is none.
			p.Code = (await MyFuns.FindByPropertyAsync<Product>(ContextGuid, "Name", p.Name)).FirstOrDefault()
				?.Code ?? 0;
			
			var item = new Excel_Products
			{
				Product = p
			};
			
			var itemCompacts = await EntityCache.Business.ProductCompactBusiness.GetListAsync(ContextGuid).ConfigureAwait(true);
			// An empty product Guid is how rejection is signalled. Rows with a blank name or
			// barcode, or a name already in the compact product list, stop here.
			if (item.Product.Name == "" || item.Product.Barcode == "" || itemCompacts.Any(p => p.Name == item.Product.Name))
			{
				item.Product.Guid = Guid.Empty;
				return item;
			}
			
			item.GroupGuid = await GetGroupGuid_FromExcelInput(ExcelTableProduct.Rows[index].Cells[4].Value.ToStr()).ConfigureAwait(true);

			// Unit 1 defaults to the first unit in the list, or Guid.Empty when the list is empty.
			// A title in cell 5 then overrides it, either with the matching unit or with a newly
			// saved one.
			var v = await PrdVahedBusiness.GetListAsync(ContextGuid).ConfigureAwait(true);
			var emp1 = v?.FirstOrDefault()?.Guid ?? Guid.Empty;
			item.Vahed1Guid = emp1;

			if (ExcelTableProduct.Rows[index].Cells[5].Value.ToStr() != "")
			{
				var v2 = await PrdVahedBusiness.GetListByTitleAsync(ContextGuid, ExcelTableProduct.Rows[index].Cells[5].Value.ToStr()).ConfigureAwait(true);
				Guid v2Guid = v2?.FirstOrDefault()?.Guid ?? Guid.Empty;
				if (v2Guid != Guid.Empty)
				{
					item.Vahed1Guid = v2Guid;
				}
				else
				{
					var newPrdVahedBusiness = new PrdVahedBusiness
					{
						ContextGuid = ContextGuid,
						Title = ExcelTableProduct.Rows[index].Cells[5].Value.ToStr()
					};
					var result = await newPrdVahedBusiness.SaveAsync().ConfigureAwait(true);
					item.Vahed1Guid = newPrdVahedBusiness.Guid;
				}
			}
			
			// Cell 7 is the second unit. It is left unset when blank and otherwise resolved like
			// unit 1.
			string vahed2str = ExcelTableProduct.Rows[index].Cells[7].Value.ToStr();
			if (vahed2str != "")
			{
				var v2 = await PrdVahedBusiness.GetListByTitleAsync(ContextGuid, vahed2str).ConfigureAwait(true);
				Guid v2Guid = v2?.FirstOrDefault()?.Guid ?? Guid.Empty;
				if (v2Guid != Guid.Empty)
				{
					item.Vahed2Guid = v2Guid;
				}
				else
				{
					var newPrdVahedBusiness = new PrdVahedBusiness
					{
						ContextGuid = ContextGuid,
						Title = vahed2str
					};
					var result = await newPrdVahedBusiness.SaveAsync().ConfigureAwait(true);
					item.Vahed2Guid = newPrdVahedBusiness.Guid;
				}
			}


			// Cell 6 holds an image path. An existing file record whose ImagePath matches is
			// reused.
			if (ExcelTableProduct.Rows[index].Cells[6].Value.ToStr() != "")
			{
				var files = await FileInfoBusiness.GetListAsync(ContextGuid, "ImagePath", ExcelTableProduct.Rows[index].Cells[6].Value.ToStr()).ConfigureAwait(true);
				Guid g = files?.FirstOrDefault()?.Guid ?? Guid.Empty;
				if (g != Guid.Empty)
				{
					item.Product.MainImageGuid = g;
				}
				else
				{
					var imgPath = ExcelTableProduct.Rows[index].Cells[6].Value.ToStr();
					// The Bitmap is loaded from the path in the cell. This method has no catch, so
					// a path that cannot be loaded throws to the caller.
					var f = new System.Drawing.Bitmap(imgPath);
					
					var fileInfo = new FileInfoBusiness(ContextGuid)
					{
						Img = f,
						ImagePath = ExcelTableProduct.Rows[index].Cells[6].Value.ToStr(),
						Ext = ".Gif",
						Name = ExcelTableProduct.Rows[index].Cells[6].Value.ToStr(),
						Erja = " ",
						MimeType = " ",
						Size = 1,
						Description = ExcelTableProduct.Rows[index].Cells[6].Value.ToStr()
					};

					await fileInfo.SaveAsync(default).ConfigureAwait(true);
					item.Product.MainImageGuid = fileInfo.Guid;
				}
			}

			return item;
		}
	}
}
