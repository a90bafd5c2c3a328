/*
 * Builds the printable HTML for a reception document, and also removes receptions and forwards a
 * few lookups to the cache repository chosen by the context GUID. FillPrintSytleImageAsync fills
 * header, customer, company and balance placeholders in the style's HTML, then passes it to
 * SetParameters_AghlamImageAsync, which expands one <ROW> template block into a numbered row for
 * each entry of ListCheck, ListNaghd and ListBank. RemoveAsync validates, checks the cashier's
 * delete access for the current status, and removes the reception with its dependent records
 * inside a transaction it opens only when no transaction name is passed. After a successful
 * removal it clears the cached item and logs the delete, and GetReportAsync runs under the shared
 * connection-pool semaphore.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Core;
using PacketParser.Access;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    public partial class ReceptionBusiness : BaseSanadBusiness<ReceptionBusiness>, IReception, ISyncFromClient2Server<ReceptionBusiness>
    {
        #region Print
        /// <summary>
        /// Rewrites style.Html in place rather than returning a new string. It reads user, cashier,
        /// customer (by TafsilGuid) and local settings first, so a failure in any lookup happens
        /// before any substitution is made.
        /// </summary>
        public async Task FillPrintSytleImageAsync(AndroidPrintStyle style, int widthPx, string tranName, CancellationToken token,EnSystem system)
        {
            // A null style is a caller error, but an empty template is a normal case that leaves
            // the style untouched.
            if (style == null) throw new ArgumentNullException();
            if (string.IsNullOrEmpty(style.Html)) return;

            using (var monitor = new JaegerMonitor())
            {
                // Unlike RemoveAsync, failures here are logged and rethrown, so the caller sees
                // the exception and style.Html may be left partly substituted.
                try
                {
                    var userInfo = await UserInformationBusiness.GetAsync(ContextGuid);
                    var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                    var cus = await CusCompactBusiness.GetAsync(ContextGuid, EnSystem.AccountingGeneral, TafsilGuid, null, tranName, token);
                    var setting = await LocalSettingBusiness.GetSettingAsync(ContextGuid, default(CancellationToken), "");
                    var dep = setting.CompanyInfo;

                    #region Head
                    // Zero means no width was supplied, so 550 is used and the placeholder
                    // receives "550px".
                    if (widthPx == 0) widthPx = 550;
                    style.Html = ParameterReplacement.SetParameter_StringImage("WidthPx", widthPx.ToString() + "px", style.Html);
                    // Because ?? binds looser than +, a configured HeadFont is inserted exactly as
                    // stored, with no unit added, while the fallback is the full string "40px".
                    // BodyFont on the next lines follows the same rule with a fallback of "20px".
                    style.Html = ParameterReplacement.SetParameter_StringImage("HeadFont", cashier.Settings.Print.HeadFont ?? 40.ToString() + "px", style.Html);
                    style.Html = ParameterReplacement.SetParameter_StringImage("BodyFont", cashier.Settings.Print.BodyFont ?? 20.ToString() + "px", style.Html);
                    style.Html = ParameterReplacement.SetParameter_StringImage("FactorType", "سند دریافت", style.Html);
                    style.Html = ParameterReplacement.SetParameter_StringImage("NO", (await GetId2Async(token, "")).ToString(), style.Html);
                    style.Html = ParameterReplacement.SetParameter_StringImage("Date", DateSh, style.Html);
                    // Hour and minute are not zero-padded, so 9:05 prints as "9:5".
                    style.Html = ParameterReplacement.SetParameter_StringImage("Time", Date.Hour.ToString() + ":" + Date.Minute.ToString(), style.Html);
                    #endregion Head

                    #region Cus
                    style.Html = ParameterReplacement.SetParameter_StringImage("CodeCus", cus.Code.ToString(), style.Html);
                    style.Html = ParameterReplacement.SetParameter_StringImage("CusName", cus.FullName, style.Html);
                    style.Html = ParameterReplacement.SetParameter_StringImage("TelWithTitle", cus.PrintTelWithLabel, style.Html);
                    style.Html = ParameterReplacement.SetParameter_StringImage("AddWithTitle", cus.PrintAddWithLabel, style.Html);
                    style.Html = ParameterReplacement.SetParameter_StringImage("Add1", cus.Address1, style.Html);
                    style.Html = ParameterReplacement.SetParameter_StringImage("Add2", cus.Address2, style.Html);
                    #endregion Cus

                    #region Department           
                    style.Html = ParameterReplacement.SetParameter_StringImage("DepComTitle", dep.CompanyTitle, style.Html);
                    style.Html = ParameterReplacement.SetParameter_StringImage("DepComEmail", dep.CompanyEmail, style.Html);
                    style.Html = ParameterReplacement.SetParameter_StringImage("DepComZip", dep.CompanyZip, style.Html);
                    style.Html = ParameterReplacement.SetParameter_StringImage("DepFax", dep.Fax, style.Html);
                    // The address and telephone lines with titles come from the user information,
                    // while the plain department fields come from the settings' CompanyInfo.
                    style.Html = ParameterReplacement.SetParameter_StringImage("DepAddWithTitle", userInfo.PrintDepAddWithTitle, style.Html);
                    style.Html = ParameterReplacement.SetParameter_StringImage("DepAdd", dep.Address, style.Html);
                    style.Html = ParameterReplacement.SetParameter_StringImage("DepTel", dep.Telephone, style.Html);
                    style.Html = ParameterReplacement.SetParameter_StringImage("DepTelWithTitle", userInfo.PrintDepTelWithTitle, style.Html);
                    style.Html = ParameterReplacement.SetParameter_StringImage("DepWebsite", dep.WebSite, style.Html);
                    style.Html = ParameterReplacement.SetParameter_StringImage("DepMob", dep.Mobile, style.Html);
                    style.Html = ParameterReplacement.SetParameter_StringImage("DepWebAbout", dep.Web_Pages_About, style.Html);
                    style.Html = ParameterReplacement.SetParameter_StringImage("DepWebContact", dep.Web_Pages_ContactUS, style.Html);
                    #endregion Department

                    // The before and after balances are computed for the AccountingGeneral system
                    // regardless of the system argument, while CurrentAccount is taken from the
                    // customer record loaded above.
                    style.Html = ParameterReplacement.SetParameter_DecimalImage("AfterAccount", await GetAfterAccountAsync(EnSystem.AccountingGeneral, token, ""), style.Html, true);
                    style.Html = ParameterReplacement.SetParameter_DecimalImage("BeforeAccount", await GetBeforeAccountAsync(EnSystem.AccountingGeneral, token, ""), style.Html, true);
                    style.Html = ParameterReplacement.SetParameter_DecimalImage("CurrentAccount", cus.Account, style.Html, true);
                    // SumKhadamat is always filled with zero for receptions.
                    style.Html = ParameterReplacement.SetParameter_DecimalImage("SumKhadamat", 0, style.Html, false);
                    style.Html = ParameterReplacement.SetParameter_DecimalImage("TotalSum", Sum, style.Html, false);
                    // The footer text is chosen by the style's PrintType from the print settings.
                    style.Html = ParameterReplacement.SetParameter_StringImage("FooterString", setting.PrintSettings.GetFooterString(style.PrintType), style.Html);
                    // Row expansion runs last among the substitutions, so the header values are
                    // already in place and only the <ROW> block is replaced.
                    style.Html = await SetParameters_AghlamImageAsync(style.Html, system,token, tranName);
                    // Lowercasing happens after every substitution, so customer names, addresses
                    // and company text are lowercased along with the markup.
                    style.Html = style.Html.ToLower();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }
        }
        #endregion Print

        #region Aghlam Managment
        /// <summary>
        /// Returns data with its first &lt;ROW&gt;...&lt;/ROW&gt; block replaced by one filled copy
        /// of that block per payment entry. The copies are joined with "\n" and numbered
        /// continuously across the lists: with two checks and one ListNaghd entry, Radif runs 1, 2,
        /// 3.
        /// </summary>
        private async Task<string> SetParameters_AghlamImageAsync(string data,EnSystem system, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            using (var monitor = new JaegerMonitor())
            {
                // line records how far the method got, so the error log shows the last checkpoint
                // reached before the exception.
                int line = 0;
                try
                {
                    line = 1;
                    string aghlam = "";
                    // ClsRegex is given the template and a pattern that matches a <ROW> block made
                    // only of the listed characters, whitespace and line breaks. A block
                    // containing any other character is not matched.
                    ClsRegex ts = new ClsRegex(data, @"<ROW>[░▒▓│┤╡╢╖╕╣║╗╝╜╛┐└┴┬├─┼╞╟╚╔╩╦╠═╬╧╨╤╥╙╘╒╓╫╪┘┌█▄▌▐▀:=""a-zA-Z|;,*0-9-></ضصثقفغعهخحجچپشسیبلاتنمکگظطزرذدئوژءآ" + "\r\n" + @" ]*</ROW>");
                    line = 5;

                    // The bare template, with the tags stripped, is copied for each row. The
                    // tagged match is kept so the exact original text can be located later for
                    // replacement.
                    var aghlamTemplate = ts.SuccessfullMatch.Replace("<ROW>", "").Replace("</ROW>", "");               
                    var aghlamTemplateWithRow = ts.SuccessfullMatch;
                    // The counter is shared by all three loops so numbering does not restart per
                    // list.
                    short index = 1;
                    line = 10;
                    if (ListCheck != null && ListCheck.Count > 0)
                    {
                        foreach (ReceptionCheckBusiness ds in ListCheck)
                        {
                            line = 15;
                            var temo0 = aghlamTemplate;
                            temo0 = ParameterReplacement.SetParameter_StringImage("Radif", index.ToString(), temo0);
                            temo0 = ParameterReplacement.SetParameter_StringImage("RowDesc", ds.AndroidPrintText, temo0);
                            temo0 = ParameterReplacement.SetParameter_DecimalImage("RowSum", ds.Price, temo0, false);
                            line = 20;
                            // The first non-blank row is taken as-is, so the joined result has no
                            // leading newline.
                            if (aghlam.Trim() == "") aghlam = temo0;
                            else aghlam = aghlam + "\n" + temo0;
                            line = 25;
                            index++;
                        }
                    }
                    line = 30;
                    if (ListNaghd != null && ListNaghd.Count > 0)
                    {
                        foreach (ReceptionNaghdBusiness ds in ListNaghd)
                        {
                            line = 35;
                            var temo0 = aghlamTemplate;
                            temo0 = ParameterReplacement.SetParameter_StringImage("Radif", index.ToString(), temo0);
                            // Unlike checks, which use the AndroidPrintText property, cash and
                            // bank rows build their description asynchronously for the given
                            // system and transaction.
                            temo0 = ParameterReplacement.SetParameter_StringImage("RowDesc", await ds.GetAndroidPrintTextAsync(system,token,tranName), temo0);
                            temo0 = ParameterReplacement.SetParameter_DecimalImage("RowSum", ds.Price, temo0, false);
                            line = 40;
                            if (aghlam.Trim() == "") aghlam = temo0;
                            else aghlam = aghlam + "\n" + temo0;
                            line = 45;
                            index++;
                        }
                    }
                    line = 50;
                    if (ListBank != null && ListBank.Count > 0)
                    {
                        foreach (ReceptionHavaleBusiness ds in ListBank)
                        {
                            line = 55;
                            var temo0 = aghlamTemplate;
                            temo0 = ParameterReplacement.SetParameter_StringImage("Radif", index.ToString(), temo0);
                            temo0 = ParameterReplacement.SetParameter_StringImage("RowDesc", await ds.GetAndroidPrintTextAsync(system, token, tranName), temo0);
                            temo0 = ParameterReplacement.SetParameter_DecimalImage("RowSum", ds.Price, temo0, false);
                            line = 60;
                            if (aghlam.Trim() == "") aghlam = temo0;
                            else aghlam = aghlam + "\n" + temo0;
                            line = 70;
                            index++;
                        }
                    }
                    line = 75;

                    // With no matched block the HTML is returned unchanged. With a block but empty
                    // lists, the block is replaced by an empty string and disappears from the
                    // output.
                    if (aghlamTemplateWithRow == null || aghlamTemplateWithRow.Trim() == "") return data;
                    return data.Replace(aghlamTemplateWithRow, aghlam);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, $"Line:{line}");
                    throw;
                }
            }
        }
        #endregion Aghlam

        /// <summary>
        /// Loads the reception straight from the database through the repository, passing the order
        /// the reception belongs to.
        /// </summary>
        public static Task<ReceptionBusiness> GetFromDbAsync(string contextGuid, Guid Guid,EnSystem system, OrderBusiness order, CancellationToken token, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IReception.GetFromDbAsync(Guid, order,system, token, tranName);


        /// <summary>
        /// Only report loading is gated by the shared semaphore, which limits how many of these
        /// calls use database connections at once.
        /// </summary>
        public static async Task<ReceptionReportBusiness> GetReportAsync(string contextGuid, Guid Guid, CancellationToken token, string tranName = "")
        {
            // The flag ensures Release is called only if WaitAsync actually completed. Otherwise a
            // failed wait would release a slot that was never taken.
            bool semaphoreHasBeenTaken = false;
            try
            {
                await _connectionPoolSemaphore.WaitAsync();
                semaphoreHasBeenTaken = true;
                return await ClsCache.GetCache(contextGuid).CacheRepository.IReception.GetReportAsync(Guid, token, tranName);
            }
            finally
            {
                if (semaphoreHasBeenTaken)
                    _connectionPoolSemaphore.Release();
            }
        }
        /// <summary>
        /// Errors are returned in ReturnedSaveFuncInfo instead of thrown: the catch converts
        /// exceptions into errors, and the finally commits or rolls back based on ret.HasError.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(EnSystem system, bool awaitOnSemaphore = true, short tryCount = 10, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            using (var monotor = new JaegerMonitor())
            {
                // Validation runs before any transaction is opened, so a rejected removal leaves
                // nothing to roll back.
                ReturnedSaveFuncInfo ret = await CheckValidationAsync(system, true, tranName, token: token);
                if (ret.HasError) return ret;

                // An empty tranName means this call owns the transaction. It creates a GUID-named
                // transaction here and settles it in the finally block. Otherwise the caller's
                // transaction is joined and left open.
                bool autoCommit = string.IsNullOrEmpty(tranName);
                if (autoCommit) tranName = Guid.NewGuid().ToString();
                var bus = this;
                try
                {
                    if (autoCommit)
                        ret.AddReturnedValue(
                            await ClsCache.GetCache(ContextGuid).AccDatabaseManager.
                            BeginTransactionAsync(tranName),
                            ReturnedState.OK);

                    var oldentity = await ClsCache.GetCache(ContextGuid).CacheRepository.IReception.GetFromDbAsync(Guid, _masterOrder, system, token, tranName);
                    // A missing stored record, or one whose Sum is zero or negative, is treated as
                    // not existing.
                    bool insert = (oldentity?.Sum??0) <= 0;

                    if (system == EnSystem.AccountingGeneral)
                    {
                        // Only the AccountingGeneral path rejects a non-existent reception and
                        // checks permissions. Other systems go straight to removal.
                        if (insert)
                            return ret.AddError(system, $"برگه دریافت با مشخصات مورد نظر یافت نشد Guid({Guid})", "Guid");
                        var stat = (await (await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token, tranName)).
                            GetUserAsync(token, tranName)).UserAccess.Reception.SanadStatusAccess.
                            SingleOrDefault(q => q.StatusId == StatusId);
                        // A status with no access entry does not block the delete; only an entry
                        // whose Delete flag is false does.
                        if (stat != null && !stat.Delete)
                            return ret.AddError("شما دسترسی به حذف برگه دریافت در وضعیت جاری را ندارید");
                    }

                    ret.AddReturnedValue(
                        await ClsCache.GetCache(ContextGuid).CacheRepository.IReception.RemoveAsync
                            (Guid, tryCount, token, tranName),
                        ReturnedState.OK);
                    if (ret.HasError) return ret;

                    // Article removal is skipped when this cache has no ViewSanadDetailCover
                    // repository.
                    if (ClsCache.GetCache(ContextGuid)?.CacheRepository?.ViewSanadDetailCover != null)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.
                            ViewSanadDetailCover.RemoveArticlesAsync(Guid, Document.Reception,
                            token: token, tranName: tranName),
                            ReturnedState.OK);
                    if (ret.HasError) return ret;

                    // Check statuses are updated only after the reception and its articles are
                    // removed, so they are recalculated for a document that no longer exists.
                    ret.AddReturnedValue(await UpdateCheckStatusAsync(system, tranName, true, token), ReturnedState.OK);
                    if (ret.HasError) return ret;

                    // Temporary receptions have no generated sanad, so only non-temporary ones
                    // rebuild theirs and remove it, tagged with this reception as the source
                    // document.
                    if (!IsTemp)
                    {
                        var sanad = await GenerateSanadAsync(system, token, tranName);
                        if (ret.HasError) return ret;
                        ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, false), ReturnedState.OK);

                        if (sanad != null)
                            ret.AddReturnedValue(await sanad.RemoveAsync(system, tryCount, tranName, token, new Tuple<Document, Guid>(Document.Reception, Guid)), ReturnedState.OK);
                        if (ret.HasError) return ret;
                    }

                    #region اصلاح شماره قسط های دریافت شده
                    // On a V5server source, installments that pointed at this reception have
                    // ReceptionGuid cleared and are saved again, so they no longer reference the
                    // removed document.
                    if (ClsCache.GetCache(ContextGuid).Source == ENSource.V5server)
                    {
                        var lsemqat = await EntityCache.Business.Accounting.Aghsat.AghsatMBusiness.GetAllAsync(ContextGuid,new AghsatMFilter() { 
                            ReceptionGuid = Guid
                        },token,tranName);
                        if (lsemqat != null && lsemqat.Any())
                        {
                            foreach (var qst in lsemqat)
                            {
                                qst.ReceptionGuid = null;
                                ret.AddReturnedValue(await qst.SaveAsync(system,token,tranName: tranName));
                            }
                        }
                    }
                    #endregion اصلاح شماره قسط های دریافت شده
                }
                catch (Exception exc)
                {
                    Log.Error(exc, "");
                    ret.AddReturnedValue(exc);
                }
                finally
                {
                    // Commit or rollback happens only for a transaction opened by this call, with
                    // ret.HasError deciding the outcome.
                    if (autoCommit)
                        ret.AddReturnedValue(
                            await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, true), ReturnedState.OK);
                    // Cache clearing, cashier logging and server sync happen only after a
                    // successful removal.
                    if (!ret.HasError)
                    {
                        ClsCache.GetCache(ContextGuid).CacheRepository.IReception.ClearCachedItemAsync(Guid,token,"");
                        CashiersLogBusiness.Logger(ContextGuid, system, true, EnLog.Reception, ENAction.Delete, bus);
                        if (!ret.HasError && ClsCache.GetCache(ContextGuid).Source == ENSource.V5server && system != EnSystem.Client)
                        {
                            // The server push runs on a background task that is not awaited, so
                            // its outcome does not affect the returned result.
                            Task.Run(() => SendEntitiesToServerAsync());
                        }
                    }
                }
                return ret;
            }
        }
        /// <summary>
        /// Loads the reception by GUID first. An unknown GUID returns an empty result with no
        /// error, and any exception becomes an error in the result rather than being thrown.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, string contextGuid, EnSystem system, bool awaitOnSemaphore = true, short tryCount = 10, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                var entity = await GetAsync(contextGuid, guid, system,null, false, token);
                if (entity != null)
                    ret.AddReturnedValue(
                        await entity.RemoveAsync(system, awaitOnSemaphore, tryCount, token, tranName));
            }
            catch (Exception exc)
            {
                Log.Error(exc, "");
                ret.AddReturnedValue(exc);
            }
            return ret;
        }

        public static Task<Guid> Id2ToGuidAsync(string contextGuid, int id2, CancellationToken token = default(CancellationToken), string tranName = "")
                        => ClsCache.GetCache(contextGuid).CacheRepository.IReception.Id2ToGuidAsync(id2, token, tranName);

        /// <summary>
        /// Returns one more than the highest existing Ordinal, or 0 when there are no entries:
        /// ordinals 0, 2, 5 give 6.
        /// </summary>
        public int NextOrdinal(CancellationToken token = new CancellationToken())
        {
            if (_listEnteghal == null || !_listEnteghal.Any()) return 0;

            return (_listEnteghal?.Max(p => p.Ordinal) ?? -1) + 1;
        }




        #region متد های قدیمی
        /// <summary>
        /// statusId is accepted but not passed on, so the next number is the same whatever status
        /// is given.
        /// </summary>
        public static Task<int> NextId2Async(string contextGuid, int? statusId, CancellationToken token = new CancellationToken(), string tranName = "")
                        => ClsCache.GetCache(contextGuid).CacheRepository.IReception.NextId2Async(token, tranName);

        public Task<int> NextId2Async(short? statusId, CancellationToken token = new CancellationToken(), string tranName = "")
            => NextId2Async(ContextGuid, statusId, token, tranName);
        /// <summary>
        /// Just for transfer reception from V5 to V6
        /// </summary>
        [Obsolete("Just for transfer reception from V5 to V6")]
        public Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, int oldSanadNumber, CancellationToken token = new CancellationToken())
        {
            // Before saving, this gives the save an earlier-reception object whose only value set
            // here is the old document number.
            _oldReception = new ReceptionBusiness(ContextGuid, null);
            _oldReception.SanadNo = oldSanadNumber;
            return SaveAsync(system, false, Priority.SaveIntoFailedList, true, "", "", 60000, false, token: token);
        }
        #endregion متد های قدیمی

    }
}
