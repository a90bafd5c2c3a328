/*
 * Wraps an AxSBXPC ActiveX control in methods that return the control's bool result, or log the
 * exception with Serilog and return false. GetAllEnrollData builds on these wrappers to download
 * every enrollment record from a device. It disables the device, loads the user list with
 * ReadAllUserID, and calls GetAllUserID until it returns false. For each record it reads the
 * template with GetEnrollData1 into a pinned int buffer and re-encodes the ints as five bytes
 * each. It then re-enables the device. The buffers are instance fields shared across records, so
 * each record's bytes are copied out before the next one is read.
 */
using System;
using System.Text;
using SBXPCSampleCSharp;
using System.Runtime.InteropServices;
using AxSBXPCLib;
using PacketParser.BusinessLayer;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.Enroll;

namespace TimeAttendanceDevices
{
    public class SbxpcDeviceClient : IDisposable
    {
        /// <summary>
        /// With a null control the constructor returns early, leaving bpc and every buffer null.
        /// Each wrapper then catches the resulting exception and returns false.
        /// </summary>
        public SbxpcDeviceClient(AxSBXPCLib.AxSBXPC sBXPC)
        {
            if (sBXPC == null) return;
            bpc = sBXPC;

            // The byte buffers hold five bytes for each int of the face-sized int buffer, 6917 × 5
            // = 34585 bytes.
            gbytEnrollData = new byte[DATASIZE_FACE * 5];
            gbytEnrollData1 = new byte[DATASIZE_FACE * 5];
            gTemplngEnrollData = new int[DATASIZE_FACE];
            gTempEnrollName = new int[NAMESIZE];
            ascii = new ASCIIEncoding();
        }
        public bool ConnectTcpIp(int machineNumber, ref string ipAddress, int port, int password)
        {
            bool _rturn;
            try
            {
                _rturn = bpc.ConnectTcpip(machineNumber, ref ipAddress, port, password);
                return _rturn;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return false;
        }
        public bool EnableDevice(int machineNumber, int boolFlag)
        {
            bool _rturn;
            try
            {
                _rturn = bpc.EnableDevice(machineNumber, boolFlag);
                return _rturn;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return false;
        }

        public bool ReadAllUserID(int machineNumber)
        {
            bool _rturn;
            try
            {
                _rturn = bpc.ReadAllUserID(machineNumber);
                return _rturn;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return false;
        }

        /// <summary>
        /// The control fills errorCode. A false return can also mean the call itself threw.
        /// </summary>
        public bool GetLastError(ref int errorCode)
        {
            bool _rturn;
            try
            {
                _rturn = bpc.GetLastError(ref errorCode);
                return _rturn;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return false;
        }

        /// <summary>
        /// Each call fills the ref parameters with the next user record. GetAllEnrollData treats a
        /// false return as the end of the list.
        /// </summary>
        public bool GetAllUserID(int gMachineNumber, ref int vEnrollNumber, ref int vEMachineNumber, ref int vFingerNumber, ref int vPrivilege, ref int vEnable)
        {
            bool _rturn;
            try
            {
                _rturn = bpc.GetAllUserID(gMachineNumber, ref vEnrollNumber, ref vEMachineNumber, ref vFingerNumber, ref vPrivilege, ref vEnable);
                return _rturn;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return false;
        }
        public bool GetEnrollData1(int gMachineNumber, int vEnrollNumber, int vFingerNumber, ref int vPrivilege, ref int nAddr, ref int glngEnrollPData)
        {
            bool _rturn;
            try
            {
                _rturn = bpc.GetEnrollData1(gMachineNumber, vEnrollNumber, vFingerNumber, ref vPrivilege, ref nAddr, ref glngEnrollPData);
                return _rturn;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return false;
        }
        public void Dispose()
        {
            try
            {
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }

        }
        public ReturnedSaveFuncInfoWithValue<System.Collections.Generic.List<DeviceEnroll>> GetAllEnrollData(int gMachineNumber)
        {
            ReturnedSaveFuncInfoWithValue<System.Collections.Generic.List<DeviceEnroll>> ret = new ReturnedSaveFuncInfoWithValue<System.Collections.Generic.List<DeviceEnroll>>() { value = new System.Collections.Generic.List<DeviceEnroll>() };


            int idwEnrollNumber = 0;
            int idwEMachineNumber = 0;
            int vPrivilege = 0;
            int idwFingerNumber = 0;
            int idwErrorCode = 0;
            bool longRes;
            int dwEnroll = 0;
            bool found;

            string strTemp = "";

            string strEnrollName = "";

            ret.AddInformation("Working...");

            // Flag 0 disables the device during the download. Each return after a successful
            // disable calls EnableDevice with 1 again.
            longRes = EnableDevice(gMachineNumber, 0);
            if (longRes == false)
            {
                ret.AddError(util.gstrNoDevice);
                return ret;
            }

            // Processes pending window messages between the blocking control calls.
            Application.DoEvents();

            longRes = ReadAllUserID(gMachineNumber);


            if (longRes == false)
            {
                GetLastError(ref idwErrorCode);
                ret.AddError(util.ErrorPrint(idwErrorCode));

                EnableDevice(gMachineNumber, 1);
                return ret;
            }
            else
            {
                ret.AddInformation("ReadAllUserID OK");
            }

            Cursor osaveC;
            osaveC = Cursors.WaitCursor;




            found = false;

            Application.DoEvents();
            // Runs once for each user record returned by GetAllUserID.
            while (true)
            {
                longRes = GetAllUserID(gMachineNumber, ref idwEnrollNumber, ref idwEMachineNumber, ref idwFingerNumber, ref vPrivilege, ref dwEnroll);

                if (longRes == false)
                {
                    break;
                }
                found = true;

                // Each pass ends in break or return, except when the user answers Yes after an
                // error; continue then retries GetEnrollData1 for the same record.
                while (true)
                {
                    // The int buffer is pinned so the garbage collector cannot move it while the
                    // control writes to its address, which is passed as an int.
                    GCHandle handle = GCHandle.Alloc(gTemplngEnrollData, GCHandleType.Pinned);
                    IntPtr pData = handle.AddrOfPinnedObject();
                    int getPnt = pData.ToInt32();


                    // Finger numbers of 50 or more are skipped without adding a record.
                    if (idwFingerNumber >= 50)
                    {
                        handle.Free();
                        break;
                    }

                    longRes = GetEnrollData1(gMachineNumber, idwEnrollNumber, idwFingerNumber, ref vPrivilege, ref getPnt, ref glngEnrollPData);
                    handle.Free();


                    if (longRes == false)
                    {
                        // found is cleared and strTemp is set, so the final summary reports this
                        // error unless a later GetAllUserID call succeeds.
                        found = false;
                        strTemp = "GetEnrollData";
                        GetLastError(ref idwErrorCode);
                        int ret2 = util.MessageBox(new IntPtr(0), util.ErrorPrint(idwErrorCode) + ": Continue ?", "GetEnrollData", util.MB_YESNO);
                        if (ret2 == util.IDYES)
                        {
                            continue;
                        }
                        else if (ret2 == util.IDNO)
                        {
                            osaveC = Cursors.Default;
                            EnableDevice(gMachineNumber, 1);
                            return ret;
                        }
                    }

                    DeviceEnroll info = new DeviceEnroll();


                    info.EMachineNumber = idwEMachineNumber;
                    info.EnrollNumber = idwEnrollNumber;
                    info.FingerNumber = idwFingerNumber;
                    info.Privilige = vPrivilege;


                    // For finger numbers 10, 11 and 15, the value returned in glngEnrollPData is
                    // stored as Password1 and FPData is left unset.
                    if (idwFingerNumber == 10 || idwFingerNumber == 11 || idwFingerNumber == 15)
                    {
                        info.Password1 = glngEnrollPData;
                    }
                    else if (idwFingerNumber == 17)
                    {
                        info.Password1 = 0;

                        // Finger 17 converts the whole 6917-int buffer. Other fingers convert only
                        // the first 354 ints.
                        for (int i = 0; i < DATASIZE_FACE; i++)
                        {
                            // Each int becomes a sign byte (1 if non-negative, 0 if negative)
                            // followed by its absolute value in big-endian order. For example,
                            // -258 becomes 0,0,0,1,2. Math.Abs rewrites the int buffer in place.
                            gbytEnrollData[i * 5] = 1;
                            

                            if (gTemplngEnrollData[i] < 0)
                            {
                                gbytEnrollData[i * 5] = 0;
                                gTemplngEnrollData[i] = System.Math.Abs(gTemplngEnrollData[i]);
                            }
                            gbytEnrollData[i * 5 + 1] = (byte)(gTemplngEnrollData[i] / 256 / 256 / 256);
                            gbytEnrollData[i * 5 + 2] = (byte)(((gTemplngEnrollData[i] / 256) / 256) % 256);
                            gbytEnrollData[i * 5 + 3] = (byte)((gTemplngEnrollData[i] / 256) % 256);
                            gbytEnrollData[i * 5 + 4] = (byte)(gTemplngEnrollData[i] % 256);
                        }
                        // Copied into a new array because gbytEnrollData is overwritten by the
                        // next record.
                        var ar = new byte[DATASIZE_FACE * 5];
                        for (int i = 0; i < DATASIZE_FACE * 5; i++)
                            ar[i] = gbytEnrollData[i];

                        info.FPData = ar;
                    }
                    else
                    {
                        info.Password1 = 0;
                        
                        // Uses the same five-byte encoding as the finger 17 branch over 354 ints,
                        // giving 1770 bytes.
                        for (int i = 0; i < DATASIZE; i++)
                        {
                            gbytEnrollData[i * 5] = 1;

                            if (gTemplngEnrollData[i] < 0)
                            {
                                gbytEnrollData[i * 5] = 0;
                                gTemplngEnrollData[i] = System.Math.Abs(gTemplngEnrollData[i]);
                            }
                            gbytEnrollData[i * 5 + 1] = (byte)(gTemplngEnrollData[i] / 256 / 256 / 256);
                            gbytEnrollData[i * 5 + 2] = (byte)(((gTemplngEnrollData[i] / 256) / 256) % 256);
                            gbytEnrollData[i * 5 + 3] = (byte)((gTemplngEnrollData[i] / 256) % 256);
                            gbytEnrollData[i * 5 + 4] = (byte)(gTemplngEnrollData[i] % 256);
                        }
                        var ar = new byte[DATASIZE * 5];
                        for (int i = 0; i < DATASIZE * 5; i++)
                            ar[i] = gbytEnrollData[i];

                        info.FPData = ar;
                    }
                    info.CompanyName = strEnrollName;

                    ret.value.Add(info);

                    // Machine 1, enroll 7 and finger 3 give the message "01-07-3".
                    ret.AddInformation((idwEMachineNumber.ToString("D2") + "-" + idwEnrollNumber.ToString("D2") + "-" + idwFingerNumber.ToString()));

                    // Adds three warnings per record: the enroll number, the finger number and the
                    // privilege.
                    ret.AddWarning(Convert.ToString(idwEnrollNumber));
                    ret.AddWarning(Convert.ToString(idwFingerNumber));
                    ret.AddWarning(Convert.ToString(vPrivilege));
                    Application.DoEvents();

                    // Stops after storing one record, so the outer loop moves on to the next user
                    // ID.
                    break;
                }
            }



            osaveC = Cursors.Default;

            // found is false when no user was read or the last failed read was not followed by
            // another successful GetAllUserID.
            if (found == false)
                ret.AddInformation(strTemp + ":" + util.ErrorPrint(idwErrorCode));
            else
                ret.AddInformation("GetAllUserID OK");

            Application.DoEvents();

            EnableDevice(gMachineNumber, 1);

            return ret;

        }

        /// <summary>
        /// These buffers are allocated once in the constructor and reused for every record in
        /// GetAllEnrollData.
        /// </summary>
        private int[] gTemplngEnrollData;
        private byte[] gbytEnrollData;
        private byte[] gbytEnrollData1;
        private int[] gTempEnrollName;
        int glngEnrollPData;

        private System.Text.ASCIIEncoding ascii;
        AxSBXPC bpc;

        /// <summary>
        /// DATASIZE and DATASIZE_FACE are the int counts for ordinary and finger 17 templates;
        /// NAMESIZE sizes gTempEnrollName.
        /// </summary>
        private int DATASIZE = 354;
        private int DATASIZE_FACE = 6917;
        private int NAMESIZE = 54;
    }


}
