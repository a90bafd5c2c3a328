using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using FormCustom;
using PacketParser.Assistance.MultiLingual;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using static PacketParser.PersianNameAttribute;
using static PacketParser.ResourceManagement;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Dal.User;
using TimeAttendanceDAL.Logger;
using TimeAttendanceDAL.Properties;

namespace TimeAttendanceDAL.Utility;

public static class Utility
{
    public static TaskCompletionSource<IWin32Window> OwnerForm = new();
    public static TaskCompletionSource<DataGridViewX> GridLastTaradod = new();
    public static TaskCompletionSource<DataGridView> GridReportDevices = new();
    private static SemaphoreSlim _writeToFileSemaphore = new(1, 1);
    #region Screen_ShootingCode

    public static Image CaptureScreen()
    {
        return CaptureWindow(User32.GetDesktopWindow());
    }

    /// <summary>
    /// Copies the whole window rectangle, non-client area included, through a GDI bitmap. Handles
    /// are released in reverse order of creation, and the bitmap is deleted only after
    /// Image.FromHbitmap has made its own copy.
    /// </summary>
    public static Image CaptureWindow(IntPtr handle)
    {
        var hdcSrc = User32.GetWindowDC(handle);

        var windowRect = new User32.Rect();
        User32.GetWindowRect(handle, ref windowRect);

        var width = windowRect.right - windowRect.left;
        var height = windowRect.bottom - windowRect.top;

        var hdcDest = Gdi32.CreateCompatibleDC(hdcSrc);
        var hBitmap = Gdi32.CreateCompatibleBitmap(hdcSrc, width, height);

        var hOld = Gdi32.SelectObject(hdcDest, hBitmap);
        Gdi32.BitBlt(hdcDest, 0, 0, width, height, hdcSrc, 0, 0, Gdi32.Srccopy);
        // The original bitmap must be selected back into the memory DC before the DC is deleted,
        // otherwise hBitmap would still be selected in it.
        Gdi32.SelectObject(hdcDest, hOld);
        Gdi32.DeleteDC(hdcDest);

        User32.ReleaseDC(handle, hdcSrc);

        var img = Image.FromHbitmap(hBitmap);

        Gdi32.DeleteObject(hBitmap);

        return img;
    }

    public static void CaptureWindowToFile(IntPtr handle, string filename, ImageFormat format)
    {
        var capture = CaptureWindow(handle);
        capture.Save(filename, format);
    }

    public static void CaptureScreenToFile(string filename, ImageFormat format)
    {
        var capture = CaptureScreen();
        capture.Save(filename, format);
    }

    public static string CaptureScreenToString()
    {
        var capture = CaptureWindow(User32.GetDesktopWindow());
        return ImageToString(capture);
    }

    public static string ImageToString(Image imageIn)
    {
        var ms = new MemoryStream();
        // The image is encoded as GIF, so colours are reduced to a palette; StringToImage accepts
        // any format that Image.FromStream can read.
        imageIn.Save(ms, ImageFormat.Gif);
        var retVal = Convert.ToBase64String(ms.ToArray());
        return retVal;
    }

    public static Image StringToImage(string imgStr)
    {
        var bytes = Convert.FromBase64String(imgStr);
        Image retVal;
        // GDI+ needs the source stream to stay open for the lifetime of an Image made by
        // FromStream; the stream here is therefore left open.
        var ms = new MemoryStream(bytes);
        retVal = Image.FromStream(ms);

        return retVal;
    }
    #endregion Screen_ShootingCode

    #region Network

    /// <summary>
    /// Returns an empty string for unknown versions or on any exception; otherwise "Windows" plus
    /// the version tag plus the service pack, for example "Windows7Service Pack 1".
    /// </summary>
    public static string GetOsInfo()
    {
        var chOsName = "";
        try
        {
            var osInfo = Environment.OSVersion;
            var vOs = osInfo.Version;
            switch (osInfo.Platform)
            {
                case PlatformID.Win32Windows:
                    switch (vOs.Minor)
                    {
                        case 0:
                            chOsName = "95";
                            break;
                        case 10:
                            // Version.Revision is an int, so this text comparison is never true
                            // and Windows 98 is always reported as "98".
                            chOsName = vOs.Revision.ToString() == "2222A" ? "98SE" : "98";
                            break;
                        case 90:
                            chOsName = "Me";
                            break;
                    }

                    break;
                case PlatformID.Win32NT:
                    chOsName = vOs.Major switch
                    {
                        3 => "NT3.51",
                        4 => "NT4.0",
                        5 => vOs.Minor == 0 ? "2000" : "XP",
                        6 => vOs.Minor switch
                        {
                            0 => "Vista",
                            1 => "7",
                            2 => "8",
                            _ => "8.1"
                        },
                        10 => "10",
                        _ => chOsName
                    };

                    break;
            }

            if (chOsName != "")
            {
                chOsName = "Windows" + chOsName;
                if (osInfo.ServicePack != "")
                    chOsName += osInfo.ServicePack;
            }
        }
        catch
        {
            /* ignored */
        }

        return chOsName;
    }

