using System.Linq;
using PacketParser.Entities;

namespace FormCustom.UC
{
    /// <summary>The strength score UcPasswordTextBox shows under a password as it is typed.</summary>
    public static class PasswordStrength
    {
        /// <summary>
        /// Blank for no text. Otherwise one point for each kind of character used (lower case, upper
        /// case, digit, other) and one each for a length of 8 and of 12; under 4 characters is always
        /// very weak. 0-1 points: very weak, 2: weak, 3: medium, 4: strong, 5-6: very strong.
        /// </summary>
        public static EnPasswordScore CheckPasswordStrength(this string password)
        {
            if (string.IsNullOrEmpty(password))
                return EnPasswordScore.Blank;
            if (password.Length < 4)
                return EnPasswordScore.VeryWeak;
            int points = 0;
            if (password.Any(char.IsLower)) points++;
            if (password.Any(char.IsUpper)) points++;
            if (password.Any(char.IsDigit)) points++;
            if (password.Any(c => !char.IsLetterOrDigit(c))) points++;
            if (password.Length >= 8) points++;
            if (password.Length >= 12) points++;
            if (points <= 1) return EnPasswordScore.VeryWeak;
            if (points == 2) return EnPasswordScore.Weak;
            if (points == 3) return EnPasswordScore.Medium;
            if (points == 4) return EnPasswordScore.Strong;
            return EnPasswordScore.VeryStrong;
        }
    }
}
