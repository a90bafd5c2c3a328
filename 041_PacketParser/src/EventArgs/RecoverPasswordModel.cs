/*
 * Carries the user name, mobile number and email for a password recovery request.
 */
using System;

namespace PacketParser.EventArgs
{
    public class RecoverPasswordModel : BaseEventArgs
    {
        public string UserName { get; set; }

        public string MobileNumber { get; set; }

        public string Email { get; set; }
    }
}
