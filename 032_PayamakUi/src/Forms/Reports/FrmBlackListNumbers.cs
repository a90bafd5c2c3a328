/*
 * Reuses the phone-book blacklist form under the Reports namespace and adds no behaviour.
 */
using PacketParser.Payamak.Entities;
using System.Windows.Forms;
using Serilog;
using PayamakUi.Tele.TCP_IP;

namespace PayamakUi.Forms.Reports
{
    internal class FRMBlackListNumbers : PayamakUi.Forms.FRMPhoneBook.FRMBlackListNumbers
    {
        /// <summary>
        /// Hands contextGuid and number unchanged to the base form.
        /// </summary>
        public FRMBlackListNumbers(string contextGuid, string number) : base(contextGuid, number)
        {

        }
    }
}
