namespace PacketParser.DepartmentApiModel
{
    /// <summary>
    /// Admin account sent with the department (CRM / licence) API calls that need admin rights.
    /// Static settings shared by the process; the host sets them at start. No account is built in:
    /// both stay empty until set.
    /// </summary>
    public static class DepAdmin
    {
        public static string UserName { get; set; } = "";
        public static string Password { get; set; } = "";
    }
}
