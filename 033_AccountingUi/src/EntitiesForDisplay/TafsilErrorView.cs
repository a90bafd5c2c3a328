/*
 * Builds, for one context, the list of accounting tafsil records that fail validation. Each record
 * is paired with its validation result so that a view can show code, name and error message side
 * by side.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.EntitiesForDisplay;
/// <summary>
/// Holds one record and its validation result, and every display property reads from one of the
/// two.
/// </summary>
public class TafsilErrorView(TafsilBusiness tafsil, ReturnedSaveFuncInfo retunedSavedValue) 
{
    public TafsilBusiness Tafsil { get; private set; } = tafsil;
    public ReturnedSaveFuncInfo RetunedSavedValue { get; private set; } = retunedSavedValue;
    public Guid guid => Tafsil.Guid;
    public long Code => Tafsil.Code;
    public bool HasError => RetunedSavedValue.HasError;
    public string Name => Tafsil.Name;

    public string ErrorMessage => RetunedSavedValue.GetErrorMessage();

    public static async Task<ReturnedSaveFuncInfoWithValue<List<TafsilErrorView>>> TafsilErrorViewAsync(string contextGuid, CancellationToken token)
    {
        using PacketParser.Entities.JaegerMonitor monitor = new("TafsilErrorViewAsync");
        ReturnedSaveFuncInfoWithValue<List<TafsilErrorView>> ret = new();
        var lst = new List<TafsilErrorView>();
        try
        {
            // All records for the context are loaded first, and then each one is validated in
            // turn, in load order.
            var lstTafsilBusiness = await TafsilBusiness.GetAllAsync(contextGuid, PacketParser.Entities.EnSystem.Accounting, null, default);
            if(lstTafsilBusiness != null && lstTafsilBusiness.Any())
            {
                foreach (var item in lstTafsilBusiness)
                {
                    // Cancellation is checked before each validation; if it is requested, ret
                    // carries the cancellation error and its value is never assigned, so rows
                    // gathered so far are dropped.
                    if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled(key: "CancellationToken");
                    TafsilBusiness tf = item;
                    var rslt = await item.CheckValidationAsync(PacketParser.Entities.EnSystem.Accounting, true, "", 0, token);
                    TafsilErrorView tv = new(tf, rslt);
                    // Records that pass validation are discarded, so an empty value means that
                    // none failed.
                    if (tv.HasError)
                        lst.Add(tv);
                }
            }
            ret.value = lst;
            return ret;
        }
        catch (Exception ex)
        {
            // The exception is logged and added to ret, which is returned without its value being
            // assigned.
            Serilog.Log.Error(ex, "");
            ret.AddReturnedValue(ex);
            return ret;
        }
    }
}
