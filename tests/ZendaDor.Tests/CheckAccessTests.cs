using System.Reflection;
using Xunit;

namespace ZendaDor.Tests
{
    /// <summary>The .NET check of FrmCheckAccess: the framework's release number read as the version it stands for.</summary>
    public class CheckAccessTests
    {
        static string VersionOf(int release) =>
            (string)typeof(FrmCheckAccess).GetMethod("CheckFor45PlusVersion", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { release });

        [Fact]
        public void OnlyARelease48OrLaterPassesTheDotNetCheck()
        {
            Assert.Equal("480", VersionOf(528040));
            Assert.Equal("480", VersionOf(533320));
            Assert.Equal("472", VersionOf(528039));
            Assert.Equal("450", VersionOf(378389));
            Assert.Equal("No 4.5 or later version detected", VersionOf(1));
        }
    }
}
