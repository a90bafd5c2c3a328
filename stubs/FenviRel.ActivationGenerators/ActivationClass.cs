// STAND-IN: the per-version activation-code generators (clsActivationBase / IActivation) that
// CLSActivation rebuilds the expected code with. Their code did not come with the sources and is
// not to be invented (a generator would make codes that pass the checks). Every level yields no
// code: it throws NotSupportedException, which CLSActivation turns into Unknown (refused). The two
// records are the plain inputs the callers fill in.
using PacketParser.Entities;

namespace SharedActivation.LKLogics.ActivationClass
{
    public class AccountingActivationRecord
    {
        public string SoftwareSerial { get; set; }
        public string HardwareSerial { get; set; }
        public AccountingPackage AccountingPack { get; set; }
        public short Days { get; set; }
        public short ClientNetNumber { get; set; }
        public DateTime ExpiredDate { get; set; }
    }

    public class AttendanceActivationRecord
    {
        public string SoftwareSerial { get; set; }
        public string HardwareSerial { get; set; }
        public HozoorPackage SoftwarePackage { get; set; }
        public short Days { get; set; }
        public short ClientNetNumber { get; set; }
        public DateTime ExpiredDate { get; set; }
    }

    public interface IActivation
    {
        string AccountingSimpleVersion(AccountingActivationRecord rec);
        string AccountingMediumVersion(AccountingActivationRecord rec);
        string AccountingAdvancedVersion(AccountingActivationRecord rec);
        string AccountingFullVersion(AccountingActivationRecord rec);
        string AccountingEducationalVersion(AccountingActivationRecord rec);
        string AttendanceLevel1(AttendanceActivationRecord rec);
        string AttendanceLevel2(AttendanceActivationRecord rec);
        string AttendanceLevel3(AttendanceActivationRecord rec);
        string AttendanceLevel4(AttendanceActivationRecord rec, short surplusDeviceCount);
        string AttendanceLevel5(AttendanceActivationRecord rec, short surplusDeviceCount);
    }

    public class clsActivationBase : IActivation
    {
        private const string NoGenerator = "The activation-code generators are not part of this build: no code is computed.";

        /// <summary>The generator for the software serial's version: here always the one that yields no code.</summary>
        public static IActivation GetInstance(string softwareSerial) => new clsActivationBase();

        public string AccountingSimpleVersion(AccountingActivationRecord rec) => throw new NotSupportedException(NoGenerator);
        public string AccountingMediumVersion(AccountingActivationRecord rec) => throw new NotSupportedException(NoGenerator);
        public string AccountingAdvancedVersion(AccountingActivationRecord rec) => throw new NotSupportedException(NoGenerator);
        public string AccountingFullVersion(AccountingActivationRecord rec) => throw new NotSupportedException(NoGenerator);
        public string AccountingEducationalVersion(AccountingActivationRecord rec) => throw new NotSupportedException(NoGenerator);
        public string AttendanceLevel1(AttendanceActivationRecord rec) => throw new NotSupportedException(NoGenerator);
        public string AttendanceLevel2(AttendanceActivationRecord rec) => throw new NotSupportedException(NoGenerator);
        public string AttendanceLevel3(AttendanceActivationRecord rec) => throw new NotSupportedException(NoGenerator);
        public string AttendanceLevel4(AttendanceActivationRecord rec, short surplusDeviceCount) => throw new NotSupportedException(NoGenerator);
        public string AttendanceLevel5(AttendanceActivationRecord rec, short surplusDeviceCount) => throw new NotSupportedException(NoGenerator);
    }
}
