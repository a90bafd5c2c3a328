/*
 * Checks UrlView with text that is not an address, and CheckPasswordStrength on six passwords.
 */
using System.Threading.Tasks;
using FormCustom.Forms;
using FormCustom.UC;
using PacketParser.Entities;
using Xunit;

namespace FormCustom.Tests
{
    /// <summary>Parts written for FormCustom from their callers: the address check and the password score.</summary>
    public class SmallPartsTests
    {
        [Fact]
        public async Task UrlView_MarksAMalformedAddressOffline()
        {
            var view = new UrlView();
            await view.SetUrlAsync("not an address");
            Assert.False(view.IsOnline);
            Assert.False(string.IsNullOrEmpty(view.UrlCheckError));
        }

        /// <summary>
        /// Six lowercase letters are still VeryWeak; adding digits to reach eight characters gives
        /// Medium; an uppercase letter gives Strong; a symbol and twelve characters give
        /// VeryStrong.
        /// </summary>
        [Theory]
        [InlineData("", EnPasswordScore.Blank)]
        [InlineData("abc", EnPasswordScore.VeryWeak)]
        [InlineData("abcdef", EnPasswordScore.VeryWeak)]
        [InlineData("abcdef12", EnPasswordScore.Medium)]
        [InlineData("Abcdef12", EnPasswordScore.Strong)]
        [InlineData("Abcdef12!xyz", EnPasswordScore.VeryStrong)]
        public void PasswordStrength_ScoresByKindsAndLength(string password, EnPasswordScore expected)
        {
            Assert.Equal(expected, password.CheckPasswordStrength());
        }
    }
}
