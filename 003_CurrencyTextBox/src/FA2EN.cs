/*
 * Maps one key press to a character for the currency box. A Persian letter becomes the upper-case
 * letter or symbol on the same key of the usual Persian keyboard layout. Upper-case Latin letters,
 * digits and the signs - + = / \ pass through unchanged. Any other key yields an empty string, and
 * a failure is logged and yields null.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Windows.Forms;

namespace FormCustom.CurrencyTextBox
{
    public class FA2EN
    {
        /// <summary>
        /// Only reads e; the key press is not marked handled or changed here, so the caller decides
        /// what to do with the returned string. Callers should treat null (an exception was logged)
        /// and "" (key not accepted) as different outcomes.
        /// </summary>
        public static string Negasht(ref KeyPressEventArgs e)
        {
            string result = null;
            try
            {
                // The case labels are compared with the FixString result, not the raw character,
                // so any change FixString makes to a Persian letter decides which case matches.
                string text = PacketParser.Text.FixString(e.KeyChar.ToString());
                switch (text)
                {
                    // For example ش gives A and ی gives D, matching the keys they share; ا and آ
                    // both give H, and گ gives a double quote.
                    case "ا":
                        result = "H";
                        break;
                    case "آ":
                        result = "H";
                        break;
                    case "ب":
                        result = "F";
                        break;
                    case "پ":
                        result = "\\";
                        break;
                    case "ت":
                        result = "J";
                        break;
                    case "ث":
                        result = "E";
                        break;
                    case "ج":
                        result = "[";
                        break;
                    case "چ":
                        result = "]";
                        break;
                    case "ح":
                        result = "P";
                        break;
                    case "خ":
                        result = "O";
                        break;
                    case "د":
                        result = "N";
                        break;
                    case "ذ":
                        result = "B";
                        break;
                    case "ر":
                        result = "V";
                        break;
                    case "ز":
                        result = "C";
                        break;
                    case "س":
                        result = "S";
                        break;
                    case "ش":
                        result = "A";
                        break;
                    case "ص":
                        result = "W";
                        break;
                    case "ض":
                        result = "Q";
                        break;
                    case "ط":
                        result = "X";
                        break;
                    case "ظ":
                        result = "Z";
                        break;
                    case "ع":
                        result = "U";
                        break;
                    case "غ":
                        result = "Y";
                        break;
                    case "ف":
                        result = "T";
                        break;
                    case "ق":
                        result = "R";
                        break;
                    case "ک":
                        result = ";";
                        break;
                    case "گ":
                        result = "\"";
                        break;
                    case "ل":
                        result = "G";
                        break;
                    case "م":
                        result = "L";
                        break;
                    case "ن":
                        result = "K";
                        break;
                    case "و":
                        result = ",";
                        break;
                    case "ه":
                        result = "I";
                        break;
                    case "ی":
                        result = "D";
                        break;
                    case "ئ":
                        result = "M";
                        break;
                    default:
                        // The accepted set is matched against the raw key character, not the fixed
                        // text, and holds only upper-case letters, so a lower-case a falls through
                        // to the empty result.
                        if ("ABCDEFGHIJKLMNOPQRSTUVWXYZ-+=/\\1234567890".Contains(Conversions.ToString(e.KeyChar)))
                        {
                            text = PacketParser.Text.FixString(e.KeyChar.ToString());
                            result = text;
                            break;
                        }
                        result = "";
                        break;
                }
            }
            catch (Exception copyOfEx)
            {
                // The VB runtime error state is set and cleared around logging; result keeps its
                // null start value and is returned as is.
                ProjectData.SetProjectError(copyOfEx);
                Exception Ex = copyOfEx;
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(Ex, "", "Negasht", "D:\\Projects\\Accounting6\\CurrenceTextBox\\CurrencyTXT\\FA2EN.vb", 50);
                ProjectData.ClearProjectError();
            }
            return result;
        }
    }
}
