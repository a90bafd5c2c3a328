using System;
using System.Security.Principal;
using Serilog;

namespace FormCustom
{
    /// <summary>
    /// Whether the program runs with administrator rights (the desktop programs need them for the
    /// registry, the services and the database folders). Under Mono the role comes from its
    /// emulation of the Windows identity.
    /// </summary>
    public static class IsRunAdministrator
    {
        /// <summary>False when the rights cannot be read.</summary>
        public static bool IsAdministrator()
        {
            try
            {
                using (var identity = WindowsIdentity.GetCurrent())
                {
                    return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                return false;
            }
        }
    }
}
