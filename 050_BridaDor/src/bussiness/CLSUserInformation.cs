/*
 * Builds the profile returned when a staff user, or a customer signing in through a staff login,
 * logs in. The name-and-password overload does the core work. It loads the user and department,
 * copies their fields into a WebUserInformation, and adds the user's account, sync state, global
 * settings, active accounts and, for web-based POS users, print styles. The id-based and
 * customer-based overloads delegate to it, then check or add data. Print styles are chosen per
 * print type from the user, then the department, then a fixed default department, using JSON
 * stored in application settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities;
using Server.Core;
using Serilog;
using Server.Core.Connection;
using Server.Core.Connection.Dal;

namespace BridaDor.bussiness
{
    public class CLSUserInformation : IDalUserInFormation
    {
        public CLSUserInformation()
        {
        }

        /// <summary>
        /// Holder whose explicit static constructor stops the runtime from initializing the field
        /// early. The shared instance is therefore created on the first read of
        /// UserInformationInstance, and type initialization makes that creation happen once.
        /// </summary>
        private class NestedUserInformation
        {
            static NestedUserInformation()
            {
            }

            internal static readonly CLSUserInformation UserInformationInstance = new CLSUserInformation();
        }

        public static CLSUserInformation UserInformationInstance => NestedUserInformation.UserInformationInstance;

        /// <summary>
        /// Login by user id: loads the stored record and passes its name and stored password to the
        /// name-and-password overload, so the result matches a normal login for that user. Returns
        /// null when the record is missing, has a non-positive id, or lacks a name or password.
        /// </summary>
        public async Task<WebUserInformation> LoadDataAsync(int id, Guid DbGuid, long LkSerial, string CpuSerial, long ime,
            System.Threading.CancellationToken token = new System.Threading.CancellationToken())
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor();

            try
            {
                token.ThrowIfCancellationRequested();
                var u = await CLSUser.UserInstance.LoadDataAsync(id);
                token.ThrowIfCancellationRequested();
                if (u == null || u?.Id <= 0 || string.IsNullOrEmpty(u.Pass) || string.IsNullOrEmpty(u.Name))
                    return null;
                token.ThrowIfCancellationRequested();
                return await LoadDataAsync(u?.Name ?? "", u?.Pass ?? "", DbGuid,
                    LkSerial, CpuSerial, ime, token);
            }
            catch (OperationCanceledException)
            {
                // Cancellation passes through without logging; any other failure is logged and
                // then rethrown.
                throw;
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
                throw;
            }


        }

        /// <summary>
        /// Customer login on top of a staff login. Returns null if the staff credentials are empty
        /// or fail, or if no customer with a positive id matches within the staff user's
        /// department. Otherwise it fills in the customer, the customer's Moeen account, that
        /// account's TafsilGuid and the customer's temporary order.
        /// </summary>
        public async Task<WebUserInformation> LoadDataAsync(string UserName, string Password, string CustomerUserName,
            string CustomerPassword, long LkSerial, string CpuSerial, long ime,
            System.Threading.CancellationToken token = new System.Threading.CancellationToken())
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor();

            if (string.IsNullOrEmpty(UserName) || string.IsNullOrEmpty(Password))
                return null;
            try
            {
                token.ThrowIfCancellationRequested();
                // Guid.Empty is passed as DbGuid, so the sync hash computed inside uses an empty
                // database guid for customer logins.
                var ret = await LoadDataAsync(UserName, Password, Guid.Empty, LkSerial, CpuSerial, ime, token);
                if (ret == null)
                    return null;
                ret.CustomerInfo = CLSCus.LoadDataByUserName(ret.DepId, CustomerUserName, CustomerPassword);
                token.ThrowIfCancellationRequested();
                if (ret.CustomerInfo == null || ret.CustomerInfo.Id <= 0)
                    return null;
                token.ThrowIfCancellationRequested();
                // Looks up the customer's Moeen-level account in the department's account tree,
                // keyed by the customer id.
                ret.HesabInfo = ret.HesabInfo = ClsHesabtree.HesabTreeInstance.LoadData(ret.DepId, HesabType.Moeen,
                    ret.CustomerInfo.Id, false);
                token.ThrowIfCancellationRequested();
                // TafsilGuid becomes null when no account was found for the customer.
                ret.TafsilGuid = ret?.HesabInfo?.TafsilGuid;
                token.ThrowIfCancellationRequested();
                ret.Order = ClsOrder.OrderInstance.GetTemp(ret.DepId, ret.CustomerInfo.Guid);
                token.ThrowIfCancellationRequested();

                return ret;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exception)
            {
                // Only the two user names go into the log context; both passwords are kept out of
                // it.
                WebErrorLog.ErrorLogInstance.StartLog(exception,
                    $"Username={UserName},CustomerUserName:{CustomerUserName}");
                throw;
            }
        }

        /// <summary>
        /// Static, so it is shared by every instance. Once LoadPrintStyles sets it, nothing in this
        /// class clears it, so the missing-template log is written only once while it stays set.
        /// </summary>
        public static bool ErrorDisplayed;

        /// <summary>
        /// Core staff login. Unlike the customer overload, empty credentials throw instead of
        /// returning null. A failed user or department lookup returns null.
        /// </summary>
        public async Task<WebUserInformation> LoadDataAsync(string UserName, string Password, Guid DbGuid, long LkSerial,
            string CpuSerial, long ime,
            System.Threading.CancellationToken token = new System.Threading.CancellationToken())
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor();

            WebUserInformation ret = new WebUserInformation();

            if (string.IsNullOrEmpty(UserName) || string.IsNullOrEmpty(Password))
                throw new ArgumentException("UserName or Password or Guid is null or empty.");
            // Breadcrumb updated as steps finish; the catch logs it to show how far the method got
            // before failing. The values are markers only and do not run in sequence.
            var line = 0;
            try
            {
                line = 1;


                using var user = await CLSUser.UserInstance.LoadDataAsync(UserName, Password);
                line = 2;
                if (user == null)
                    return null;
                line = 3;
                using var dep = await ClsDepartment.DepartmentInstance.LoadDataAsync(user.DepId);
                line = 4;
                // Past this check dep is non-null, which is what the later unguarded dep reads
                // depend on.
                if (dep == null)
                    return null;
                line = 5;

                line = 6;
                ret.UserName = user.Name;
                ret.UserEmail = user.Mail;
                ret.UserMobile = user.Mob;
                line = 10;

                ret.UserId = user.Id;
                ret.UserDepGuid = user.Guid;
                ret.UserRegisterDateM = user.DateRegister;
                ret.DepId = user.DepId;
                line = 15;
 
                ret.UserExpireDateM = user.ExpireDate;
                ret.UserDescription = user.Description;


                ret.RelativePath =
                    (await Negasht.GetUrlAsync(FileManagement_Parts.AllCompanyBackUpRelativePath, ret.DepId));

                ret.GpsEnable = dep?.GPS ?? false;
                line = 20;
                ret.SiteUrl = dep?.URL ?? "";
                ret.SiteType = dep?.SiteType ?? SiteType.Auto;
                ret.PaymentURL = dep?.PaymentURL ?? "";

                ret.CacheApiURL = "";
                ret.IsHaveTicketting = dep.IsHaveTicketting;
                line = 25;

                ret.Source = user.Type;

                // A user without a cashier takes the account guid from the loaded account record,
                // and it stays unset if that lookup returns null. A user with a cashier copies
                // both the account guid and the cashier guid straight from the user record.
                if (user.CashierGuid == Guid.Empty)
                {
                    line = 2500;
                    {
                        ret.UserAccId = user.UserAccId;
                        ret.UserAcc = await CLSUserACC.UserAccInstance.GetInfoAsync(ret.DepId,
                            ret.UserAccId);
                        if (ret.UserAcc != null)
                            ret.UserAccGuid = ret.UserAcc.Guid;
                    }
                }
                else
                {
                    line = 2600;
                    ret.UserAccId = user.UserAccId;
                    ret.UserAccGuid = user.UserAccGuid;
                    ret.CashierGuid = user.CashierGuid;
                    ret.UserAcc = await CLSUserACC.UserAccInstance.GetInfoAsync(ret.DepId, ret.UserAccId);
                }


                line = 30;
                ret.MetaDescription = dep.MetaDescription;
                ret.DepartmentDescription = dep.Description;
                ret.MetaKeyword = dep.KeyWords;
                ret.Script = dep.Script;
                line = 35;
                ret.ScriptHeader = dep.Script_Header;
                ret.ScriptFooter = dep.Script_Footer;
                ret.ScriptCounter = dep.Script_Counter;
                ret.ScriptEnamad = dep.Script_Enamad;
                line = 40;
                ret.GpsEnable = dep.GPS;
                ret.LstSocialNetwork = dep.LstSocialNetwork;
                ret.LstMediaLinks = dep.LstMediaLinks;
                ret.PayOnline = dep.PayOnline;
                line = 45;
                // AndroidPrint keeps its default unless the department has a positive print count.
                if (dep.PrintCount > 0) ret.AndroidPrint = true;
                line = 46;

                // The hash mixes the method name, user id, DbGuid, HesabTreeId, ime, LkSerial and
                // CpuSerial. Its resolved id selects the stored sync record, and SyncInfo stays
                // null when none loads.
                var hashId = await ClsSyncHash.GetHashIdAsync(
                    await CalcConnectionHash.CalcHashDataAsync(nameof(LoadDataAsync), ret.UserId, DbGuid, ret.HesabTreeId, ime,
                        LkSerial, CpuSerial, Guid.Empty, "", token), token);
                ret.SyncInfo =
                    (await ClsSync.LoadDataAsync(hashId, false, token))?.value;
                ret.LastSaved = user.LastSaved;


                ret.GlobalSettings =
                    await CLSApplicationSetting.ApplicationSettingInstance.GetAccGlobalSettingsAsync(ret.DepId);
                line = 500;
                // Hashed from the password as supplied, so for the id-based login this hashes the
                // stored password value.
                ret.HashedPassword = Utilities.CalcHash(Password);
                line = 501;
                ret.DefaultCusGroup = ret?.UserAcc?.DefaultCusGroup ?? Guid.Empty;
                line = 502;

                if (Server.Core.Connection.Dal.Initializer.Dal?.UserAcc == null)
                    throw new NullReferenceException("Server.Core.Connection.Dal.Initializer.Dal.UserAcc is null!!");
                // Loads all of the department's user accounts, passing a fixed early date as the
                // second argument.
                var tmpUserAcc = await Server.Core.Connection.Dal.Initializer.Dal.UserAcc.GetAllAsync(dep.Id, new DateTime(1900, 1, 1), token);
                line = 503;
                // Keeps only accounts whose Status is true. Each is reduced to its guid, its code
                // as user name, its name, both password fields and its default cashiers. A null
                // result from the data layer leaves UserAccCompacts null.
                ret.UserAccCompacts = tmpUserAcc
                    ?.Where(w => w.Status)
                    .Select(FullUserAcc => new UserAccCompact
                    {
                        Guid = FullUserAcc.Guid,
                        UserName = FullUserAcc.Code,
                        Name = FullUserAcc.Name,
                        HashedPass = FullUserAcc.HashedPass,
                        SafePassword = FullUserAcc.SafePassword,
                        Cashiers = FullUserAcc.GetDefaultCashiers()
                    })?.ToList();
                line = 55;

                // Print styles load only for the web-based POS source; other sources leave
                // AndroidPrintStyles unset.
                if (ret.Source == ENSource.WebBasedPOS)
                    ret.AndroidPrintStyles = await LoadPrintStyles(ret.DepId, ret.UserId);

                ret.SyncsKolMoeinTafsil = dep.SyncsKolMoeinTafsil;
            }
            catch (Exception e)
            {
                // Cancellation is logged here as well, since this catch takes every exception
                // before rethrowing.
                Log.Error(e, "Line:{@Line}\nUser:{@Username}\ndbGuid:{@DbGuid}", line, UserName,
                    DbGuid.ToString());
                throw;
            }

            return ret;
        }


        /// <summary>
        /// Joins the department's print-template mappings (JSON in the AndroidMaping setting) to
        /// its templates (JSON in AndroidTemplates) by template guid. A mapping whose template is
        /// missing is skipped, and a missing or empty setting yields no styles. Errors such as
        /// malformed JSON, or two templates sharing a guid (SingleOrDefault throws), are logged.
        /// The styles collected so far are then returned, so the result is never null.
        /// </summary>
        async Task<List<AndroidPrintStyle>> LoadDepartmentPrintStyles(short depId)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor();

            var ret = new List<AndroidPrintStyle>();
            try
            {
                var defualtSetting =
                    await CLSApplicationSetting.ApplicationSettingInstance.LoadDataAsync(depId, "AndroidMaping");
                List<WebPrintTemplateMaping> Mapings = null;

                var templates = new List<WebPrintTemplate>();

                if (!string.IsNullOrEmpty(defualtSetting?.Val))
                    Mapings = defualtSetting.Val.FromJson<List<WebPrintTemplateMaping>>();
                var defualtTemp =
                    await CLSApplicationSetting.ApplicationSettingInstance.LoadDataAsync(depId, "AndroidTemplates");
                if (!string.IsNullOrEmpty(defualtTemp?.Val))
                    templates = defualtTemp.Val.FromJson<List<WebPrintTemplate>>();
                if (Mapings != null)
                    foreach (var map in Mapings)
                    {
                        var template = templates.SingleOrDefault(w => w.Guid == map.TemplateId);
                        if (template == null)
                        {
                        }
                        else
                        {
                            ret.Add(AddtoList(template, map, map.PrintType));
                        }
                    }
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }

            return ret;
        }

        /// <summary>
        /// The subset of the department's styles whose mapping names this user.
        /// </summary>
        async Task<List<AndroidPrintStyle>> LoadUserPrintStyles(short depId, int userId)
        {
            var res = await LoadDepartmentPrintStyles(depId);
            return res?.Where(p => p.UserId == userId).ToList() ?? new List<AndroidPrintStyle>();
        }

        /// <summary>
        /// Fallback styles come from the settings of department 1040.
        /// </summary>
        async Task<List<AndroidPrintStyle>> LoadDefaultPrintStyles() =>
            await LoadDepartmentPrintStyles(1040);

        /// <summary>
        /// For each print type except Null, picks the most specific layer that has any style of
        /// that type: the user's own, otherwise every department style of that type, otherwise the
        /// defaults. For example, with department mappings for users 5 and 7 on one type, user 5
        /// gets only its own style while user 9 gets both. A type found in no layer is logged once,
        /// guarded by ErrorDisplayed.
        /// </summary>
        public async Task<List<AndroidPrintStyle>> LoadPrintStyles(short depId, int userId)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor();

            var ret = new List<AndroidPrintStyle>();
            try
            {
                var depPrints = await LoadDepartmentPrintStyles(depId);
                var defPrints = await LoadDefaultPrintStyles();
                var userPrints = await LoadUserPrintStyles(depId, userId);

                foreach (PrintType type in Enum.GetValues(typeof(PrintType)))
                {
                    if (type == PrintType.Null)
                        continue;
                    if (userPrints.Any(p => p.PrintType == type))
                        ret.AddRange(userPrints.Where(p => p.PrintType == type));
                    else if (depPrints.Any(p => p.PrintType == type))
                        ret.AddRange(depPrints.Where(p => p.PrintType == type));
                    else if (defPrints.Any(p => p.PrintType == type))
                        ret.AddRange(defPrints.Where(p => p.PrintType == type));
                    else if (!ErrorDisplayed)
                    {
                        ErrorDisplayed = true;
                        try
                        {
                            // Throwing and catching here gives the logged exception a stack trace
                            // from this point.
                            throw new Exception();
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "برادر رضایی سلام علیکم ؛ لطفا قالب چاپ اینو طراحی کنید : {@type}",
                                type);
                        }
                    }
                    
                }
            }
            catch (Exception e)
            {
                // A failure partway through the loop is logged, and the types resolved before it
                // are still returned.
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }

            return ret;
        }

        /// <summary>
        /// Combines template content (format, name, HTML) with mapping delivery data (delay,
        /// connection, user). On any exception it logs and returns an empty style, which the caller
        /// still adds to its list.
        /// </summary>
        AndroidPrintStyle AddtoList(WebPrintTemplate template, WebPrintTemplateMaping tm, PrintType type)
        {
            using var monitor = new PacketParser.Entities.JaegerMonitor();

            try
            {
                return new AndroidPrintStyle
                {
                    PrintType = type,
                    PrintFormat = template.PrintFormat,
                    Name = template?.Name,
                    Delay = tm.Delay,
                    ConnectionValue = tm.ConnectionValue,
                    ConnectoinType = tm.ConnectoinType,
                    Html = template?.Html,
                    UserId = tm.UserId
                };
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return new AndroidPrintStyle();
            }
        }
        // The interface's logins name the cashier and the client's context as well; this class's logins read neither.
        Task<WebUserInformation> IDalUserInFormation.LoadDataAsync(string Username, string Password, Guid DbGuid, long LkSerial, string CpuSerial, long ime, Guid cashierGuid, string clientContextGuid, CancellationToken token) =>
            LoadDataAsync(Username, Password, DbGuid, LkSerial, CpuSerial, ime, token);
        Task<WebUserInformation> IDalUserInFormation.LoadDataAsync(string UserName, string Password, string CustomerUserName, string CustomerPassword, long LkSerial, string CpuSerial, long ime, Guid cashierGuid, string clientContextGuid, CancellationToken token) =>
            LoadDataAsync(UserName, Password, CustomerUserName, CustomerPassword, LkSerial, CpuSerial, ime, token);
    }
}
