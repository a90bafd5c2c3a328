/*
 * Converts text from a DOS-style Persian byte layout into a Windows string. GetUnicodeStr reverses
 * the characters, encodes them with the windows-1256 code page, and passes each byte through
 * GetConvertedChar and the MapFromDosToUnicode table before decoding the result back. IsLatinWord
 * tests a byte array against the keys of the same table. The table is the only state; it is built
 * for each instance and only read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TimeAttendanceDAL.Utility
{
    public class ConvertDosPersianToWindows
    {
        /// <summary>
        /// Empty input yields an empty string because the two padding spaces are trimmed away, and
        /// Trim also removes any whitespace at the ends of the input itself. Example: "ab" is
        /// reversed to "ba" and padded to " ba ", giving bytes 32, 98, 97, 32; none of these are
        /// table keys, so the result is "ba".
        /// </summary>
        public string GetUnicodeStr(string dosStr)
        {
            var charA = Enumerable.Reverse(dosStr.ToCharArray());
            dosStr = new string(charA.ToArray());
            string newValue = " " + dosStr + " ";


            Encoding unicodeEncoding = Encoding.GetEncoding("windows-1256");
            byte[] asciiBytes = unicodeEncoding.GetBytes(newValue);

            List<byte> firstUn = new List<byte>();
            for (int i = 0; i < asciiBytes.Length; i++)
            {
                // Byte 242 expands into two bytes, 225 and then 199, so the output can be longer
                // than the input. This branch runs before the table lookup, so it alone decides
                // what 242 becomes.
                if (asciiBytes[i] == 242)
                {
                    firstUn.Add(225);
                    firstUn.Add(199);
                }
                else
                {
                    firstUn.Add(GetConvertedChar(asciiBytes[i]));
                }
            }

            char[] chars = Encoding.GetEncoding("windows-1256").GetChars(firstUn.ToArray());
            return (new string(chars)).Trim();
        }

        /// <summary>
        /// Returns false on the first byte from 40 to 254 that is a key of MapFromDosToUnicode, and
        /// true otherwise, including for an empty array. Bytes below 40 are skipped. Because 40 and
        /// 41 are keys, an array containing either of them gives false.
        /// </summary>
        public bool IsLatinWord(byte[] byteArr)
        {
            foreach (byte c in byteArr)
            {
                if (c > 254 || c < 40)
                {
                    continue;
                }
                else if (MapFromDosToUnicode.ContainsKey(c))
                    return false;
            }

            return true;
        }


        /// <summary>
        /// Bytes that are not keys pass through unchanged. This covers 0–39, most values from 42 to
        /// 127, and all of 176–223.
        /// </summary>
        private byte GetConvertedChar(byte charByte)
        {
            return MapFromDosToUnicode.ContainsKey(charByte) ? MapFromDosToUnicode[charByte] : charByte;
        }

        /// <summary>
        /// The first six entries swap three pairs with each other: 40 with 41, 91 with 93, and 123
        /// with 125. Keys 128–137 map in order onto 48–57. Several keys share a target, for example
        /// both 144 and 145 give 199, so the mapping cannot be inverted uniquely.
        /// </summary>
        private Dictionary<byte, byte> MapFromDosToUnicode = new Dictionary<byte, byte>
        {
           {(byte)41,(byte)40},
            {(byte)40,(byte)41},
            {(byte)123,(byte)125},
            {(byte)125,(byte)123},
            {(byte)91,(byte)93},
            {(byte)93,(byte)91},

            {(byte)128,(byte)48},
            {(byte)129,(byte)49},
            {(byte)130,(byte)50},
            {(byte)131,(byte)51},
            {(byte)132,(byte)52},
            {(byte)133,(byte)53},
            {(byte)134,(byte)54},
            {(byte)135,(byte)55},
            {(byte)136,(byte)56},
            {(byte)137,(byte)57},
            {(byte)138,(byte)161},
            {(byte)139,(byte)220},
            {(byte)140,(byte)191},
            {(byte)141,(byte)194},
            {(byte)142,(byte)198},
            {(byte)143,(byte)193},
            {(byte)144,(byte)199},
            {(byte)145,(byte)199},
            {(byte)146,(byte)200},
            {(byte)147,(byte)200},
            {(byte)148,(byte)129},
            {(byte)149,(byte)129},
            {(byte)150,(byte)202},
            {(byte)151,(byte)202},
            {(byte)152,(byte)203},
            {(byte)153,(byte)203},
            {(byte)154,(byte)204},
            {(byte)155,(byte)204},
            {(byte)156,(byte)141},
            {(byte)157,(byte)141},
            {(byte)158,(byte)205},
            {(byte)159,(byte)205},
            {(byte)160,(byte)206},
            {(byte)161,(byte)206},
            {(byte)162,(byte)207},
            {(byte)163,(byte)208},
            {(byte)164,(byte)209},
            {(byte)165,(byte)210},
            {(byte)166,(byte)142},
            {(byte)167,(byte)211},
            {(byte)168,(byte)211},
            {(byte)169,(byte)212},
            {(byte)170,(byte)212},
            {(byte)171,(byte)213},
            {(byte)172,(byte)213},
            {(byte)173,(byte)214},
            {(byte)174,(byte)214},
            {(byte)175,(byte)216},
            {(byte)224,(byte)217},
            {(byte)225,(byte)218},
            {(byte)226,(byte)218},
            {(byte)227,(byte)218},
            {(byte)228,(byte)218},
            {(byte)229,(byte)219},
            {(byte)230,(byte)219},
            {(byte)231,(byte)219},
            {(byte)232,(byte)219},
            {(byte)233,(byte)221},
            {(byte)234,(byte)221},
            {(byte)235,(byte)222},
            {(byte)236,(byte)222},
            {(byte)237,(byte)152},
            {(byte)238,(byte)152},
            {(byte)239,(byte)144},

            {(byte)240,(byte)144},

            {(byte)241,(byte)225},
            {(byte)242,(byte)225},
            {(byte)243,(byte)225},
            {(byte)244,(byte)227},
            {(byte)245,(byte)227},
            {(byte)246,(byte)228},
            {(byte)247,(byte)228},
            {(byte)248,(byte)230},
            {(byte)249,(byte)229},
            {(byte)250,(byte)229},
            {(byte)251,(byte)229},
            {(byte)252,(byte)236},
            {(byte)253,(byte)236},
            {(byte)254,(byte)237}

        };
    }
}
