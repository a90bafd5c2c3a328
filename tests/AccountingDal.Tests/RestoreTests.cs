using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace AccountingDal.Tests
{
    /// <summary>
    /// The database restore (BackUpDLL.DataBaseAction) that the restore window calls: with no backup
    /// file it fails before it reaches a server.
    /// </summary>
    public class RestoreTests
    {
        [Fact]
        public async Task Restore_WithoutBackupFile_ReportsError()
        {
            var missing = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N") + ".NP");

            var result = await BackUpDLL.DataBaseAction.Instance.ReStoreDbAsync(null, Path.GetTempPath(),
                "Data Source=.;Initial Catalog=Acc;Integrated Security=True", missing, false);

            Assert.True(result.HasError);
        }
    }
}