    /// <summary>
    /// Returns an empty list rather than throwing when name resolution fails. onlyIpV4 keeps only
    /// InterNetwork addresses.
    /// </summary>
    public static List<IPAddress> GetLocalIps(bool onlyIpV4 = false)
    {
        try
        {
            var c = Dns.GetHostAddresses(Dns.GetHostName()).ToList();
            return onlyIpV4
                ? c.Where(ip => ip.AddressFamily == AddressFamily.InterNetwork).ToList()
                : c;
        }
        catch
        {
            return new List<IPAddress>();
        }
    }

    /// <summary>
    /// Returns the first IPv4 address of the local host, not an address looked up from outside.
    /// Returns an empty string when there is none.
    /// </summary>
    public static string GetInternetIp()
    {
        try
        {
            foreach (var currentIPAddress in GetLocalIps())
                if (currentIPAddress.AddressFamily == AddressFamily.InterNetwork)
                    return currentIPAddress.MapToIPv4().ToString();
        }
        catch (Exception exception)
        {
            Log.Error(exception, "");
        }

        return "";
    }
    public static void SendTelegramMessage(string contextGuid, string message, Guid guid = default,
        string contactInfo = "@example_dev_bot",
        EnTelegramType contactType = EnTelegramType.Chanel, string apiKey = "<TELEGRAM_API_KEY>")
    {
        var strver = VersionManagment.AssemblyVersion3Num().ToString();

        // Every digit of the version is replaced by its keycap emoji; dots are left as they are,
        // so 2.3.10 becomes the keycaps 2, 3, 1, 0 separated by dots.
        strver = strver.Replace("0","0️⃣").Replace("1","1️⃣").Replace("2","2️⃣").Replace("3","3️⃣").Replace("4","4️⃣").Replace("5","5️⃣").Replace("6","6️⃣").Replace("7","7️⃣").Replace("8","8️⃣").Replace("9","9️⃣");
        var iAndLk = "#" + strver + "\r\n" + $"on #{GetOsInfo()}" + " \r\n" + $"With lk serial #L{VersionManagment.LkSerial}" + " \r\n" + $"on user #{Environment.UserName}" + " \r\n";
        // Only the first IPv4 address is appended.
        foreach (var ipV4Address in GetLocalIps())
            if (ipV4Address.AddressFamily == AddressFamily.InterNetwork)
            {
                iAndLk += $"over ip #X{ipV4Address.MapToIPv4().ToString().Replace(".", "X")}";
                break;
            }

       var c= new WebTelegramMessage
        {
            Message = message + "\r\n " + iAndLk,
            Guid = guid,
            Config = new WebTelegramConfig { ApiKey = apiKey, ContactInfo = contactInfo, contactType = contactType }
        };
        c.Sent2web();
    }
    #endregion Network

    #region Cslend
    /// <summary>
    /// Besides returning the calendar, this changes the current thread's culture as a side effect.
    /// The default branch keeps the fa-Ir culture built above.
    /// </summary>
    public static Calendar GetCalendar(CalendarType ct)
    {
        Calendar c;
        var culture = new CultureInfo($"fa-Ir");
        switch (ct)
        {
            case CalendarType.PersianCalendar:
                c = new PersianCalendar();
                culture = new CultureInfo("fa-Ir");
                break;
            case CalendarType.HijriCalendar:
                c = new HijriCalendar();
                culture = new CultureInfo("ar-sa");
                break;
            case CalendarType.GregorianCalendar:
                c = new GregorianCalendar();
                culture = new CultureInfo("es-ES");
                break;
            default:
                c = new PersianCalendar();
                break;
        }

        culture.DateTimeFormat.Calendar = c;
        Thread.CurrentThread.CurrentCulture = culture;
        return c;
    }
    #endregion Cslend
 

    #region Network

    public static ReturnedSaveFuncInfo Ping(string ip)
    {
        ReturnedSaveFuncInfo result = new();
        try
        {
            // Check if the IP address is valid
            if (!IsValidIp(ip))
            {
                string m = "آی پی معتبر نمی باشد \r\n ip=" + ip;
                result.AddError(EnSystem.LocalSystem, m);
                return result;
            }

            Ping pingSender = new();
            PingReply reply = pingSender.Send(ip);
            // Any status other than Success counts as a failure, and the result carries an error
            // message.
            if (reply == null || reply.Status.ToString() != "Success")
            {
                string m = "پینگ ناموفق است \r\n ip=" + ip;
                result.AddError(EnSystem.LocalSystem, m);
                return result;
            }
        }
        catch (PingException pe)
        {
            // Ping exceptions whose text contains "during a ping request" are not sent to the
            // error log, but the failure is still returned to the caller.
            if (!pe.Message.ToLower().Contains("during a ping request".ToLower()))
                WebErrorLog.ErrorLogInstance.StartLog(pe);
            var m = "خطا در هنگام پینگ آی پی \r\n ip=" + ip;
            result.AddError(EnSystem.LocalSystem, m + "\r\n " + pe.Message);
            return result;
        }

        return result;
    }

