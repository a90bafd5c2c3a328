/*
 * Opens the web-content windows of the accounting UI as modal dialogs. Each static async method
 * reads the web-service login stored for the given context and passes it to the form it builds.
 * Every method returns a ReturnedSaveFuncInfo, and most of them stop with an error result before
 * building any form when the stored user name is empty. Exceptions are logged through Serilog, and
 * most methods also add them to the result. Nothing is shared between calls: each call reloads the
 * settings and blocks on ShowDialog, so the returned task completes only after the user closes the
 * form.
 */
using AccountingUi.SiteManagement;
using EntityCache;
using EntityCache.Business;
using FormCustom;
using FormCustom.Cache;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;

namespace AccountingUi.Web
{
    public class CLSWeb

    {
        /// <summary>
        /// Shows the about page. The URL stored under the setting key Web_Pages_About is handed to
        /// FRMPages together with that same key and the stored login.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> Web_Pages_AboutAsync(string contextGuid, ENSource source,
            long androidIme,
            IWin32Window owner)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var sett = await LocalSettingBusiness.GetWebServiceSettingsAsync(contextGuid);
                // An empty stored user name ends the call here with an error message in ret, and
                // no form is created.
                if (string.IsNullOrEmpty(sett.NPACCUserName) && string.IsNullOrEmpty(sett.NPACCUserName))
                {
                    ret.AddError(EnSystem.Unknown, "نام کاربری و رمز عبور شما برای این قسمت تعریف نشده است");
                    return ret;
                }

