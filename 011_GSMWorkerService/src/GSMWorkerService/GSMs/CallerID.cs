/*
 * Queries a native device library via P/Invoke: getInfo calls three exports in order and prints
 * any exception message instead of rethrowing.
 */
using System;
using System.Runtime.InteropServices;

namespace GSMWorkerService.Gsms
{
    class CallerID
    {
        const string path32 = @"Gsms/GSMDLLs/New folder/DllTechnoCaller32.dll";
        const string path64 = @"Gsms/GSMDLLs/New folder/DllTechnoCaller64.dll";

        /// <summary>
        /// All imports bind to path64, so the 64-bit library is the one loaded.
        /// </summary>
        [DllImport(path64, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void GetFirmware_Ver(ref object t);

        [DllImport(path64, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void GetVerDevice(ref object t);

        /// <summary>
        /// Same entry point as above; the byte array is marshalled as a pointer to its first
        /// element.
        /// </summary>
        [DllImport(path64, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern short GetVerDevice(byte[] data);

        public static void getInfo()
        {
            try
            {
                // Passed to the native call with its first byte preset.
                byte[] data = new byte[300];
                data[0] = (byte)77;
                bool x64 = IntPtr.Size == 8;
                object firmwareversion = new object();
                object variable = new object();

                GetFirmware_Ver(ref firmwareversion);
                GetVerDevice(ref variable);
                short port = GetVerDevice(data);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
