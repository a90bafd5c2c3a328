/*
 * PrintXml returns an empty string whatever terminal code and card number it gets.
 */
using System.Windows.Forms;
using System.Net.NetworkInformation;

namespace Pos2PC
{
    class Additionaldata
    {
        public static string PrintXml(string TerminalCode, string CardNumber)
        {
            return "";
        }
    }
}
