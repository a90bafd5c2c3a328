/*
 * Checks three licence pieces with no lock device attached. TinyClass reports error code 1 and an
 * empty serial. LK keeps serial 0 with only a warning. RegistryObject keeps its codes and ScaleNo
 * through a ToString(false) and FromJson round trip.
 */
using JALLEDEX;
using PacketParser.Entities;
using Xunit;

namespace FormCustom.Tests
{
    /// <summary>The licence record (RegistryObject), the lock reader (LK) and the dongle stand-in.</summary>
    public class LicenceRecordTests
    {
        [Fact]
        public void DongleStandIn_ReportsNoDongle()
        {
            // The initializer is the whole setup; the error code and serial are read after these
            // two settings.
            var tiny = new TINYLib.TinyClass { Initialize = true, ShowTinyInfo = true };
            Assert.Equal(1, tiny.TinyErrCode);
            Assert.Equal("", tiny.SerialNumber);
        }

        [Fact]
        public void LK_KeepsNoSerialWithoutADongle()
        {
            var ret = LK.SetSerialNumber(0, Package.Scale);
            Assert.True(ret.HasWarning);
            Assert.Equal(0, LK.GetSerialNumber(Package.Scale));
            // With serial 0 and a null argument, CheckOCX must not report an error.
            Assert.False(LK.CheckOCX(null, Package.Scale).HasError);
        }

        [Fact]
        public void RegistryObject_RoundTripsThroughItsJson()
        {
            var record = new RegistryObject();
            record.SetAccountingActivationCode("ABC-123");
            record.SetTolidActivationCode("T-9");
            record.ScaleNo = "07";
            var copy = RegistryObject.FromJson(record.ToString(false));
            Assert.Equal("ABC-123", copy.GetAccountingActivationCode());
            Assert.Equal("T-9", copy.GetTolidActivationCode());
            Assert.Equal("07", copy.ScaleNo);
            // Empty text gives null, not an empty record.
            Assert.Null(RegistryObject.FromJson(""));

            copy.CleanActivationCodes();
            Assert.Equal("", copy.GetAccountingActivationCode());
            Assert.Equal("", copy.GetTolidActivationCode());
        }
    }
}
