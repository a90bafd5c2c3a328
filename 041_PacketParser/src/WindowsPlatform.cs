using PacketParser.Entities;
using System;
using System.Security.Principal;

namespace PacketParser
{
    public class WindowsPlatform : IWindowsPlatform
    {
        public string GetUsername()
        {
            try
            {
                string identityName = WindowsIdentity.GetCurrent().Name;
                string[] parts = identityName.Split('\\');
                if (parts.Length > 1)
                    return parts[1];

                return identityName;

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // The error text is returned in place of a username, so callers get a string
                // either way.
                return "cant get user error:" + ex.Message;
            }
        }
    }
}
