/*
 * Fills payment rows from a reception into an Android print template, offers a save overload that
 * records a previous sanad number, and assigns a daily factor number. The template method looks up
 * the reception by ReceptionGuid and rewrites style.Html in place. The daily number comes from the
 * cache repository of the current context.
 */
using System;
using System.Globalization;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Core;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using static PacketParser.Json;
using Serilog;
using Serilog.Events;

namespace EntityCache.Business;

public partial class OrderBusiness : BaseSanadBusiness<OrderBusiness>, IOrder
{
    #region "پارامترها"

    /// <summary>
    /// Needs ReceptionGuid to be set. With no reception, or all three counts zero, the joined text
    /// stays empty, so a matched RECEPTIONROW block is removed from the HTML.
    /// </summary>
    private async Task SetParameters_ReceptionTextAsync(AndroidPrintStyle style, CancellationToken token = default)
    {
        using var _ = new JaegerMonitor();
        try
        {
            var aghlam = "";
            // Matches a RECEPTIONROW block whose body holds only box-drawing characters, Latin and
            // Persian letters, digits, some punctuation, spaces and line breaks.
            var reg = new ClsRegex(style.Html, "<RECEPTIONROW>[░▒▓│┤╡╢╖╕╣║╗╝╜╛┐└┴┬├─┼╞╟╚╔╩╦╠═╬╧╨╤╥╙╘╒╓" +
                                               "╫╪┘┌█▄▌▐▀:=\"a-zA-Z|,*0-9-></ضصثقفغعهخحجچپشسیبلاتنمکگظطزرذدئوژءآ\r\n ]*</RECEPTIONROW>");
            // The tag-free body is the template for each row, and the full match is what gets
            // replaced later.
            var aghlamTemplate = reg.SuccessfullMatch.Replace("<RECEPTIONROW>", "").Replace("</RECEPTIONROW>", "");
            
            var aghlamTemplateWithRow = reg.SuccessfullMatch;

            var reception = await ReceptionBusiness.GetAsync(ContextGuid,ReceptionGuid!.Value, EnSystem.Android, this, false, token);
            // Prices use "N0" in fa-IR, so 1234567 gets group separators and no decimals.
            var testNumberFormatInfo = CultureInfo.CreateSpecificCulture("fa-IR");
            // The counts only gate the block. Inside it, every item of ListCheck, ListBank and
            // ListNaghd is rendered in that order.
            if (reception != null && reception.CountCheck + reception.CountBank + reception.CountNaghd > 0)
            {
                foreach (var chk in reception.ListCheck)
                {
                    var lstr = aghlamTemplate;
                    lstr = ParameterReplacement.SetParameter_StringText("Description", chk.Description!, lstr);
                    lstr = ParameterReplacement.SetParameter_StringText("Price", chk.Price.ToString("N0", testNumberFormatInfo.NumberFormat), lstr);
                    // The first row is stored without a separator and later rows are joined with
                    // "\n". If the text so far is only whitespace, the next row replaces it.
                    if (aghlam.Trim() == "")
                    {
                        aghlam = lstr;
                    }
                    else
                    {
                        aghlam += "\n" + lstr;
                    }
                }

                foreach (var chk in reception.ListBank)
                {
                    var lstr = aghlamTemplate;
                    lstr = ParameterReplacement.SetParameter_StringText("Description", chk.Description!, lstr);
                    lstr = ParameterReplacement.SetParameter_StringText("Price", chk.Price.ToString("N0", testNumberFormatInfo.NumberFormat), lstr);
                    if (aghlam.Trim() == "")
                    {
                        aghlam = lstr;
                    }
                    else
                    {
                        aghlam += "\n" + lstr;
                    }
                }

                foreach (var chk in reception.ListNaghd)
                {
                    var lstr = aghlamTemplate;
                    lstr = ParameterReplacement.SetParameter_StringText("Description", chk.Description!, lstr);
                    lstr = ParameterReplacement.SetParameter_StringText("Price", chk.Price.ToString("N0", testNumberFormatInfo.NumberFormat), lstr);
                    if (aghlam.Trim() == "")
                    {
                        aghlam = lstr;
                    }
                    else
                    {
                        aghlam += "\n" + lstr;
                    }
                }
            }

            // Replaces the whole tagged block, tags included. With no match, the HTML stays
            // unchanged.
            if (!string.IsNullOrEmpty(aghlamTemplateWithRow)) style.Html = style.Html.Replace(aghlamTemplateWithRow, aghlam);
        }
        catch (Exception dexp)
        {
            Log.Error(dexp, "SetParameters_Aghlam/data:");
            // The error is logged and then rethrown, so the caller still sees the failure.
            throw;
        }
    }

    #endregion

    #region "ثبت فاکتور"

    public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, int oldSanadNumber
        , CancellationToken token = default)
        {
            // Stores an order holding only the old sanad number in _oldOrder, then delegates to
            // the other SaveAsync overload.
            _oldOrder = new OrderBusiness(ContextGuid)
            {
                SanadNo = oldSanadNumber
            };
            return await SaveAsync(system, 
                token: token);
        }

    public static async Task<short> GetNextDailyFactorNoAsync(string contextGuid,DateTime dateM, CancellationToken token = default,string tranName = "")
    {
        // Resolves the cache for the given context and asks its order repository for the next
        // number for dateM, passing tranName through.
        var cache1 = ClsCache.GetCache(contextGuid);
        return  
            await cache1.CacheRepository.IOrder.GetNextDailyFactorNoAsync(dateM,token,tranName);
    }

    private async Task SetDailyFactorNoOnceAsync(CancellationToken token,string tranName)
    {
        // A number above zero is kept, so repeated calls do not draw a new one.
        if (DailyFactorNo > 0)
            return;
        DailyFactorNo = await GetNextDailyFactorNoAsync(ContextGuid,GetDate(), token,tranName);
    }
    #endregion
}
