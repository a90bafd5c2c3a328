using TimeAttendanceDAL.Dal.Salary;
using TimeAttendanceDAL.Tax_and_insurace;
using Xunit;

namespace TimeAttendanceDAL.Tests
{
    /// <summary>
    /// The tax file's records: a slip or a person that could not be read gives no line rather than a line of
    /// defaults with an empty national code.
    /// </summary>
    public class TaxFileRecordTests
    {
        [Fact]
        public void ASlipWithoutItsPersonAndAMissingPersonGiveNoTaxFileLine()
        {
            Assert.Null(new ClsTaxHoghoghInfo("ctx", new Fish("ctx")).GetTaXRecoedString());
            Assert.Null(new ClsTaxPersonInfo("ctx", null).GetTaXRecoedString());
        }
    }
}