    public static async Task<ReturnedSaveFuncInfo> PingAsync(string? ip)
    {
        var result = new ReturnedSaveFuncInfo();

        try
        {
            if (!IsValidIp(ip))
            {
                var m = "آی پی معتبر نمی باشد \r\n ip=" + ip;
                result.AddError(EnSystem.LocalSystem, m);
                return result;
            }

            var pingSender = new Ping();
            PingReply pingResult = null; // Initialize to avoid null reference

            // Run the ping in a Task to avoid blocking the main thread or UX
            await Task.Run(() => { pingResult = pingSender.Send(ip); });

            if (pingResult == null || pingResult.Status.ToString() != "Success")
            {
                var m = "پینگ ناموفق است \r\n ip=" + ip;
                result.AddError(EnSystem.LocalSystem, m);
                return result;
            }
        }
        catch (PingException pe)
        {
            if (!pe.Message.ToLower().Contains("during a ping request".ToLower()))
                WebErrorLog.ErrorLogInstance.StartLog(pe);
            var m = "خطا در هنگام پینگ آی پی \r\n ip=" + ip;
            result.AddError(EnSystem.LocalSystem, m + "\r\n " + pe.Message);
            return result;
        }

        return result;
    }

    private static bool IsValidIp(string ip)
    {
        try
        {
            var parts = PacketParser.Text.RemoveNoNumbers(ip, ".").Split('.');
            return parts.Length == 4 && parts.All(part => part.Length > 0 && int.Parse(part) <= 255);
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }

        return false;
    }

    #endregion Network

    #region Math

    /// <summary>
    /// Truncates to a multiple of belowNumber and then rounds. For example, 12345 with belowNumber
    /// 1000 gives 12000. A belowNumber of zero or less just rounds to a whole number.
    /// </summary>
    public static decimal RoundPrice(this decimal decimalNumber, int belowNumber = 1)
    {
        try
        {
            var roundNum= (belowNumber <= 0)
                ? Math.Round(decimalNumber, 0)
                : Math.Round((decimalNumber - (decimalNumber % belowNumber)), 0);
            return roundNum;
        }
        catch (Exception exception)
        {
            WebErrorLog.ErrorLogInstance.StartLog(exception);
        }

        return Math.Round(decimalNumber, 0);
    }

    #endregion Math

    #region DOS&WIN

    /// <summary>
    /// Despite the name, this calls GetUnicodeFromIranSystem. On failure it returns an empty
    /// string, not the input.
    /// </summary>
    public static string WintoDosString(this string unicodeStr)
    {
        try
        {
            var result = new ConvertWindowsPersianToDos();
            return result.GetUnicodeFromIranSystem(unicodeStr);
        }
        catch (Exception exception)
        {
            WebErrorLog.ErrorLogInstance.StartLog(exception);
        }

        return "";
    }
    public static string DosToWinString(this string dosStr)
    {
        try
        {
            var result = new ConvertDosPersianToWindows();
            return result.GetUnicodeStr(dosStr);
        }
        catch (Exception exception)
        {
            WebErrorLog.ErrorLogInstance.StartLog(exception);
        }

        return "";
    }

    /// <summary>
    /// Fields are split on commas, and only fields whose windows-1256 bytes are not judged Latin
    /// are converted, so numeric and Latin columns pass through unchanged.
    /// </summary>
    private static string DosToWinString2(this string dosStr)
    {
        try
        {
           var lines= dosStr.Split(',');
           var result = new ConvertDosPersianToWindows();
           for (var i = 0; i < lines.Length; i++)
           {
               var field = lines[i];
               var latinBytes = Encoding.GetEncoding("windows-1256").GetBytes(field);
               if (!result.IsLatinWord(latinBytes))
                   lines[i] = result.GetUnicodeStr(field);
           }

           string str3 = string.Join(",", lines);
            return str3;
        }
        catch (Exception exception)
        {
            WebErrorLog.ErrorLogInstance.StartLog(exception);
        }

        return "";
    }

