using System;

namespace Telerik.WinControls.CodedUI
{
    /// <summary>
    /// The exchange with the application that owns a window: whether it answers property requests, and the answer
    /// to one. The application's side lives in Telerik's controls, which no part of the suite holds: no application
    /// answers here, so no window is supported and a request gets no answer (null); the provider then gives an empty
    /// value.
    /// </summary>
    public static class IPCServer
    {
        public static bool IsSupported(IntPtr windowHandle)
        {
            return false;
        }

        public static IPCMessage SendRequest(IntPtr windowHandle, IPCMessage request)
        {
            return null;
        }
    }
}
