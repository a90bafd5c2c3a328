// Stand-in for the maker's activation-code generator (ClsActivation). The generator is not in the tree
// and no key is made here: each call refuses (throws LicenceRefusedException), so a code compared
// with it never matches and the callers' own catch blocks leave the licence not active.
using System;
using PacketParser.Entities;

namespace SharedActivation.LKLogics
{
    /// <summary>Thrown for every code asked of the stand-in generator.</summary>
    public class LicenceRefusedException : Exception
    {
        public LicenceRefusedException(string codeName)
            : base($"کد فعالسازی {codeName} در این نسخه ساخته نمی شود") { }
    }

    /// <summary>The activation codes of each package, made from the software serial and the lock serial.</summary>
    public static class ClsActivation
    {
        private static string Refuse(string codeName, string softwareSerial, string lkSerial)
            => throw new LicenceRefusedException(codeName);

        public static string Accounting_Sade(string softwareSerial, string lkSerial, AccountingPackage package, short days, short net, DateTime date)
            => Refuse(nameof(Accounting_Sade), softwareSerial, lkSerial);

        public static string Accounting_Motavaset(string softwareSerial, string lkSerial, AccountingPackage package, short days, short net, DateTime date)
            => Refuse(nameof(Accounting_Motavaset), softwareSerial, lkSerial);

        public static string Accounting_Pishrafteh(string softwareSerial, string lkSerial, AccountingPackage package, short days, short net, DateTime date)
            => Refuse(nameof(Accounting_Pishrafteh), softwareSerial, lkSerial);

        public static string Accounting_Jame(string softwareSerial, string lkSerial, AccountingPackage package, short days, short net, DateTime date)
            => Refuse(nameof(Accounting_Jame), softwareSerial, lkSerial);

        public static string Tolid(string softwareSerial, string lkSerial, AccountingPackage package, short days, short net, DateTime date)
            => Refuse(nameof(Tolid), softwareSerial, lkSerial);

        public static string BarCode(string softwareSerial, string lkSerial, AccountingPackage package, short days, short net, DateTime date)
            => Refuse(nameof(BarCode), softwareSerial, lkSerial);

        public static string Special(string softwareSerial, string lkSerial, AccountingPackage package, short days, short net, DateTime date)
            => Refuse(nameof(Special), softwareSerial, lkSerial);

        public static string Tamdid(string softwareSerial, string lkSerial, AccountingPackage package, short days, short net, DateTime date)
            => Refuse(nameof(Tamdid), softwareSerial, lkSerial);

        public static string CallerID(string softwareSerial, string lkSerial, short days, short net, DateTime date)
            => Refuse(nameof(CallerID), softwareSerial, lkSerial);

        public static string Scale(string softwareSerial, string lkSerial, short scaleCount, short days, short net, DateTime date)
            => Refuse(nameof(Scale), softwareSerial, lkSerial);

        public static string Level1(string softwareSerial, string lkSerial, HozoorPackage package, short days, short net, DateTime date)
            => Refuse(nameof(Level1), softwareSerial, lkSerial);

        public static string Level2(string softwareSerial, string lkSerial, HozoorPackage package, short days, short net, DateTime date)
            => Refuse(nameof(Level2), softwareSerial, lkSerial);

        public static string Level3(string softwareSerial, string lkSerial, HozoorPackage package, short days, short net, DateTime date)
            => Refuse(nameof(Level3), softwareSerial, lkSerial);

        public static string Level4(string softwareSerial, string lkSerial, HozoorPackage package, short days, short net, DateTime date)
            => Refuse(nameof(Level4), softwareSerial, lkSerial);

        public static string Level5(string softwareSerial, string lkSerial, HozoorPackage package, short days, short net, DateTime date)
            => Refuse(nameof(Level5), softwareSerial, lkSerial);
    }
}
