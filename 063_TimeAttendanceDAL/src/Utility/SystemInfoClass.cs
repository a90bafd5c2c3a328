/*
 * Builds a machine identifier string from local WMI data: processor IDs, disk serial numbers and
 * motherboard device IDs. SystemInfo is the only public entry point. It concatenates the three
 * helper results, removes spaces and caps the result at 45 characters. Each private helper opens
 * its own WMI connection to the local root\cimv2 namespace and joins one property of every
 * returned instance with ", ". Each helper returns a fixed fallback string if anything throws.
 */
using Microsoft.VisualBasic;
using System;

namespace TimeAttendanceDAL.Utility
{
    public class SystemInfoClass
    {
        //Return a Cpu ID
        private static string CpuId()
        {
            try
            {
                //If we wanted to return more than 1 CpuID, we
                //should have used an array, an arraylist...
                //For now, this will do
                string computer = ".";
                // The "." host name makes the moniker target the local machine. The object is
                // late-bound through dynamic, so property names are resolved only at run time.
                dynamic WmiObject = Interaction.GetObject($@"winmgmts:{{impersonationLevel=impersonate}}!\\{ computer }\root\cimv2");
                dynamic Items = WmiObject.ExecQuery("Select * from Win32_Processor");
                string Result = "";
                foreach (var Item in Items)
                {
                    Result += ", " + Item.ProcessorId;
                }

                if (Result.Length > 0)
                {
                    // Drops the leading ", " added before the first item, e.g. ", A, B" becomes
                    // "A, B". An empty result stays empty.
                    Result = Result.Substring(2);
                }

                return Result;
            }
            catch (Exception)
            {
                return "13HTHT67";
            }
        }

        public static string SystemInfo()
        {
            try
            {
                //Gets a "unique" Id for the running computer.
                string cpuInfo = Convert.ToString(CpuId() + HardId() + MotherboardID());
                // Removes the spaces left by the ", " separators and any inside the values, so two
                // processors "A" and "B" give "A,B".
                cpuInfo = cpuInfo.Replace(" ", "");

                // Truncates to at most 45 characters, so disk or board details past that point do
                // not affect the result.
                if (cpuInfo.Length > 45)
                {
                    cpuInfo = cpuInfo.Substring(0, 45);
                }
                return cpuInfo ?? "";
            }
            catch
            {
                return "13HTHT67";
            }
        }

        //Return a MotherBoardID
        private static string MotherboardID()
        {
            try
            {
                string computer = ".";
                dynamic WmiObject = Interaction.GetObject($@"winmgmts:{{impersonationLevel=impersonate}}!\\{ computer }\root\cimv2");
                dynamic Items = WmiObject.ExecQuery("Select * from Win32_MotherboardDevice");

                string Result = "";
                foreach (var Item in Items)
                {
                    Result += ", " + Item.DeviceID;
                }

                if (Result.Length > 0)
                {
                    Result = Result.Substring(2);
                }

                string Result2 = "";
                // Walks the same query result a second time. The two joined lists are appended
                // with no separator between them.
                foreach (var Item in Items)
                {
                    Result2 += ", " + Item.PNPDeviceID;
                }

                if (Result2.Length > 0)
                {
                    Result2 = Result2.Substring(2);
                }

                return Result + Result2;
            }
            catch (Exception)
            {
                return "13HTHT67";
            }
        }

        //Return a hard drive ID
        private static string HardId()
        {
            try
            {
                //If we wanted to return more than 1 HardDriveID, we
                //should have used an array, an arraylist...
                //For now, this will do
                string computer = ".";
                dynamic WmiObject = Interaction.GetObject($@"winmgmts:{{impersonationLevel=impersonate}}!\\{ computer }\root\cimv2");
                dynamic Items = WmiObject.ExecQuery("Select * from Win32_DiskDrive");
                string Result = "";
                foreach (var Item in Items)
                {
                    Result += ", " + Item.SerialNumber;
                }

                if (Result.Length > 0)
                {
                    Result = Result.Substring(2);
                }

                return Result;
            }
            catch (Exception)
            {
                return "13HTHT67";
            }
        }
    }
}
