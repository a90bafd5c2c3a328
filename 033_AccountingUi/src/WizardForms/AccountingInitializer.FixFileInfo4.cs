/*
 * Re-saves each active file record that has content, once per context, and records completion in a
 * local setting so later calls return early; any exception is logged and the flag stays unset.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using AccountingDal.Interfaces;
using EntityCache.Business;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.WizardForms;

public partial class AccountingInitializer : IMaliYear
{
	private async Task FixFileInfo4Async(String contextGuid)
	{
		var key = "FixFileInfo4";
		try
		{
			var value = await LocalSettingBusiness.GetAsync(contextGuid, key, true);
			// A missing or unparseable setting falls back to false, so the pass runs.
			if (value != null && value.ParseToBoolean(false)) return;

			var res = new ReturnedSaveFuncInfo();
			var guids = await FileInfoBusiness.GetAllGuidListAsync(contextGuid, new FileInfoFilter { Status = true });
			if (guids != null && guids.Any())
			{
				foreach (var guid in guids)
				{
					var file = await FileInfoBusiness.GetAsync(contextGuid, guid);
					// Missing records and records without content are skipped without counting as
					// errors.
					if (file?.FileContent == null) continue;
					res.AddReturnedValue(await file.SaveAsync());
				}
			}

			// One failed save leaves the flag unset, so every record is re-saved on the next call.
			if (res.HasError) return;
			await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString(), true, 10);
		}
		catch (Exception ex)
		{
			Log.Error(ex, "");
		}
	}
}