                // The ?? turns a missing setting into an empty URL, so FRMPages always receives a
                // string and never null.
                var url = await LocalSettingBusiness.GetAsync(contextGuid, "Web_Pages_About") ?? "";
                var f = new FRMPages(contextGuid, source, androidIme, "درباره ما", url, "Web_Pages_About",
                    sett.NPACCUserName, sett.NPACCPassword);
                // ShowDialog blocks until the form closes, so the task of this method finishes
                // only after the user is done with the page.
                f.ShowDialog(owner);
            }
            catch (Exception exception)
            {
                // The exception is logged and then put into ret, so the caller receives an error
                // result instead of a thrown exception.
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }

            return ret;
        }

        /// <summary>
        /// Follows the same steps as the about page, but reads the URL from, and passes on, the
        /// setting key Web_Pages_ContactUS.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> Web_Pages_ContactUSAsync(string contextGuid, ENSource source,
            long androidIme,
            IWin32Window owner)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var sett = await LocalSettingBusiness.GetWebServiceSettingsAsync(contextGuid);
                if (string.IsNullOrEmpty(sett.NPACCUserName) && string.IsNullOrEmpty(sett.NPACCUserName))
                {
                    ret.AddError(EnSystem.Unknown, "نام کاربری و رمز عبور شما برای این قسمت تعریف نشده است");
                    return ret;
                }

                // A missing value again becomes an empty URL rather than null.
                var url = await LocalSettingBusiness.GetAsync(contextGuid, "Web_Pages_ContactUS") ?? "";
                var f = new FRMPages(contextGuid, source, androidIme, "تماس با ما", url, "Web_Pages_ContactUS",
                    sett.NPACCUserName, sett.NPACCPassword);
                f.ShowDialog(owner);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }

            return ret;
        }

        /// <summary>
        /// Overload that opens the contact list for the given TypeContact. The stored login is
        /// passed through with no empty check. A value not listed in the switch (the contact-us,
        /// agency, job and complaint forms the main window's menu opens) shows its list too.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> Web_Pages_ContactUSAsync(string contextGuid,
            TypeContact type,
            short depId, ENSource source, long androidIme,
            IWin32Window owner)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (res.HasError)
                    return res;
                var sett = await LocalSettingBusiness.GetWebServiceSettingsAsync(contextGuid);

                // Each listed case builds the same list form with its own TypeContact, which is
                // the same result the default branch gives by passing type directly.
                switch (type)
                {
                    case TypeContact.Dep:
                        // The user name and password go straight from the loaded settings into the
                        // list form.
                        var f = new FRMContactUSList(contextGuid, sett.NPACCUserName, sett.NPACCPassword, source,
                            androidIme, TypeContact.Dep);
                        f.ShowDialog(owner);
                        break;
                    case TypeContact.Surplus:
                        var f1 = new FRMContactUSList(contextGuid, sett.NPACCUserName, sett.NPACCPassword, source,
                            androidIme, TypeContact.Surplus);
                        f1.ShowDialog(owner);
                        break;
                    case TypeContact.Payam:
                        var f2 = new FRMContactUSList(contextGuid, sett.NPACCUserName, sett.NPACCPassword, source,
                            androidIme, TypeContact.Payam);
                        f2.ShowDialog(owner);
                        break;
                    case TypeContact.Healthy:
                        var f3 = new FRMContactUSList(contextGuid, sett.NPACCUserName, sett.NPACCPassword, source,
                            androidIme, TypeContact.Healthy);
                        f3.ShowDialog(owner);
                        break;
                    case TypeContact.drug:
                        var f4 = new FRMContactUSList(contextGuid, sett.NPACCUserName, sett.NPACCPassword, source,
                            androidIme, TypeContact.drug);
                        f4.ShowDialog(owner);
                        break;
                    case TypeContact.Hajj:
                        var f5 = new FRMContactUSList(contextGuid, sett.NPACCUserName, sett.NPACCPassword, source,
                            androidIme, TypeContact.Hajj);
                        f5.ShowDialog(owner);
                        break;
                    default:
                        new FRMContactUSList(contextGuid, sett.NPACCUserName, sett.NPACCPassword, source,
                            androidIme, type).ShowDialog(owner);
                        break;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                res.AddReturnedValue(exception);
            }

            return res;
        }

        /// <summary>
        /// Unlike the methods that receive them as arguments, depId and androidIme are fixed at 0
        /// here and the source is read from the context's cache.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> Web_Pages_NewsAsync(string contextGuid, NewsType Type,
            IWin32Window owner)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                short depId = 0;
                long androidIme = 0;
                var source = ClsCache.GetCache(contextGuid).Source;
                // The login is loaded only after the source has been read from the cache; an empty
                // user name then returns an error before any news form is opened.
                var sett = await LocalSettingBusiness.GetWebServiceSettingsAsync(contextGuid);
                if (string.IsNullOrEmpty(sett.NPACCUserName) && string.IsNullOrEmpty(sett.NPACCUserName))
                {
                    ret.AddError(EnSystem.Unknown, "نام کاربری و رمز عبور شما برای این قسمت تعریف نشده است");
                    return ret;
                }

                // A NewsType not listed here (the articles and popups of the main window's menu) opens its list too.
                switch (Type)
                {
                    case NewsType.News:
                        // Each branch builds FRMNewsMain with the same login, depId and source,
                        // and differs only in the NewsType it passes.
                        var f = new FRMNewsMain(contextGuid, depId, sett.NPACCUserName, sett.NPACCPassword, source,
                            androidIme, NewsType.News);
                        f.ShowDialog(owner);
                        break;
                    case NewsType.Hyper:
                        var f1 = new FRMNewsMain(contextGuid, depId, sett.NPACCUserName, sett.NPACCPassword, source,
                            androidIme, NewsType.Hyper);
                        f1.ShowDialog(owner);
                        break;
                    case NewsType.JobVacancy:
                        var f2 = new FRMNewsMain(contextGuid, depId, sett.NPACCUserName, sett.NPACCPassword, source,
                            androidIme, NewsType.JobVacancy);
                        f2.ShowDialog(owner);
                        break;
                    case NewsType.Notifications:
                        var f3 = new FRMNewsMain(contextGuid, depId, sett.NPACCUserName, sett.NPACCPassword, source,
                            androidIme, NewsType.Notifications);
                        f3.ShowDialog(owner);
                        break;
                    default:
                        new FRMNewsMain(contextGuid, depId, sett.NPACCUserName, sett.NPACCPassword, source,
                            androidIme, Type).ShowDialog(owner);
                        break;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }

            return ret;
        }

        /// <summary>
        /// Opens FRMFile for the given depId, after the same user-name check as the other methods.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> FileManagmentAsync(string contextGuid, short depId,
            ENSource source, long androidIme,
            IWin32Window owner)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var sett = await LocalSettingBusiness.GetWebServiceSettingsAsync(contextGuid);
                if (string.IsNullOrEmpty(sett.NPACCUserName) && string.IsNullOrEmpty(sett.NPACCUserName))
                {
                    ret.AddError(EnSystem.Unknown, "نام کاربری و رمز عبور شما برای این قسمت تعریف نشده است");
                    return ret;
                }

                var f = new FRMFile(contextGuid, depId, sett.NPACCUserName, sett.NPACCPassword, source, androidIme);
                // Utilities.CheckVisibility is called on the owner before the dialog is shown over
                // it.
                Utilities.CheckVisibility(owner);
                f.ShowDialog(owner);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }

            return ret;
        }

        /// <summary>
        /// Opens FRMHyperMain for the given depId with the stored login, after the user-name check.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> HyperLinkMangmentAsync(string contextGuid,
            short depId, ENSource source, long androidIme,
            IWin32Window owner)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var sett = await LocalSettingBusiness.GetWebServiceSettingsAsync(contextGuid);
                if (string.IsNullOrEmpty(sett.NPACCUserName) && string.IsNullOrEmpty(sett.NPACCUserName))
                {
                    ret.AddError(EnSystem.Unknown, "نام کاربری و رمز عبور شما برای این قسمت تعریف نشده است");
                    return ret;
                }

                var f = new FRMHyperMain(contextGuid, depId, sett.NPACCUserName, sett.NPACCPassword, source,
                    androidIme);
                f.ShowDialog(owner);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }

            return ret;
        }

        /// <summary>
        /// Opens FRMSefarshgirSettings bound to the setting key Sefarshgir_AppRules, with a fixed
        /// title string.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> Web_Pages_SafarshgirAsync(string contextGuid,
            ENSource source, long androidIme,
            IWin32Window owner)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var sett = await LocalSettingBusiness.GetWebServiceSettingsAsync(contextGuid);
                if (string.IsNullOrEmpty(sett.NPACCUserName) && string.IsNullOrEmpty(sett.NPACCUserName))
                {
                    ret.AddError(EnSystem.Unknown, "نام کاربری و رمز عبور شما برای این قسمت تعریف نشده است");
                    return ret;
                }

                var f = new FRMSefarshgirSettings(contextGuid, sett.NPACCUserName, sett.NPACCPassword, source,
                    androidIme
                    , "Sefarshgir_AppRules", "قوانین برنامه سفارشگیر");
                f.ShowDialog(owner);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);
            }

            return ret;
        }
    }
}   
