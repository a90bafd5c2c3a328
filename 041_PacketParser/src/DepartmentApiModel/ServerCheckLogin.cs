/*
 * Holds a department user name and password together with a REST token string.
 */
namespace PacketParser.DepartmentApiModel
{
    public class ServerCheckLogin
    {
        public string DepartmentUserName { get; set; }
        public string DepartmentPassword { get; set; }
        public string RestToken { get; set; }
    }
}