    #endregion DOS&WIN
    // این متد به صورت غیرهمگام فایل دوس را به یونیکد تبدیل می‌کند
    public static async Task CreateUnicodeFileDosFileAsync(string contextGuid, string dosFilePath, string unicodeFilePath)
    {
        try
        {
            // بررسی وجود فایل دوس
            if (!File.Exists(dosFilePath))
            {
                var result = new ReturnedSaveFuncInfo(ReturnedState.Error, "[تولید فایل فارسی بیمه در مسیر زیر امکان پذیر نیست]\r\n" + dosFilePath);
                result.Show(contextGuid);
                return;
            }

            // دریافت مسیر دایرکتوری مقصد
            var uFilePath = new FileInfo(unicodeFilePath).DirectoryName;

            // بررسی و ایجاد دایرکتوری مقصد در صورت عدم وجود
            if (!Directory.Exists(uFilePath)) Directory.CreateDirectory(uFilePath);

            // This second check reports the case where directory creation did not take effect.
            if (!Directory.Exists(uFilePath))
            {
                var result = new ReturnedSaveFuncInfo(ReturnedState.Error, "[فایل مبدا جهت تولید فایل فارسی بیمه یافت نشد]\r\n" + uFilePath);
                result.Show(contextGuid);
                return;
            }

            // تبدیل فایل دوس به یونیکد
            var dosToWinStrSList = File
                .ReadLines(dosFilePath, Encoding.GetEncoding("windows-1256"))
                .Select(line => line.DosToWinString2())
                .ToList();
            using var streamWriter = new StreamWriter(unicodeFilePath);
            await streamWriter.WriteLineAsync(string.Join("\r\n", dosToWinStrSList));
            streamWriter.Close();
        }
        catch (Exception exception)
        {
            WebErrorLog.ErrorLogInstance.StartLog(exception);
        }
    }
   

    #region Message

    public static DialogResult Show(this ReturnedSaveFuncInfo returnedSaveFuncInfo, string contextGuid)
    {
        try
        {
            var tError = "خطا";
            var tWarning = "هشدار";
            var tInformation = "*اطلاعات*";
            tError = PacketParser.Utilities.GetTranslate("[خطا]");
            tWarning = PacketParser.Utilities.GetTranslate("[هشدار]");
            tInformation = PacketParser.Utilities.GetTranslate("[اطلاعات]");

            if (returnedSaveFuncInfo.HasError || returnedSaveFuncInfo.HasWarning || returnedSaveFuncInfo.HasInformation)
            {
                // Waits up to 10 × 200 ms = 2 s only while the translated information title still
                // equals the placeholder. It is assigned just above, so in practice the loop
                // breaks at once unless translation returned that placeholder.
                var c = 10;
                while (c-- > 0)
                {
                    if (tInformation != "*اطلاعات*") break;
                    Thread.Sleep(200);
                }

                string tTitle = "";
                if (returnedSaveFuncInfo.HasError)
                    tTitle = tError;
                else if (returnedSaveFuncInfo.HasWarning)
                    tTitle = tWarning;
                else if (returnedSaveFuncInfo.HasInformation) tTitle = tInformation;
                // Shown modally, so a call from a background thread blocks that thread until the
                // dialog closes.
                var f = new FrmShowErrorMessage(contextGuid, returnedSaveFuncInfo, tTitle, MessageBoxButtons.OK, false,
                    PacketParser.LanguageAndCalendar.Instance.SelectedLangauge);
                f.ShowDialog();
                return f.DialogResult;
            }

            // Cancel means nothing was shown because the result carried no error, warning or
            // information; failures also return Cancel.
            return DialogResult.Cancel;
        }
        catch (Exception exception)
        {
            WebErrorLog.ErrorLogInstance.StartLog(exception);
        }

        return DialogResult.Cancel;
    }
    /// <summary>
    /// Identifies the file by its byte order mark. The UTF-32LE test must precede the UTF-16LE one
    /// because both begin with FF FE. Files without a recognised mark, including plain UTF-8 and
    /// files shorter than four bytes, are reported as ASCII.
    /// </summary>
    public static Encoding GetEncoding(string filename)
    {
        // Read the BOM
        var bom = new byte[4];
        using (var file = new FileStream(filename, FileMode.Open, FileAccess.Read))
        {
            file.Read(bom, 0, 4);
        }

        // Analyze the BOM
        if (bom[0] == 0x2b && bom[1] == 0x2f && bom[2] == 0x76) return Encoding.UTF7;
        if (bom[0] == 0xef && bom[1] == 0xbb && bom[2] == 0xbf) return Encoding.UTF8;
        if (bom[0] == 0xff && bom[1] == 0xfe && bom[2] == 0 && bom[3] == 0) return Encoding.UTF32; //UTF-32LE
        if (bom[0] == 0xff && bom[1] == 0xfe) return Encoding.Unicode; //UTF-16LE
        if (bom[0] == 0xfe && bom[1] == 0xff) return Encoding.BigEndianUnicode; //UTF-16BE
        if (bom[0] == 0 && bom[1] == 0 && bom[2] == 0xfe && bom[3] == 0xff)
            return new UTF32Encoding(true, true); //UTF-32BE

        return Encoding.ASCII;
    }
    public static void SetTooltip(this Control control, string body, string header = "", string footer = "",
        eTooltipColor color = eTooltipColor.Default)
    {
        try
        {
            // A new SuperTooltip component is created on every call for the same control.
            var superTooltip = new SuperTooltip
            {
                DefaultFont = new Font("Tahoma", 7),
                ShowTooltipImmediately = true
            };
            var superTooltipInfo = new SuperTooltipInfo { BodyText = PacketParser.Utilities.GetTranslate(body) };
            if (!string.IsNullOrEmpty(header)) superTooltipInfo.HeaderText = PacketParser.Utilities.GetTranslate(header);
            if (!string.IsNullOrEmpty(footer)) superTooltipInfo.FooterText = PacketParser.Utilities.GetTranslate(footer);
            superTooltipInfo.Color = color;
            superTooltip.SetSuperTooltip(control, superTooltipInfo);
        }
        catch (Exception exception)
        {
            WebErrorLog.ErrorLogInstance.StartLog(exception);
        }
    }
    public static void MessageBoxShowByNotif(bool showPopUp, NotificationEnum notificationEnum, string msg,
        string title = "", short secondTimeForDisplay = 3)
    {
        var ln=0;
        try
        {
            ln = 1;
            var img = notificationEnum switch
            {
                NotificationEnum.Information => Resources.information.ToBitmap(),
                NotificationEnum.Error => Resources.error.ToBitmap(),
                NotificationEnum.Exclamtion => Resources.exclamtion.ToBitmap(),
                NotificationEnum.Cancel => Resources.cancel.ToBitmap(),
                NotificationEnum.question => Resources.question.ToBitmap(),
                NotificationEnum.Ok => Resources.ok.ToBitmap(),
                NotificationEnum.EndSync => Resources.EndSync.ToBitmap(),
                NotificationEnum.Syncing => Resources.Syncing.ToBitmap(),
                NotificationEnum.StartSync => Resources.StartSync.ToBitmap(),
                NotificationEnum.Buffer => Resources.Buffer.ToBitmap(),
                _ => Resources.StartSync.ToBitmap()
            };

            // نمایش نوتیفیکیشن پا‌پ‌آپ
            var icons = img;
           
            ln = 2;
            if(string.IsNullOrEmpty(title))
                title = " ";
            MessageBoxShowByNotifNew(msg, title, secondTimeForDisplay, icons);
        }
        catch (Exception ex)
        {
            Log.Error(ex.Message+$":line= {ln} in MessageBoxShowByNotif \r\n showPopUp:{showPopUp}\r\nnotificationEnum:{notificationEnum}\r\nmsg:{msg}\r\ntitle:{title}\r\nsecondTimeForDisplay:{secondTimeForDisplay}");
        }
      
    }

