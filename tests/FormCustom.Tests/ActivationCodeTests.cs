using JALLEDEX;
using PacketParser.Entities;
using Xunit;

namespace FormCustom.Tests
{
    /// <summary>
    /// A typed activation code goes the way FRMActivation's OK button sends it (CLSActivation.RemoveDays,
    /// then ApplicationType / ApplicationHozorType against the codes of the lock and software serials).
    /// </summary>
    public class ActivationCodeTests
    {
        [Theory]
        [InlineData("1234567890123456")]
        [InlineData("0000000000")]
        [InlineData("")]
        public void WronglyTypedAccountingCode_IsRefused(string typed)
        {
            var serial = SoftwareSerialManager.Generate_SoftwareSerial_Accounting().value;
            var code = CLSActivation.RemoveDays(typed, Package.Accounting);

            var level = CLSActivation.ApplicationType(serial, Demo.LKSerial, code.value, null);

            Assert.Equal(0, (int)level.value);
        }

        [Fact]
        public void WronglyTypedAttendanceCode_IsRestricted()
        {
            var serial = SoftwareSerialManager.Generate_SoftwareSerial_Hozor().value;

            var level = CLSActivation.ApplicationHozorType(serial, Demo.LKSerial, "9876543210", null, true);

            Assert.Equal(Level_Hozor.Restricted, level.value);
        }
    }
}
