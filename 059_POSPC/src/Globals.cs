/*
 * Holds process-wide POS_PC communication settings as static members. The TCP port number and
 * receive timeout are passed through to a private nested holder object, while the listen timeout
 * is reread from a "Config" file beside the executing assembly on every get.
 */
using System;
using System.IO;
using System.Reflection;

using Microsoft.Win32;
using System.Threading;
using System.IO.Ports;

namespace POS_PC
{
    public static class Globals
    {
        /// POS_PC Socket TCP Receive Timeout
        //////////////////////////////////////////////////////////////////////////////////////////////////////////////
        ///
        public static int POSPC_TCPCOMMU_SocketRecTimeout
        {
            get { return TCP_PORT.ReadTimeout; }
            set { TCP_PORT.ReadTimeout = value; }
        }

        ////////////////////////////////////////////////////////////////////////////////////
        /// POS_PC Socket TCP Port Number
        /// ///////////////////////////////////////////////////////////////////////////////

        public static string POSPC_TCPCOMMU_SocketPortNumebr
        {
            get { return TCP_PORT.PortNumber; }
            set { TCP_PORT.PortNumber = value; }
        }


        private static TCP_Port_Class TCP_PORT = new TCP_Port_Class();

        private class TCP_Port_Class
        {
            public int ListenTimeout;
            /// <summary>
            /// Until a caller assigns POSPC_TCPCOMMU_SocketRecTimeout, reads return this default.
            /// </summary>
            public int ReadTimeout = 180000;
            public string PortNumber = "";
        }

        /////////////////////////////////////////SET THE COMMUNICATION TYPE/////////////////////////////////////////////////////////

        public static string POSPC_CommunicationType = "SERIAL";

        //////////////////POS_PC Socket TCP Listener Timeout/////////////////////////////////////////
         
        public static int POSPC_TCPCOMMU_SocketListenTimeout
        {
            get { return SetTimeOut(); }
            // Assignment also rereads the file through SetTimeOut, so the assigned value is not
            // what gets stored.
            set { TCP_PORT.ListenTimeout = SetTimeOut(); }
        }

        public static int SetTimeOut()
        {
            string currProcessExeLocation = "";
            currProcessExeLocation = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            FileInfo dir = new FileInfo(currProcessExeLocation);
            string dirName = dir.FullName;
            // A trailing backslash is appended so that "Config" joins as a file name inside the
            // directory.
            if (!dirName.EndsWith("\\"))
                dirName += '\\';

            try
            {
            string[] lines = System.IO.File.ReadAllLines(dirName + "Config");
            foreach (var item in lines)
            {
                // The first line containing the key wins, and the text after it must parse as an
                // integer, e.g. "SocketListenTimeout = 30000" gives 30000.
                if (item.Contains("SocketListenTimeout = "))
                {
                    

                    TCP_PORT.ListenTimeout = Convert.ToInt32(item.Substring("SocketListenTimeout = ".Length));
                      return TCP_PORT.ListenTimeout;

                }
            }
            }
            catch (Exception)
            {
                 // A missing or unreadable file, or a value that fails to parse, falls back to
                 // 20000.
                 TCP_PORT.ListenTimeout = 20000;
                return TCP_PORT.ListenTimeout;
            }
            // With no matching line, the previously stored value is returned, which is 0 if
            // nothing was ever stored.
            return TCP_PORT.ListenTimeout;
        }
    }
}
