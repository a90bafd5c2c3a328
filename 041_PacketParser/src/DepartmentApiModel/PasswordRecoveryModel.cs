/*
 * Password recovery request carrying a Guid token with the username, mobile and e-mail.
 */
using System;

namespace PacketParser.DepartmentApiModel
{
    public class PasswordRecoveryModel
    {
        public Guid Token { get; set; }
        public string Username { get; set; }
        public string Mobile { get; set; }
        public string EMail { get; set; }
    }
}