    public static void MessageBoxShowError(string msg, string contextGuid)
    {
        try
        {
            // Only text containing both square brackets is treated as a translation key; anything
            // else is shown verbatim.
            var m = msg.Contains("[") && msg.Contains("]") ? PacketParser.Utilities.GetTranslate(msg) : msg;
            var returnedSaveFuncInfo = new ReturnedSaveFuncInfo(ReturnedState.Error, m);
            returnedSaveFuncInfo.Show(contextGuid);
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    public static void MessageBoxShowWarning(string msg, string contextGuid)
    {
        try
        {
            var m = msg.Contains("[") && msg.Contains("]") ? PacketParser.Utilities.GetTranslate(msg) : msg;
            var returnedSaveFuncInfo = new ReturnedSaveFuncInfo(ReturnedState.Warning, m);
            returnedSaveFuncInfo.Show(contextGuid);
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    public static void MessageBoxShow(string msg, string contextGuid)
    {
        try
        {
            var m = msg.Contains("[") && msg.Contains("]") ? PacketParser.Utilities.GetTranslate(msg) : msg;
            var returnedSaveFuncInfo = new ReturnedSaveFuncInfo(ReturnedState.Information, m);
            returnedSaveFuncInfo.Show(contextGuid);
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }
    public static Dictionary<string, int> GetEnumPersianName(Type enumType)
    {
        var values = new Dictionary<string, int>();

        try
        {
            if (!enumType.IsEnum)
                throw new ArgumentException("Only enum type is expected.");
            var arr = Enum.GetValues(enumType);
            foreach (var enumValue in arr)
            {
                // The unboxing cast requires the enum's underlying type to be short; any other
                // type throws, and the exception is logged and an empty or partial result is
                // returned.
                var val = (short)enumValue;
                var valueString = enumValue.ToString();
                var field = enumValue.GetType().GetField(valueString);
                object? attr = field?.GetCustomAttributes(typeof(PersianName), false).FirstOrDefault();
                if (attr != null) valueString = (attr as PersianName)?.Text;
                // A duplicate display name throws on Add, which stops the loop, so only the
                // entries added before it are returned.
                if (valueString != null) values.Add(valueString, val);
            }
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }

        return values;
    }

    public static Dictionary<string, int> GetEnumDescriptions(Type enumType)
    {
        var values = new Dictionary<string, int>();
        try
        {
            if (!enumType.IsEnum)
                throw new ArgumentException("Only enum type is expected.");
            var arr = Enum.GetValues(enumType);
            foreach (var enumValue in arr)
            {
                // This requires an int-based enum; other underlying types fail the unboxing, and
                // the exception is logged.
                var val = (int)enumValue;
                var valueString = enumValue.ToString();
                var field = enumValue.GetType().GetField(valueString);
                object? attr = field?.GetCustomAttributes(typeof(DescriptionAttribute), false).FirstOrDefault();
                if (attr != null) valueString = (attr as DescriptionAttribute)?.Description;
                if (valueString != null) values.Add(valueString, val);
            }
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }

        return values;
    }
    #endregion Message

    #region LanguageSetting
    /// <summary>
    /// A missing key or value reads as "0". An unparsable value is logged and also yields 0.
    /// </summary>
    public static LanguageTypes GetLanguage()
    {
        var result = 0;

        try
        {
            // Get value from windows registry
            var value = Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\Software\Telvebex\LanguageSetting", "Language", "0") ?? "0";
            result = short.Parse(value.ToString());
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }

        return (LanguageTypes)result;
    }

    public static void SetLanguage(LanguageTypes language)
    {
        try
        {
            // Set value to windows registry
            Microsoft.Win32.Registry.SetValue(@"HKEY_CURRENT_USER\Software\Telvebex\LanguageSetting", "Language", ((short)language).ToString());
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }
    #endregion LanguageSetting

    #region showNotification
    private static string _lastMessage = "";
    private static Task _showNotificationTask = null;
    private static CancellationTokenSource _showNotificationToken = null;
    private static readonly BufferBlock<MyNotif> QueueNotifs = new();
    #region MyNotif
    public class MyNotif
    {
        #region Properties

        public string Message { get; set; } = "";

        public string Title { get; set; } = "";

        public Image Image { get; set; } = null;

        public short DurationTime { get; set; } = 5;
        #endregion Properties
    }
    #endregion MyNotif
    public static void StartMessageBoxByNotif()
    {
        try
        {
            MessageBoxShowByNotif(true, NotificationEnum.Information, "", "");
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    private static void MessageBoxShowByNotifNew(string msg, string title, short secondTimeForDisplay = 5, Image? image = null)
    {
        // The consumer loop is started only once per process; _showNotificationTask is set and
        // never cleared, so the cancel of the previous token only matters on that first start.
        if (_showNotificationTask == null)
        {
            // Cancel the previous task if it exists
            _showNotificationToken?.Cancel();

            // Create a new CancellationTokenSource for the new task
            _showNotificationToken = new();

            var token = _showNotificationToken.Token;

            _showNotificationTask = Task.Delay(100);
            Task.Run(() => ShowNotificationAsync(token));
        }
        var vimage = image;
        vimage ??= Resources.information.ToBitmap();
        var vMsg = msg.Trim();
        if (msg.Contains("[") && msg.Contains("]"))
            vMsg = PacketParser.Utilities.GetTranslate(msg).Trim();
        // A message equal to _lastMessage is dropped; _lastMessage is never assigned here, so this
        // only filters against its initial empty value, which the non-empty check already
        // excludes.
        if (vMsg != "" && _lastMessage == vMsg) return;
        try
        {
            // An empty message still goes through the start-up branch above, which is how
            // StartMessageBoxByNotif starts the consumer without showing anything.
            if (vMsg != "")
            {
                QueueNotifs.Post(new MyNotif {Message = vMsg, Title = PacketParser.Utilities.GetTranslate(title).Trim(), Image = vimage, DurationTime = secondTimeForDisplay});
            }
        }
        catch (Exception ex)
        {
            // This particular semaphore overflow message is swallowed without logging; every other
            // exception is logged.
            if (ex.Message.Contains("Adding the specified count to the semaphore would cause it to exceed"))
                return;
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

   
    private static async Task ShowNotificationAsync(CancellationToken token)
    {
        // Waits until some form has completed OwnerForm; until then no popup can be shown, and
        // posted notifications stay queued in QueueNotifs.
        var owner = await OwnerForm.Task;
        MyNotif lastNotif = null;
        while (!token.IsCancellationRequested)
            try
            {
                // lastNotif is cleared only when the queue has drained, so the same message can be
                // shown again after a quiet period but is suppressed while it repeats back to
                // back.
                if (QueueNotifs.Count <= 0)
                    lastNotif = null;
                var myNotif = await QueueNotifs.ReceiveAsync();

                // Skip older notifications when too many are waiting
                while (QueueNotifs.Count > 3)
                    myNotif = await QueueNotifs.ReceiveAsync();

                if (myNotif == null)
                    continue;

                if (string.IsNullOrEmpty(myNotif.Message))
                    continue;
                if (lastNotif != null && lastNotif.Message == myNotif.Message)
                    continue;
                lastNotif = myNotif;
                // The 500 ms poll runs at least once before every popup and repeats until the
                // owner's handle exists; BeginInvoke on a form without a handle would throw.
                do
                {
                    await Task.Delay(500);
                    // بررسی کنسل بودن توکن
                    if (token.IsCancellationRequested || ((Form)owner).IsDisposed)
                        return;

                    // Ensure the form's handle is created
                } while (!((Form)owner).IsHandleCreated);

                ((Form)owner).BeginInvoke(() =>
                    {
                        try
                        {
                            var notif = new ClsNotif
                            {
                                Image = myNotif.Image,
                                TitleText = myNotif.Title,
                                ContentText = myNotif.Message,
                                IsRightToLeft = true,
                                ImageSize = new(50, 50),
                                TitleFont = new Font(new FontFamily("Tahoma"), 7),
                                AnimationDuration = 1000,
                                BodyColor = Color.Black,
                                BorderColor = Color.Yellow,
                                ContentFont = new Font(new FontFamily("Tahoma"), 10),
                                ContentPadding = new System.Windows.Forms.Padding(5, 5, 5, 5),
                                HeaderColor = Color.Black,
                                HeaderHeight = 15,
                                ImagePadding = new System.Windows.Forms.Padding(10, 0, 0, 5),
                                ShowCloseButton = true,
                                ShowGrip = true,
                                Size = new(300, 75 + (myNotif.Message.Length / 22 + 1) * 12),
                                TitleColor = Color.White,
                                ContentColor = Color.Yellow,
                                Delay = myNotif.DurationTime*1000,
                                AnimationInterval = 10
                            };
                            // A title shorter than two characters, including the single space that
                            // MessageBoxShowByNotif substitutes for an empty title, is replaced by
                            // the default product title.
                            if (notif?.TitleText?.Length < 2)
                                notif.TitleText = "حضور و غیاب " + TextBrandResourceManagement.CompanyName;

                            notif?.Popup();
                            AttLogger.LoggerUi.Information($"title=>[{myNotif.Title}] and  message=>[{myNotif.Message}]", EnGroup.LogUi);
                        }
                        catch (Exception exceptione)
                        {
                            Log.Error(exceptione, "");
                        }
                    }
                );

                // Wait for the duration of the notification
                await Task.Delay(myNotif.DurationTime * 1000);
            }
            catch (OperationCanceledException)
            {
                // Task was cancelled, just exit the loop
                break;
            }
            catch (Exception ex)
            {
                // This must have never happen ...
                Log.Error(ex, "");
            }
    }
    #endregion showNotification
    #region transparent

    private static Icon GetToolTipIconForTaradod(NotificationEnum notificationEnum)
    {
        try
        {
            switch (notificationEnum)
            {
                case NotificationEnum.StartSync:
                    return Resources.StartSync;
                case NotificationEnum.Syncing:
                    return Resources.Syncing;
                case NotificationEnum.EndSync:
                    return Resources.EndSync;
            }
        }
        catch (Exception exception)
        {
            WebErrorLog.ErrorLogInstance.StartLog(exception);
        }

        return SystemIcons.Information;
    }

    /// <summary>
    /// Waits 3 s before doing anything, and returns early if the user setting hides the devices
    /// grid. The query runs off the UI thread, and only the assignment is marshalled to the owner
    /// form.
    /// </summary>
    public static async Task ReloadDgridReportDevicesAsync(CancellationToken token)
    {
        await Task.Delay(3000);
        if (token.IsCancellationRequested) return;

        // Check if viewGridReportDevices is enabled in user settings
        if (!UserAttendance.SelectedUser.UserSetting.viewGridReportDevices)
        {
            return;
        }

        // Get the owner form and the DataGridView control
        var owner = await OwnerForm.Task;
        var dGridReportDevices = await GridReportDevices.Task;

        try
        {
            if (token.IsCancellationRequested) return;
            var recordsOfDevice =
                DeviceEventsEntity.GetEventMessages()?.OrderByDescending(p => p.ModifiedDate).ToList();
            do
            {
                await Task.Delay(500);
                if (token.IsCancellationRequested || ((Form)owner).IsDisposed)
                    return;
            } while (!((Form)owner).IsHandleCreated);

            ((Form)owner).BeginInvoke(() =>
            {
                try
                {
                    dGridReportDevices.DataSource = recordsOfDevice;
                    dGridReportDevices.Refresh();
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            });
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    public static async Task ReloadDgridLastTaradodsAsync(string contextGuid, CancellationToken token)
    {
        await Task.Delay(5000);
        if (token.IsCancellationRequested) return;

        // A null UserSetting counts as enabled here; only an explicit false skips the refresh.
        if (UserAttendance.SelectedUser == null) return;
        // Check if viewGridLastTaradods is enabled in user settings
        if (UserAttendance.SelectedUser.UserSetting?.viewGridLastTaradods == false)
            return;

        // Get the owner form and the DataGridViewX control
        var owner = await OwnerForm.Task;
        var dGridLastTardods = await GridLastTaradod.Task;

        try
        {
            if (token.IsCancellationRequested) return;
            var val = contextGuid;
            // Falls back to 10 rows when no count is configured.
            var lastTaradods = await LogOnPersonelTopLastTaradods.GetAsync(val, 
                                   UserAttendance.SelectedUser?.UserSetting
                                       ?.CountLastTaradods ?? 10, token);
            do
            {
                await Task.Delay(500);
                if (token.IsCancellationRequested || ((Form)owner).IsDisposed)
                    return;
            } while (!((Form)owner).IsHandleCreated);

            ((Form)owner).BeginInvoke(() =>
            {
                try
                {
                    dGridLastTardods.DataSource = lastTaradods;
                    dGridLastTardods.Refresh();
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            });
        }
        catch (Exception ex)
        {
            WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }


    #endregion transparent

    #region SendMessageToWeb
    public static void SendTelegramMessageTaradods(string message, long serialNumber)
    {
        try
        {
            // Messages are forwarded only for these two device serial numbers; all others return
            // silently.
            if (serialNumber is not (221092096226 or 221094046403)) return;
            var webTelegramMessage = new WebTelegramMessage
            {
                Message = message,
                Guid = new(),
                Config = new WebTelegramConfig { ApiKey = "<TELEGRAM_ATTENDANCE_API_KEY>", ContactInfo = "@example_attendance_channel", contactType = EnTelegramType.UserName }
            };
            webTelegramMessage.Sent2web();
        }
        catch
        {
        }
    }

    #endregion SendMessageToWeb

    /// <summary>
    /// Each non-blank line is run as a separate powershell.exe process, waited for in turn, so
    /// variables do not carry between lines. With UseShellExecute false the runas verb has no
    /// effect. Output is redirected and drained in the background without being kept. All errors
    /// are ignored.
    /// </summary>
    public static void ExecutePowerShellCommandsFromFile(string? filePath)
    {
        try
        {
            // Read all lines from the PowerShell script file
            var commands = File.ReadAllLines(filePath);

            foreach (var command in commands)
            {
                if (string.IsNullOrWhiteSpace(command))
                {
                    // Skip empty lines
                    continue;
                }

                // Create a new process start info
                using var process = new Process();
                process.StartInfo.FileName = "powershell.exe";
                // Double quotes inside a line are not escaped and will end the -Command argument
                // early.
                process.StartInfo.Arguments = $"-NoProfile -Command \"{command}\"";

                // Specify the user as an administrator
                process.StartInfo.Verb = "runas";

                // Redirect the output stream to allow capturing the output
                process.StartInfo.RedirectStandardOutput = true;
                process.StartInfo.RedirectStandardError = true;
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.CreateNoWindow = true; // Hide the PowerShell window
                process.Start();
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
                process.WaitForExit();
            }
        }
        catch (Exception)
        {
        }
    }

    private class Gdi32
    {
        public const int Srccopy = 13369376;

        [DllImport("gdi32.dll")]
        public static extern bool BitBlt(IntPtr hObject, int nXDest, int nYDest,
            int nWidth, int nHeight, IntPtr hObjectSource,
            int nXSrc, int nYSrc, int dwRop);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleBitmap(IntPtr hDC, int nWidth,
            int nHeight);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleDC(IntPtr hDC);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteDC(IntPtr hDC);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        [DllImport("gdi32.dll")]
        public static extern IntPtr SelectObject(IntPtr hDc, IntPtr hObject);
    }

    private class User32
    {
        [DllImport("user32.dll")]
        public static extern IntPtr GetDesktopWindow();

        [DllImport("user32.dll")]
        public static extern IntPtr GetWindowDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        public static extern IntPtr ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("user32.dll")]
        public static extern IntPtr GetWindowRect(IntPtr hWnd, ref Rect rect);

        /// <summary>
        /// Field order must match the native RECT layout: left, top, right, bottom.
        /// </summary>
        public struct Rect
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }
    }
}
