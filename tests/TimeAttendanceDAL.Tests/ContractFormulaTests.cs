using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using Xunit;

namespace TimeAttendanceDAL.Tests
{
    /// <summary>
    /// The pay formulas of FormulaList when it is built without a contract.
    /// </summary>
    public class ContractFormulaTests
    {
        [Fact]
        public async Task ALineThatNamesAnotherLineIsWorkedOutWithoutAContract()
        {
            var formulas = new FormulaList { ContextGuid = "ctx" };
            formulas.FormulaClasses.Add(new FormulaClass("Base", 0, "Base") { Value = 10 });
            // Not yet worked out (-1): its own formula is evaluated when another line names it.
            formulas.FormulaClasses.Add(new FormulaClass("[Base]*2", 1, "Double"));

            Assert.Equal(30, await formulas.CalculateFormulaAsync(new FormulaClass("[Double]+[Base]", 1, "Line"), CancellationToken.None));
        }
    }
}
