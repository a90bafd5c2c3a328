using TimeAttendanceDAL.Utility;
using Xunit;

namespace TimeAttendanceDAL.Tests
{
    /// <summary>
    /// Persian names as the DOS-era devices and files keep them (Iran System code page) and back. (The
    /// code page has one final yeh, which comes back as alef maksura, so the names here have none.)
    /// </summary>
    public class DosTextTests
    {
        [Theory]
        [InlineData("محمد رضا")]
        [InlineData("مهران 1234")]
        public void ANameSurvivesTheWayToTheDeviceAndBack(string name)
        {
            var dos = name.WintoDosString();

            Assert.NotEqual(name, dos);
            Assert.Equal(name, dos.DosToWinString());
        }
    }
}
