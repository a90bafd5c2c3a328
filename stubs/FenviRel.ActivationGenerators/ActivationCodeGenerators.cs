// STAND-IN: the activation-code generators (ActivationCodeClass.GetActivation*). Their code did not
// come with the sources and is not to be invented: whatever computed a code would pass the checks
// that compare against it. Each one yields no code: it throws NotSupportedException, so no
// comparison can match and every check refuses. (ReturnActiveCode and ReturnScaleActiveCode are
// 028's own, compiled in from 028_JALLEDEX/src/ActivationCodeClass.cs.)
using PacketParser.Entities;

namespace JALLEDEX
{
    public static class ActivationCodeGenerators
    {
        internal const string NoGenerator = "The activation-code generators are not part of this build: no code is computed.";

        extension(ActivationCodeClass)
        {
            public static string GetActivationAccountingSade(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate) => throw new NotSupportedException(NoGenerator);
            public static string GetActivationAccountingMotevaset(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate) => throw new NotSupportedException(NoGenerator);
            public static string GetActivationAccountingPishrafte(string softwareSerial, string lkSerial, DateTime expiredDate, AccountingPackage accountingPack, short days = 0, short clientNetNumber = 0) => throw new NotSupportedException(NoGenerator);
            public static string GetActivationAccountingJame(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate) => throw new NotSupportedException(NoGenerator);
            public static string GetActivationAccountingEducational(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate) => throw new NotSupportedException(NoGenerator);
            public static string GetActivationAccountingSpecial(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate) => throw new NotSupportedException(NoGenerator);
            public static string GetActivationTamdid(string softwareSerial, string lkSerial, AccountingPackage accountingPack, short days, short clientNetNumber, DateTime expiredDate) => throw new NotSupportedException(NoGenerator);
            public static string GetAttendanceActivationCode(short level, string softwareSerial, short deviceCount, string lkSerial, HozoorPackage pack, short days, short clientNetNumber, DateTime expiredDate) => throw new NotSupportedException(NoGenerator);
            public static string GetActivationCallerId(string softwareSerial, string lkSerial, DateTime expiredDate, AccountingPackage accountingPack, short days = 0, short clientNetNumber = 0) => throw new NotSupportedException(NoGenerator);
            public static string GetActivationAttendanceLevel1(string softwareSerial, string lkSerial, HozoorPackage package, short days, short clientNetNumber, DateTime expiredDate) => throw new NotSupportedException(NoGenerator);
            public static string GetActivationAttendanceLevel2(string softwareSerial, string lkSerial, HozoorPackage package, short days, short clientNetNumber, DateTime expiredDate) => throw new NotSupportedException(NoGenerator);
            public static string GetActivationAttendanceLevel3(string softwareSerial, string lkSerial, HozoorPackage package, short days, short clientNetNumber, DateTime expiredDate) => throw new NotSupportedException(NoGenerator);
            public static Task<string> GetActivationAttendanceLevel4Async(string softwareSerial, string lkSerial, short extraDeviceCount, HozoorPackage package, short days, short clientNetNumber, DateTime expiredDate) => throw new NotSupportedException(NoGenerator);
            public static Task<string> GetActivationAttendanceLevel5Async(string softwareSerial, string lkSerial, short extraDeviceCount, HozoorPackage package, short days, short clientNetNumber, DateTime expiredDate) => throw new NotSupportedException(NoGenerator);
            public static string GetActivationCheque_Khazane(string softwareSerial, string lkSerial, DateTime expiredDate, AccountingPackage accountingPack) => throw new NotSupportedException(NoGenerator);
            public static string GetActivationAghsat(string softwareSerial, string lkSerial, DateTime expiredDate, AccountingPackage accountingPack) => throw new NotSupportedException(NoGenerator);
            public static string GetActivationProductDepot_Pishrafteh(string softwareSerial, string lkSerial, DateTime expiredDate, AccountingPackage accountingPack) => throw new NotSupportedException(NoGenerator);
            public static string GetActivationService(string softwareSerial, string lkSerial, DateTime expiredDate, AccountingPackage accountingPack) => throw new NotSupportedException(NoGenerator);
            public static string GetActivationTax(string softwareSerial, string lkSerial, DateTime expiredDate, AccountingPackage accountingPack) => throw new NotSupportedException(NoGenerator);
            public static string GetActivationCustomerClub(string softwareSerial, string lkSerial, DateTime expiredDate, AccountingPackage accountingPack) => throw new NotSupportedException(NoGenerator);
            public static string GetActivationProductSerial(string softwareSerial, string lkSerial, DateTime expiredDate, AccountingPackage accountingPack) => throw new NotSupportedException(NoGenerator);
            public static string GetActivationMultiCurrency(string softwareSerial, string lkSerial, DateTime expiredDate, AccountingPackage accountingPack) => throw new NotSupportedException(NoGenerator);
            public static string GetActivationVoiceCall(string softwareSerial, string lkSerial, DateTime expiredDate, AccountingPackage accountingPack) => throw new NotSupportedException(NoGenerator);
            public static string GetActivationTolid(string softwareSerial, string lkSerial, DateTime expiredDate, AccountingPackage accountingPack) => throw new NotSupportedException(NoGenerator);
            public static string GetActivationBarcode(string softwareSerial, string lkSerial, DateTime expiredDate, AccountingPackage accountingPack) => throw new NotSupportedException(NoGenerator);
            public static string GetActivationFileInfoArchive(string softwareSerial, string lkSerial, DateTime expiredDate, AccountingPackage accountingPack) => throw new NotSupportedException(NoGenerator);
        }
    }
}
