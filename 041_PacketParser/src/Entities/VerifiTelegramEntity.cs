/*
 * Two data carriers: one holds a verification code, a password and a numeric mobile number; the
 * other holds department login credentials and a token.
 */
namespace PacketParser.Entities
{
    public class VerifiTelegramEntity
    {
        public string VerificationCode { get; set; }
        public string Password{ get; set; }
        public long Mobile { get; set; }
    }

    public class ServerCheckLogin
    {
        public string DepartmentUserName { get; set; }
        public string DepartmentPassword { get; set; }
        public string RestToken { get; set; }
    }
}
