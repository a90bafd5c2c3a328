using System.Threading.Tasks;
using Xunit;

namespace AccountingDal.Tests
{
    /// <summary>
    /// The version-5 to 6 pre-migration checks (AccountingDal.Validator): a check that cannot read the
    /// version-5 database reports an error instead of passing the data as sound.
    /// </summary>
    public class ValidatorTests
    {
        [Fact]
        public async Task SanadDetValidation_WithoutDatabase_ReportsError()
        {
            var validator = new Validator("", "", "");

            var result = await validator.SanadDetValidationAsync();

            Assert.NotNull(result);
            Assert.True(result.HasError);
        }
    }
}
