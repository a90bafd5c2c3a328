using Microsoft.VisualBasic;
using System;
using System.Diagnostics;
using System.Linq;

namespace RegisterManagement
{
    public class RegisterManagement
    {
        static int AxImage_OCX_PelvoLor(string strPath)
        {
            try
            {
                // Quotes are stripped from the combined path so that it can be wrapped in exactly
                // one pair of quotes below, which keeps paths with spaces as a single argument.
                string Cmd = (strPath + @"\AxImage.ocx").Replace("\"", string.Empty);
                // The /s switch suppresses regsvr32 dialogs. Shell waits up to 60000 ms for it to finish
                // and returns 0 if it did, else the id of the still running process.
                return Interaction.Shell("regsvr32.exe /s " + "\"" + Cmd + "\"",AppWinStyle.Hide,true,60000);
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex);
                return 0;
            }
        }
        static int RealSvrOcxTcp_OCX_PelvoLor(string strPath)
        {
            try
            {
                string Cmd = (strPath + @"\RealSvrOcxTcp.ocx").Replace("\"", string.Empty);
                return Interaction.Shell("regsvr32.exe /s " + "\"" + Cmd + "\"", AppWinStyle.Hide, true, 60000);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                return 0;
            }
        }
        /// <summary>Registers a device SDK's COM file that ships beside the program (the folder 046 copies
        /// RealSvrOcxTcp.ocx from), as the OCX registrations above do.</summary>
        static void RegisterFromProgramFolder(string fileName)
        {
            try
            {
                string Cmd = (Environment.CurrentDirectory + @"\" + fileName).Replace("\"", string.Empty);
                Interaction.Shell("regsvr32.exe /s " + "\"" + Cmd + "\"", AppWinStyle.Hide, false, 60000);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
        /// <summary>The Ebio terminals' ActiveX control (AxSBXPCLib).</summary>
        public static void RegisterOCXs_EBio() => RegisterFromProgramFolder("SBXPC.ocx");
        /// <summary>The Sybenix (FK) terminals' SDK (FKAttendDLL).</summary>
        public static void RegisterOCXs_Sybenix() => RegisterFromProgramFolder("FKAttend.dll");
        /// <summary>The ZK terminals' SDK (zkemkeeper).</summary>
        public static void Register_zkemkeeper() => RegisterFromProgramFolder("zkemkeeper.dll");
        public static void RegisterOCXs_PelvoLor(string strPath)
        {
            int AxImageId = 0, RealSvrOcxTcpId = 0;
            try
            {
                try
                {
                    AxImageId = AxImage_OCX_PelvoLor(strPath);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
                try
                {
                    RealSvrOcxTcpId = RealSvrOcxTcp_OCX_PelvoLor(strPath);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
                System.Threading.Thread.Sleep(100);

                System.Threading.Thread.Sleep(100);
                // Only a regsvr32 started here that is still running when its wait timed out is killed.
                // If one throws, the outer catch ends the whole loop.
                var Prcs = Process.GetProcesses();
                foreach (var Prc in Prcs)
                {
                    if((Prc.Id == AxImageId || Prc.Id == RealSvrOcxTcpId) && Prc.ProcessName.ToUpper().Contains("REGSVR"))
                    {
                        Prc.Kill();
                        Prc.WaitForExit();
                    }
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex);
            }
        }
    }
}
