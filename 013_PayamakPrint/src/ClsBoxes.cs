using Stimulsoft.Report;

namespace PayamakPrint
{
    // The report setups of the inbox, outbox, sent box, log and phone book that ReportGenerator picks by STIType, written
    // like their siblings ClsBlackList and ClsDelete: a folder of their own under ReportPath and a layout per paper.

    public class ClsInbox
    {
        public static string FolderName => "صندوق دريافت";
        public static StiReport GetSTI(StiReport sti, ENPrinterType Paper) => ReportPath.LoadLayout(sti, FolderName, "Inbox", Paper);
    }

    public class ClsOutbox
    {
        public static string FolderName => "صندوق ارسال";
        public static StiReport GetSTI(StiReport sti, ENPrinterType Paper) => ReportPath.LoadLayout(sti, FolderName, "Outbox", Paper);
    }

    public class ClsSent
    {
        public static string FolderName => "پيامك هاي ارسال شده";
        public static StiReport GetSTI(StiReport sti, ENPrinterType Paper) => ReportPath.LoadLayout(sti, FolderName, "Sent", Paper);
    }

    public class ClsLog
    {
        public static string FolderName => "گزارش عمليات";
        public static StiReport GetSTI(StiReport sti, ENPrinterType Paper) => ReportPath.LoadLayout(sti, FolderName, "Log", Paper);
    }

    public class ClsPhoneBook
    {
        public static string FolderName => "دفترچه تلفن";
        public static StiReport GetSTI(StiReport sti, ENPrinterType Paper) => ReportPath.LoadLayout(sti, FolderName, "PhoneBook", Paper);
    }
}
