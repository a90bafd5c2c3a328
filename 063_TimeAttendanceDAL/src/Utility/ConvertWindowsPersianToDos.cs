/*
 * Converts a Unicode string of Persian text into a DOS-style byte layout and returns it decoded as
 * windows-1256. GetUnicodeFromIranSystem pads and encodes the text, then walks it byte by byte.
 * Bytes from 32 to 127 go through GetLattinLetter; every other byte goes through
 * GetUnicodeToIranSystemChar, which looks at its two neighbours to choose the separate, first, end
 * or middle table. A final step reverses the whole byte list. The four dictionaries are the only
 * instance state and are only read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TimeAttendanceDAL.Utility
{
    public class ConvertWindowsPersianToDos
    {
        /// <summary>
        /// Counts bytes 32 to 127 as Latin, and these bypass the four contextual tables entirely.
        /// </summary>
        private bool IsLattinLetter(byte c)
        {
            return (c < 128 && c > 31);
        }

        /// <summary>
        /// Digits 48–57 are shifted by 80 into 128–137, so '5' (53) becomes 133. Any other Latin
        /// byte goes to GetFarsiExceptions.
        /// </summary>
        private byte GetLattinLetter(byte c)
        {
            return "0123456789".IndexOf((char)c) >= 0 ? (byte)(c + 80) : GetFarsiExceptions(c);
        }

        /// <summary>
        /// Swaps the bracket pairs 40/41, 91/93 and 123/125 and returns every other byte unchanged.
        /// Each value in a pair maps to the other, so applying the swap twice restores the input.
        /// </summary>
        private byte GetFarsiExceptions(byte c)
        {
            switch (c)
            {
                case 40: return 41;
                case 123: return 125;
                case 91: return 93;
                case 41: return 40;
                case 125: return 123;
                case 93: return 91;
                default: return c;
            }
        }

        /// <summary>
        /// When the previous character is a byte in this set, the current character counts as
        /// having a boundary on its right, just as it would after whitespace or Latin text in
        /// GetUnicodeToIranSystemChar.
        /// </summary>
        private bool IsFinalLetter(byte c)
        {
            switch (c)
            {
                case 193: //ء
                case 194: //آ
                case 195: //أ
                case 196: //ؤ
                case 197: //إ
                case 199: //ا
                case 207: //د
                case 208: //ذ
                case 209: //ر
                case 210: //ز
                case 230: //و
                case 142: //ژ
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Besides the space, the control bytes 0, 8, 9, 10, 13 and 27 count as breaks.
        /// </summary>
        private bool IsWhiteLetter(byte c)
        {
            return (c == 08 || c == 09 || c == 10 || c == 13 || c == 27 || c == 32 || c == (byte)0);
        }

        /// <summary>
        /// A neighbour that passes this test, whether a break, a Latin byte or 191, counts as a
        /// boundary on that side of the current character.
        /// </summary>
        private bool Char_Cond(byte c)
        {
            return (IsWhiteLetter(c) || IsLattinLetter(c) || c == 191);
        }

        /// <summary>
        /// The padding gives the first and last real characters a neighbour for the three-byte
        /// window. The padding spaces are themselves Latin bytes, so they are copied through and
        /// then removed by Trim, along with any whitespace at the ends of the input. A null
        /// argument is treated as empty by the concatenation and returns an empty string.
        /// </summary>
        public string GetUnicodeFromIranSystem(string unicodeText)
        {
            string newValue = " " + unicodeText + " ";
            Encoding dosEncoding = Encoding.GetEncoding("windows-1256");
            Encoding unicode = Encoding.Unicode;

            byte[] unicodeBytes = unicode.GetBytes(newValue);
            // After this round trip through windows-1256, any character the code page cannot
            // represent is replaced by the encoder's fallback. Because the code page is
            // single-byte, firstBytes holds exactly one byte per character.
            byte[] asciiBytes = Encoding.Convert(unicode, dosEncoding, unicodeBytes);

            char[] asciiChars = new char[dosEncoding.GetCharCount(asciiBytes, 0, asciiBytes.Length)];
            dosEncoding.GetChars(asciiBytes, 0, asciiBytes.Length, asciiChars, 0);

            //Bytes of the first window-1256
            byte[] firstBytes = Encoding.GetEncoding("windows-1256").GetBytes(asciiChars);
            List<byte> asciiUCList = new List<byte>();

            // Holds the byte most recently emitted, whether Latin or contextual, so the next
            // iteration can check it.
            byte lastC = 0;

            for (int i = 0; i < firstBytes.Length; i++)
            {
                byte charByte;
                if (IsLattinLetter(firstBytes[i]))
                {
                    charByte = GetLattinLetter(firstBytes[i]);
                    asciiUCList.Add(charByte);
                    lastC = charByte;
                }
                else if (i != 0 && i != (firstBytes.Length - 1))
                {
                    charByte = GetUnicodeToIranSystemChar(firstBytes[i - 1], firstBytes[i], firstBytes[i + 1]);
                    // If the contextual result is 145 and the byte just emitted was 243, the 243
                    // is replaced by 242 and the 145 is not added. For example, emitting 243 and
                    // then 145 leaves a single 242 in the list.
                    if (charByte == 145) //ی
                    {
                        if (lastC == 243) //ى
                        {
                            asciiUCList.RemoveAt(asciiUCList.Count - 1);
                            asciiUCList.Add(242); //ي
                        }
                        else
                        {
                            asciiUCList.Add(charByte);
                        }
                    }
                    else
                        asciiUCList.Add(charByte);

                    // lastC takes the contextual result even after that replacement, so after a
                    // 243/145 pair it holds 145, not 242.
                    lastC = charByte;
                }
            }

            // The list is built in input order and reversed only here, so the last input character
            // comes first in the output. The bracket swap in GetFarsiExceptions has already been
            // applied before this step.
            asciiUCList.Reverse();

            char[] chars = Encoding.GetEncoding("windows-1256").GetChars(asciiUCList.ToArray());
            return (new string(chars)).Trim();
        }

        /// <summary>
        /// CondRight is true when the previous byte is a boundary or belongs to IsFinalLetter;
        /// CondLeft is true only when the next byte is a boundary. Example: 200 between two spaces
        /// sets both, so MapSeparateChar gives 146. 200 after 199 and before 200 sets only
        /// CondRight, so MapFirstChar gives 147. 200 after 200 and before a space sets only
        /// CondLeft, so MapEndChar gives 146. With letters on both sides, MapMiddleChar gives 147.
        /// </summary>
        private byte GetUnicodeToIranSystemChar(byte previousChar, byte currentChar, byte nextChar)
        {
            bool CondRight = Char_Cond(previousChar) || IsFinalLetter(previousChar);
            bool CondLeft = Char_Cond(nextChar);

            if (CondRight && CondLeft) return MapUcToIsSeparateChar(currentChar);
            else if (CondRight) return MapUcToIsFirstChar(currentChar);
            else if (CondLeft) return MapUcToIsEndChar(currentChar);
            else return MapUcToIsMiddleChar(currentChar);
        }

        /// <summary>
        /// Each of the four lookups returns the byte unchanged when its table has no entry for it.
        /// </summary>
        private byte MapUcToIsMiddleChar(byte charByte)
        {
            return MapMiddleChar.ContainsKey(charByte) ? MapMiddleChar[charByte] : charByte;
        }

        private byte MapUcToIsEndChar(byte charByte)
        {
            return MapEndChar.ContainsKey(charByte) ? MapEndChar[charByte] : charByte;
        }

        private byte MapUcToIsFirstChar(byte charByte)
        {
            return MapFirstChar.ContainsKey(charByte) ? MapFirstChar[charByte] : charByte;
        }

        private byte MapUcToIsSeparateChar(byte charByte)
        {
            return MapSeparateChar.ContainsKey(charByte) ? MapSeparateChar[charByte] : charByte;
        }

        /// <summary>
        /// Keys are windows-1256 bytes and values are output bytes. This table has no entry for
        /// 198, so in the separate case 198 is emitted unchanged, while the other three tables map
        /// it. Several keys share a value; for example 195, 197 and 199 all give 144.
        /// </summary>
        private Dictionary<byte, byte> MapSeparateChar = new Dictionary<byte, byte>
        {
            {(byte)48,(byte)128},
            {(byte)49,(byte)129},
            {(byte)50,(byte)130},
            {(byte)51,(byte)131},
            {(byte)52,(byte)132},
            {(byte)53,(byte)133},
            {(byte)54,(byte)134},
            {(byte)55,(byte)135},
            {(byte)56,(byte)136},
            {(byte)57,(byte)137},
            {(byte)161,(byte)138},
            {(byte)191,(byte)140},
            {(byte)193,(byte)143},
            {(byte)194,(byte)141},
            {(byte)195,(byte)144},
            {(byte)196,(byte)248},
            {(byte)197,(byte)144},
            {(byte)199,(byte)144},
            {(byte)200,(byte)146},
            {(byte)201,(byte)249},
            {(byte)202,(byte)150},
            {(byte)203,(byte)152},
            {(byte)204,(byte)154},
            {(byte)205,(byte)158},
            {(byte)206,(byte)160},
            {(byte)207,(byte)162},
            {(byte)208,(byte)163},
            {(byte)209,(byte)164},
            {(byte)210,(byte)165},
            {(byte)211,(byte)167},
            {(byte)212,(byte)169},
            {(byte)213,(byte)171},
            {(byte)214,(byte)173},
            {(byte)216,(byte)175},
            {(byte)217,(byte)224},
            {(byte)218,(byte)225},
            {(byte)219,(byte)229},
            {(byte)220,(byte)139},
            {(byte)221,(byte)233},
            {(byte)222,(byte)235},
            {(byte)223,(byte)237},
            {(byte)225,(byte)241},
            {(byte)227,(byte)244},
            {(byte)228,(byte)246},
            {(byte)229,(byte)249},
            {(byte)230,(byte)248},
            {(byte)236,(byte)253},
            {(byte)237,(byte)253},
            {(byte)129,(byte)148},
            {(byte)141,(byte)156},
            {(byte)142,(byte)166},
            {(byte)152,(byte)237},
            {(byte)144,(byte)239},


        };

        /// <summary>
        /// This table is used when only the previous byte is a boundary. For example, 200 gives 147
        /// here but 146 in MapSeparateChar, and 218 gives 228 here against 225 there.
        /// </summary>
        private Dictionary<byte, byte> MapFirstChar = new Dictionary<byte, byte>
        {
            {(byte)48,(byte)128},
            {(byte)49,(byte)129},
            {(byte)50,(byte)130},
            {(byte)51,(byte)131},
            {(byte)52,(byte)132},
            {(byte)53,(byte)133},
            {(byte)54,(byte)134},
            {(byte)55,(byte)135},
            {(byte)56,(byte)136},
            {(byte)57,(byte)137},
            {(byte)161,(byte)138},
            {(byte)191,(byte)140},
            {(byte)193,(byte)143},
            {(byte)194,(byte)141},
            {(byte)195,(byte)144},
            {(byte)196,(byte)248},
            {(byte)197,(byte)144},

            {(byte)198,(byte)254},
            {(byte)199,(byte)144},
            {(byte)200,(byte)147},
            {(byte)201,(byte)251},
            {(byte)202,(byte)151},
            {(byte)203,(byte)153},
            {(byte)204,(byte)155},
            {(byte)205,(byte)159},
            {(byte)206,(byte)161},
            {(byte)207,(byte)162},
            {(byte)208,(byte)163},
            {(byte)209,(byte)164},
            {(byte)210,(byte)165},
            {(byte)211,(byte)168},
            {(byte)212,(byte)170},
            {(byte)213,(byte)172},
            {(byte)214,(byte)174},
            {(byte)216,(byte)175},
            {(byte)217,(byte)224},
            {(byte)218,(byte)228},
            {(byte)219,(byte)232},
            {(byte)220,(byte)139},
            {(byte)221,(byte)234},
            {(byte)222,(byte)236},
            {(byte)223,(byte)238},
            {(byte)225,(byte)243},
            {(byte)227,(byte)245},
            {(byte)228,(byte)247},
            {(byte)229,(byte)251},
            {(byte)230,(byte)248},
            {(byte)236,(byte)254},
            {(byte)237,(byte)254},
            {(byte)129,(byte)149},
            {(byte)141,(byte)157},
            {(byte)142,(byte)166},
            {(byte)152,(byte)238},
            {(byte)144,(byte)240}
        };

        /// <summary>
        /// This table is used when only the next byte is a boundary. Here 199 maps to 145, while
        /// MapSeparateChar and MapFirstChar map it to 144; this is one way a 145 reaches the check
        /// in GetUnicodeFromIranSystem.
        /// </summary>
        private Dictionary<byte, byte> MapEndChar = new Dictionary<byte, byte>
        {
            {(byte)48,(byte)128},
            {(byte)49,(byte)129},
            {(byte)50,(byte)130},
            {(byte)51,(byte)131},
            {(byte)52,(byte)132},
            {(byte)53,(byte)133},
            {(byte)54,(byte)134},
            {(byte)55,(byte)135},
            {(byte)56,(byte)136},
            {(byte)57,(byte)137},
            {(byte)161,(byte)138},
            {(byte)191,(byte)140},
            {(byte)193,(byte)143},
            {(byte)194,(byte)141},
            {(byte)195,(byte)144},
            {(byte)196,(byte)248},
            {(byte)197,(byte)144},
            {(byte)198,(byte)253},
            {(byte)199,(byte)145},
            {(byte)200,(byte)146},
            {(byte)201,(byte)249},
            {(byte)202,(byte)150},
            {(byte)203,(byte)152},
            {(byte)204,(byte)154},
            {(byte)205,(byte)158},
            {(byte)206,(byte)160},
            {(byte)207,(byte)162},
            {(byte)208,(byte)163},
            {(byte)209,(byte)164},
            {(byte)210,(byte)165},
            {(byte)211,(byte)167},
            {(byte)212,(byte)169},
            {(byte)213,(byte)171},
            {(byte)214,(byte)173},
            {(byte)216,(byte)175},
            {(byte)217,(byte)224},
            {(byte)218,(byte)226},
            {(byte)219,(byte)230},
            {(byte)220,(byte)139},
            {(byte)221,(byte)233},
            {(byte)222,(byte)235},
            {(byte)223,(byte)237},
            {(byte)225,(byte)241},
            {(byte)227,(byte)244},
            {(byte)228,(byte)246},
            {(byte)229,(byte)249},
            {(byte)230,(byte)248},
            {(byte)236,(byte)252},
            {(byte)237,(byte)252},
            {(byte)129,(byte)148},
            {(byte)141,(byte)156},
            {(byte)142,(byte)166},
            {(byte)152,(byte)237},
            {(byte)144,(byte)239}

        };

        /// <summary>
        /// This table is used when neither neighbour is a boundary. Here 195, 197 and 199 all map
        /// to 145, and 218 gives 227, its fourth distinct output across the four tables.
        /// </summary>
        private Dictionary<byte, byte> MapMiddleChar = new Dictionary<byte, byte>
        {
            {(byte)48,(byte)128},
            {(byte)49,(byte)129},
            {(byte)50,(byte)130},
            {(byte)51,(byte)131},
            {(byte)52,(byte)132},
            {(byte)53,(byte)133},
            {(byte)54,(byte)134},
            {(byte)55,(byte)135},
            {(byte)56,(byte)136},
            {(byte)57,(byte)137},
            {(byte)161,(byte)138},
            {(byte)191,(byte)140},
            {(byte)193,(byte)143},
            {(byte)194,(byte)141},
            {(byte)195,(byte)145},
            {(byte)196,(byte)248},
            {(byte)197,(byte)145},
            {(byte)198,(byte)254},
            {(byte)199,(byte)145},
            {(byte)200,(byte)147},
            {(byte)201,(byte)250},
            {(byte)202,(byte)151},
            {(byte)203,(byte)153},
            {(byte)204,(byte)155},
            {(byte)205,(byte)159},
            {(byte)206,(byte)161},
            {(byte)207,(byte)162},
            {(byte)208,(byte)163},
            {(byte)209,(byte)164},
            {(byte)210,(byte)165},
            {(byte)211,(byte)168},
            {(byte)212,(byte)170},
            {(byte)213,(byte)172},
            {(byte)214,(byte)174},
            {(byte)216,(byte)175},
            {(byte)217,(byte)224},
            {(byte)218,(byte)227},
            {(byte)219,(byte)231},
            {(byte)220,(byte)139},
            {(byte)221,(byte)234},
            {(byte)222,(byte)236},
            {(byte)223,(byte)238},
            {(byte)225,(byte)243},
            {(byte)227,(byte)245},
            {(byte)228,(byte)247},
            {(byte)229,(byte)250},
            {(byte)230,(byte)248},
            {(byte)236,(byte)254},
            {(byte)237,(byte)254},
            {(byte)129,(byte)149},
            {(byte)141,(byte)157},
            {(byte)142,(byte)166},
            {(byte)152,(byte)238},
            {(byte)144,(byte)240}
        };

       
    }
}
