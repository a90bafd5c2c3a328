using System.IO;
using System.Text;
using System.Threading.Tasks;
using TimeAttendanceDAL.Utility;
using Xunit;

namespace TimeAttendanceDAL.Tests
{
    /// <summary>
    /// The insurance list's Farsi copy (Utility.CreateUnicodeFileDosFileAsync): the DOS file holds Iran System
    /// bytes, read as windows-1256 whatever the machine's default code page.
    /// </summary>
    public class InsuranceFarsiFileTests
    {
        [Fact]
        public async Task TheDosFilesPersianFieldsComeBackInTheFarsiFileAndTheNumbersStayAsTheyAre()
        {
            var dir = Path.Combine(Path.GetTempPath(), "insurance-farsi-" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            try
            {
                var dos = Path.Combine(dir, "DSKWOR00.txt");
                var farsi = Path.Combine(dir, "Farsi-DSKWOR00.txt");
                File.WriteAllBytes(dos, Encoding.GetEncoding("windows-1256").GetBytes("1234," + "محمد رضا".WintoDosString() + ",5678"));

                await Utility.Utility.CreateUnicodeFileDosFileAsync("ctx", dos, farsi);

                Assert.Equal("1234,محمد رضا,5678", File.ReadAllLines(farsi)[0]);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
