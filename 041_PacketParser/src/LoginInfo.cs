using PacketParser.Entities;

namespace PacketParser
{
    /// <summary>
    /// Credentials sent with a web API call, and the program they are sent from.
    /// </summary>
    public class LoginInfo
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public ENSource Source { get; set; }

        public static LoginInfo CreateLoginInfo(string userName, string password, ENSource source = ENSource.None)
        {
            return new LoginInfo
            {
                UserName = userName,
                Password = password,
                Source = source
            };
        }
    }
}
