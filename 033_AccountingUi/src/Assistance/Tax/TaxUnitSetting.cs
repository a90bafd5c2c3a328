/*
 * Keeps a locally stored list of tax units in step with the server. GetAllAsync reads the list
 * saved in a context's local settings and, when it is null or empty, calls UpdateFromServerAsync,
 * which fetches every unit, writes them into that setting and saves it. Both methods log any
 * exception and rethrow it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache;
using EntityCache.Business;
using PacketParser.Entities;

namespace AccountingUi.Assistance.Tax;

public class TaxUnitSetting
{

    static public async Task<List<WebTaxUnit>?> UpdateFromServerAsync(string contextGuid, CancellationToken token = default)
    {
        try
        {
            List<WebTaxUnit>? units = await WebTaxUnit.GetAllAsync(token);
            PacketParser.Settings.Accounting.TaxUnits setting = await LocalSettingBusiness.GetTaxUnitsAsync(contextGuid);
            // The fetched list replaces the stored one even when the fetch returned null.
            setting.UnitList = units;
            var serverResult = await LocalSettingBusiness.SetTaxUnitsAsync(contextGuid, setting);
            // When saving fails, the caller gets null even though the units were fetched.
            return serverResult.HasError ? null : units;
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e,"");
            throw;
        }
    }

    static public async Task<List<WebTaxUnit>?> GetAllAsync(string contextGuid, CancellationToken token = default)
    {
        try
        {
            List<WebTaxUnit>? units = new();

            PacketParser.Settings.Accounting.TaxUnits setting = await LocalSettingBusiness.GetTaxUnitsAsync(contextGuid);
            units = setting.UnitList;
            // An empty stored list counts as missing, so if the server returns no units, it is
            // asked again on every call.
            if (units == null || !units.Any())
                units = await UpdateFromServerAsync(contextGuid, token);

            return units;
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e, "");
            throw;
        }

    }
}
