/*
 * Fetches gold and currency prices from the API's "Gold/" routes and carries them in three shapes:
 * WebGoldAndCurrency with a list of detail rows, WebGoldAndCurrencyDetail rows and
 * WebGoldAndCurrencyReport entries. The two static methods call HttpHelpers.GetFromApi and copy
 * any helper error into the returned result. They log exceptions through WebErrorLog instead of
 * throwing them.
 */
using PacketParser.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Entities.GoldAndCurrency;
public class WebGoldAndCurrency
{
    /// <summary>
    /// Built once when the type is first used, so a later change to HttpHelpers.ApiUrl is not
    /// picked up.
    /// </summary>
    private static string apiUrl = HttpHelpers.ApiUrl + "Gold/";
    public string Namad { get; set; }
    public string Sign { get; set; }
    public string PersianName { get; set; }
    public string Icon { get; set; }
    public List<WebGoldAndCurrencyDetail> Details { get; set; }

    public WebGoldAndCurrency()
    {
        // Starts empty so callers can add details without a null check.
        Details = new List<WebGoldAndCurrencyDetail>();
    }

    public static async Task<ReturnedSaveFuncInfoWithValue<List<WebGoldAndCurrencyReport>>> GetAllAsync(CancellationToken token = default)
    {
        ReturnedSaveFuncInfoWithValue<List<WebGoldAndCurrencyReport>> result = new();
        try
        {
            // Reads the ranked list from "Gold/GetRankedData"; on a helper error the result is
            // returned without data.
            var res = await HttpHelpers.GetFromApi<List<WebGoldAndCurrencyReport>>($"{apiUrl}GetRankedData", token).ConfigureAwait(false);
            result.AddReturnedValue(res, ReturnedState.GeneralError);
            if (result.HasError) return result;
            result.value = res.value?.Data;

        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            result.AddReturnedValue(ex);
        }
        return result;
    }

    public static async Task<ReturnedSaveFuncInfoWithValue<List<WebGoldAndCurrencyDetail>>> GetDatabetweenDatesAsync(string en, DateTime startDate, DateTime endDate, CancellationToken token = default)
    {
        ReturnedSaveFuncInfoWithValue<List<WebGoldAndCurrencyDetail>> result = new();
        try
        {
            // Dates are sent as DateTime.ToString() text, so their format follows the current
            // culture.
            Dictionary<string, string> param = new Dictionary<string, string>
            {
                { "EnumTalaVaArzNumber",en},
                { "startDate", startDate.ToString()},
                { "endDate", endDate.ToString()}
            };
            var res = await HttpHelpers.GetFromApi<List<WebGoldAndCurrencyDetail>>($"{apiUrl}GetPriceBetweenDates", token, queryParams: param).ConfigureAwait(false);
            result.AddReturnedValue(res, ReturnedState.GeneralError);
            if (result.HasError) return result;
            result.value = res.value?.Data;

        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            result.AddReturnedValue(ex);
        }
        return result;
    }
}

public class WebGoldAndCurrencyDetail
{
    public long ID { get; set; }
    public string Namad { get; set; }
    public DateTime InsertDate { get; set; }
    public decimal Price { get; set; }
}

public class WebGoldAndCurrencyReport
{
    public string Namad { get; set; }
    public string Sign { get; set; }
    public string PersianName { get; set; }
    public DateTime InsertDate { get; set; }
    public decimal Price { get; set; }
    public string Icon { get; set; }
    /// <summary>
    /// This member and the two later ones with the same attributes are skipped by XML and
    /// Newtonsoft JSON serialization, so they are neither sent nor filled from a response; DateSh
    /// converts InsertDate through Calendar.MiladiToCalture on each read.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
    [Newtonsoft.Json.JsonIgnore]
    public string DateSh
    {
        get
        {
            return Calendar.MiladiToCalture(InsertDate);
        }
    }

    [System.Xml.Serialization.XmlIgnore]
    [Newtonsoft.Json.JsonIgnore]
    public bool IsChecked { get; set; }

    [System.Xml.Serialization.XmlIgnore]
    [Newtonsoft.Json.JsonIgnore]
    public string Time
    {
        get
        {
            // Parts are not zero-padded, so 09:05:07 shows as 9:5:7.
            return $"{InsertDate.Hour}:{InsertDate.Minute}:{InsertDate.Second}";
        }
    }

}
