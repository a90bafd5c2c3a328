/*
 * Wraps an ActiveX attendance-terminal control (axSBXPC1) hosted on a Windows Form. It reads
 * attendance logs, sets the terminal clock, and copies enrollment records to and from the
 * terminal. Each constructor opens a connection, over TCP/IP or over serial, and stores the
 * outcome in Conected, which the public log readers and TestConnection check first. Most device
 * operations call EnableDevice, load data into the control with a Read… call, pull one entry per
 * Get… call until it returns false, and then call EnableDevice with 1 where the method restores
 * it. The enrollment methods share two buffers: an int array whose pinned address is handed to the
 * control, and a byte array holding each int as 5 bytes (a sign flag, then four magnitude bytes,
 * high first).
 */
using AxSBXPCLib;
using PacketParser.Entities;
using System;
using TimeAttendanceDevices;
using TimeAttendanceDevices.DALNENOREbio;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TimeAttendanceDAL.Dal.Device.DALNENOREbio
{
    using Nito.AsyncEx;
    using static PacketParser.Entities.WebErrorLog;
    using System.Diagnostics;
    using System.Threading.Tasks;
    using TimeAttendanceDAL.Utility.FarsiMessageBox;

    public class FrmEbio : System.Windows.Forms.Form
    {
        /// <summary>
        /// Stamped on every RecordAllDevice produced by the public log readers.
        /// </summary>
        public string ContextGuid { get; set; }
        #region Settings
        /// <summary>
        /// Terminal number passed as the first argument of every control call. Both constructors
        /// overwrite the default of 1.
        /// </summary>
        private int _gMachineNumber=1;
        /// <summary>
        /// Set only from the connect calls and cleared by Disconnect. GetAllLogOnPublic,
        /// GetNewLogOnPublic and TestConnection refuse to work when it is false.
        /// </summary>
        public bool Conected { get; private set; } = false;
        /// <summary>
        /// Readonly and assigned only in the TCP/IP constructor, so a serially connected instance
        /// keeps 0.
        /// </summary>
        private readonly int _Password = 0;
        /// <summary>
        /// Passed by ref to ConnectTcpip, so the control can write back into this field.
        /// </summary>
        private string _IP = "";
        private int _Port = 0;

        /// <summary>
        /// Number of ints converted for records that are not type 17. 354 × 5 gives the 1770 bytes
        /// copied out for those records.
        /// </summary>
        const int DATASIZE = 354;
        /// <summary>
        /// Number of ints converted for type-17 records. 6917 × 5 = 34585, which is the size of
        /// _gbytEnrollData and of the copied face record.
        /// </summary>
        const int DATASIZE_FACE = 6917;
        /// <summary>
        /// Sized for the largest record. It is pinned during each GetEnrollData1/SetEnrollData1
        /// call, and its contents persist between calls and between users.
        /// </summary>
        private int[] _gTemplngEnrollData;
        /// <summary>
        /// Holds 5 bytes per int of _gTemplngEnrollData. Each record is rebuilt in it and then
        /// copied out.
        /// </summary>
        private byte[] _gbytEnrollData;
        /// <summary>
        /// Every device operation goes through this control. It exists only after
        /// InitializeComponent has run.
        /// </summary>
        private AxSBXPC axSBXPC1;
        private System.ComponentModel.IContainer components = null;
        #endregion
        #region CTOR
        /// <summary>
        /// Builds the form, stores the connection parameters, allocates both enrollment buffers,
        /// then blocks in AsyncContext.Run until the connect attempt finishes. Exceptions are
        /// logged and swallowed, so callers learn about a failed connect only through Conected.
        /// Among the constructors, only this one allocates the buffers that the enrollment methods
        /// use.
        /// </summary>
        public FrmEbio(string contextGuid, int deviceNum, int password, string ip, int port)
        {
            ContextGuid = contextGuid;
            try
            {
                InitializeComponent();
                _gMachineNumber = deviceNum;
                _Password = password;
                _IP = ip;
                _Port = port;
                _gbytEnrollData = new byte[34585];
                _gTemplngEnrollData = new int[DATASIZE_FACE];
                AsyncContext.Run(() => this.CheckConnectionStAsync());
            }
            catch(Exception exc)
            {
                ErrorLogInstance.StartLog(exc);
            }
        }

        /// <summary>
        /// Polls once per second for the window handle, logging each miss, and gives up waiting
        /// after about 30 s. On timeout the loop only breaks, so ConnectTcpip is still attempted.
        /// The method returns without connecting if the form is disposed during or after the wait.
        /// For example, a handle that appears after three polls leads to an "Invoke delay" entry of
        /// roughly 3000 ms.
        /// </summary>
        private async Task CheckConnectionStAsync()
        {
            try
            {
                Stopwatch sw = new Stopwatch();
                sw = Stopwatch.StartNew();
                while (!IsHandleCreated)
                {
                    if (sw.ElapsedMilliseconds > 30000)// 30000
                    {
                        break;
                    }
                    ErrorLogInstance.StartLog("handled not created!");
                    await Task.Delay(1000);
                    // Disposal during the delay ends the attempt before the control is touched
                    // again.
                    if (IsDisposed) return;
                }
                if (IsDisposed) return;
                if (sw.ElapsedMilliseconds > 500) ErrorLogInstance.StartLog(String.Format("Invoke delay:{0}(ms)", sw.ElapsedMilliseconds));
                // The control's boolean result becomes the connection state. Exceptions leave
                // Conected at false.
                Conected = axSBXPC1.ConnectTcpip(_gMachineNumber, ref _IP, _Port, _Password);
            }
            catch (Exception e)
            {
                ErrorLogInstance.StartLog(e);
            }
        }

        /// <summary>
        /// Connects over serial with ConnectSerial(machine, 0, 0) at once, with no handle wait. It
        /// then reads the whole log once without deleting it and discards the result. Password,
        /// address, port and the enrollment buffers are not set on this path.
        /// </summary>
        public FrmEbio(string contextGuid, int deviceNum)
        {
            ContextGuid = contextGuid;
            try
            {
                InitializeComponent();
                _gMachineNumber = deviceNum;
                Conected = axSBXPC1.ConnectSerial(_gMachineNumber, 0, 0);
                GetLog(false);
            }
            catch (Exception exc)
            {
                ErrorLogInstance.StartLog(exc);
            }
        }
        #endregion
        #region Methods

        #region Log
        /// <summary>
        /// Returns null when EnableDevice(-1) fails. Otherwise it returns the records fetched so
        /// far, which may be partial if an exception is caught. It does not check Conected. Each
        /// GetAllGLogData call writes one entry into the ref locals, and a RecordEbio is built from
        /// their current values.
        /// </summary>
        public List<RecordEbio> GetLog(bool deleteAfter)
        {
            // Initial values only seed the ref arguments; each successful fetch overwrites them
            // all.
            int vMaxLogCount = 30000;
            int vEnrollNumber = 0;
            int vManipulation = 0;
            int vInOutMod = 0;
            int vIsValid = 0;
            int vYear = 1900;
            int vMonth = 1;
            int vDayTime = 1;
            int vHourTime = 0;
            int vMinTime = 0;
            int vSecondTime = 0;
            List<RecordEbio> recordList = new List<RecordEbio>();
            try
            {
                if (!axSBXPC1.EnableDevice(_gMachineNumber, -1)) return null;
                // This result is overwritten by the first fetch without being checked, so only the
                // fetch loop decides what is returned.
                bool isSuccess = axSBXPC1.ReadAllGLogData(_gMachineNumber);

                // With deleteAfter, the terminal's log is emptied after ReadAllGLogData and before
                // any entry is fetched.
                if (deleteAfter) axSBXPC1.EmptyGeneralLogData(_gMachineNumber);
                // The counter starts at 1 and counts fetched entries, every one of which is added.
                int i = 1;
                while (true)
                {
                    isSuccess = axSBXPC1.GetAllGLogData(_gMachineNumber,
                        ref vEnrollNumber,
                        ref vManipulation,
                        ref vInOutMod,
                        ref vIsValid,
                        ref vYear,
                        ref vMonth,
                        ref vDayTime,
                        ref vHourTime,
                        ref vMinTime,
                        ref vSecondTime);
                    // The normal end of the read: the first false fetch returns the list built so
                    // far.
                    if (!isSuccess) return recordList;
                    if (isSuccess)
                        recordList.Add(new RecordEbio(vEnrollNumber, vManipulation, vInOutMod, vIsValid, vYear, vMonth, vDayTime, vHourTime, vMinTime, vSecondTime));
                    i++;
                    // Stops after 30000 fetches, which is at most 30000 records. Anything beyond
                    // that stays unread.
                    if (i > vMaxLogCount)
                    {
                        break;
                    }
                }
            }
            catch (Exception exc)
            {
                ErrorLogInstance.StartLog(exc);
            }

            return recordList;
        }

        /// <summary>
        /// Same read as GetLog, with three differences. It first requires Conected, calling
        /// Disconnect and returning an empty list if it is false. A failed EnableDevice returns
        /// null instead, so callers must handle both null and empty. Each entry becomes a
        /// RecordAllDevice carrying ContextGuid, the manipulation and in/out values, the validity
        /// cast to short, two zero arguments, the timestamp and a fresh Guid. The fetched enroll
        /// number is not passed on.
        /// </summary>
        public List<RecordAllDevice> GetAllLogOnPublic(bool deleteAfter)
        {
            int vMaxLogCount = 30000;
            int vEnrollNumber = 0;
            int vManipulation = 0;
            int vInOutMod = 0;
            int vIsValid = 0;
            int vYear = 1900;
            int vMonth = 1;
            int vDayTime = 1;
            int vHourTime = 0;
            int vMinTime = 0;
            int vSecondTime = 0;
            List<RecordAllDevice> recordList = new List<RecordAllDevice>();
            try
            {
                if (!Conected)
                {
                    Disconnect();
                    return recordList;
                }
                if (!axSBXPC1.EnableDevice(_gMachineNumber, -1)) return null;
                bool isSuccess = axSBXPC1.ReadAllGLogData(_gMachineNumber);

                if (deleteAfter) axSBXPC1.EmptyGeneralLogData(_gMachineNumber);
                int i = 1;
                while (true)
                {
                    // An exception in one iteration is logged with the counter and the loop
                    // carries on. For example, new DateTime with a month of 13 throws
                    // ArgumentOutOfRangeException before i++, so the counter advances only after a
                    // successful add.
                    try
                    {
                        isSuccess = axSBXPC1.GetAllGLogData(_gMachineNumber,
                       ref vEnrollNumber,
                       ref vManipulation,
                       ref vInOutMod,
                       ref vIsValid,
                       ref vYear,
                       ref vMonth,
                       ref vDayTime,
                       ref vHourTime,
                       ref vMinTime,
                       ref vSecondTime);
                        if (!isSuccess) return recordList;
                            recordList.Add(new RecordAllDevice(ContextGuid,
                                vManipulation,
                                vInOutMod,
                                0,
                                (short)vIsValid,
                                0,
                                new DateTime(vYear, vMonth, vDayTime, vHourTime, vMinTime, vSecondTime),
                                Guid.NewGuid()));
                        i++;
                        // Same 30000-record cap as GetLog. Here the user is also told in a message
                        // box to remove older entries from the terminal.
                        if (i > vMaxLogCount)
                        {
                            FMessageBox.Show("تعداد ترددهای روی دستگاه بیشتر از 30000 تردد شده است. بایستی ترددهای قدیمی تر را از روی دستگاه حذف نمائید");
                            break;
                        }
                    }
                    catch (Exception exc)
                    {
                        ErrorLogInstance.StartLog(exc, "GetLogOnPublic_while:i:" + i);
                    }
                }
            }
            catch (Exception exc)
            {
                ErrorLogInstance.StartLog(exc);
            }

            return recordList;
        }

        /// <summary>
        /// Same structure and return rules as GetAllLogOnPublic, but it loads with
        /// ReadGeneralLogData and fetches with GetGeneralLogData. Reaching the 30000 cap ends the
        /// loop without a message box.
        /// </summary>
        public List<RecordAllDevice> GetNewLogOnPublic(bool deleteAfter)
        {
            int vMaxLogCount = 30000;
            int vEnrollNumber = 0;
            int vManipulation = 0;
            int vInOutMod = 0;
            int vIsValid = 0;
            int vYear = 1900;
            int vMonth = 1;
            int vDayTime = 1;
            int vHourTime = 0;
            int vMinTime = 0;
            int vSecondTime = 0;
            List<RecordAllDevice> recordList = new List<RecordAllDevice>();
            try
            {
                if (!Conected)
                {
                    Disconnect();
                    return recordList;
                }
                if (!axSBXPC1.EnableDevice(_gMachineNumber, -1)) return null;
                bool isSuccess = axSBXPC1.ReadGeneralLogData(_gMachineNumber);

                if (deleteAfter) axSBXPC1.EmptyGeneralLogData(_gMachineNumber);
                int i = 1;
                while (true)
                {
                    try
                    {
                        isSuccess = axSBXPC1.GetGeneralLogData(_gMachineNumber,
                        ref vEnrollNumber,
                        ref vManipulation,
                        ref vInOutMod,
                        ref vIsValid,
                        ref vYear,
                        ref vMonth,
                        ref vDayTime,
                        ref vHourTime,
                        ref vMinTime,
                        ref vSecondTime);
                        if (!isSuccess) return recordList;
                        if (isSuccess)
                                recordList.Add(new RecordAllDevice(ContextGuid,
                                    vManipulation,
                                    vInOutMod,
                                    0,
                                    (short)vIsValid,
                                    0,
                                    new DateTime(vYear, vMonth, vDayTime, vHourTime, vMinTime, vSecondTime),
                                    Guid.NewGuid()));
                        i++;
                        if (i > vMaxLogCount)
                        {
                            break;
                        }
                    }
                    catch (Exception exc)
                    {
                        // Logged with the counter, after which the loop continues with the next
                        // fetch.
                        ErrorLogInstance.StartLog(exc, "GetNewLogOnPublic_while:i:" + i);
                    }
                }
            }
            catch (Exception exc)
            {
                ErrorLogInstance.StartLog(exc);
            }

            return recordList;
        }
        #endregion
        /// <summary>
        /// Returns the flag after the attempt: false after a normal disconnect. If the control
        /// throws, Conected keeps its old value; for example, a connected instance whose Disconnect
        /// call throws returns true.
        /// </summary>
        public bool Disconnect()
        {
            try
            {
                axSBXPC1.Disconnect();
                Conected = false;
            }
            catch (Exception ex)
            {
                ErrorLogInstance.StartLog(ex);
            }
            return Conected;
        }
        /// <summary>
        /// Works from the connection made in the constructor. When connected, it reads the whole
        /// log without deleting as a live check, discards the result and disconnects, so the
        /// instance is disconnected afterwards in every path. If the try body throws, Disconnect
        /// runs twice. The method then returns false only if the first of those calls throws, and
        /// true otherwise.
        /// </summary>
        public bool TestConnection()
        {
            try
            {
                if (!Conected)
                {
                    Disconnect();
                    return false;
                }
                else
                {
                    GetLog(false);
                    Disconnect();
                    return true;
                }
            }
            catch
            {
                try
                {
                    Disconnect();
                }
                catch (Exception ex)
                {
                    ErrorLogInstance.StartLog(ex);
                    return false;
                }

                try
                {
                    Disconnect();
                }
                catch (Exception exc)
                {
                    ErrorLogInstance.StartLog(exc);
                }

                return true;
            }
        }
        /// <summary>
        /// Passes the components of pDateTime unchanged, with no time-zone conversion, no
        /// EnableDevice bracket and no Conected check. The control's result is returned.
        /// </summary>
        public bool SetDateTime(DateTime pDateTime)
        {
            return axSBXPC1.SetDeviceTime1(_gMachineNumber, pDateTime.Year, pDateTime.Month, pDateTime.Day, pDateTime.Hour, pDateTime.Minute, pDateTime.Second);
        }
        /// <summary>
        /// Walks every user ID on the terminal, fetches each one's record into the pinned buffer,
        /// and keeps only enroll numbers found in pEnrollList. The filter runs after the fetch, so
        /// every user's data is still read. A null pEnrollList makes Any throw
        /// ArgumentNullException, which is not caught here. Later exits call EnableDevice with 1,
        /// but the first early return does not, because enabling with 0 failed.
        /// </summary>
        public List<EnrollData> GetAllEnrollData(List<int> pEnrollList)
        {
            var gEnrollTable = new List<EnrollDataDet>();
            axSBXPC1.DotNET();
            int vEnrollNumber = 0;
            int vDeviceNumber = 0;
            int vSize = 0;
            int vPrivilege = 0;
            int vIsEnabled = 0;
            int vErrorCode = 0;
            int nPassword = 1;
            bool nRet = axSBXPC1.EnableDevice(_gMachineNumber, 0);
            if (nRet == false)
            {
                return EnrollData.ConvertEnrollDatas(gEnrollTable);
            }
            {
                // Loads the user list into the control; GetAllUserID then yields one user per
                // call.
                nRet = axSBXPC1.ReadAllUserID(_gMachineNumber);
            }
            if (nRet == false)
            {
                axSBXPC1.GetLastError(ref vErrorCode);
                axSBXPC1.EnableDevice(_gMachineNumber, 1);

                return EnrollData.ConvertEnrollDatas(gEnrollTable);
            }

            while (true)
            {
                nRet = axSBXPC1.GetAllUserID(_gMachineNumber, ref vEnrollNumber, ref vDeviceNumber, ref vSize, ref vPrivilege, ref vIsEnabled);

                if (nRet == false)
                {
                    break;
                }
                // Pins the int buffer so the collector cannot move it while its address is handed
                // to the control as an int. IntPtr.ToInt32 throws OverflowException for an address
                // wider than 32 bits.
                GCHandle gch = GCHandle.Alloc(_gTemplngEnrollData, GCHandleType.Pinned);
                IntPtr gptrMem = gch.AddrOfPinnedObject();
                int nTemp = gptrMem.ToInt32();
                // Records whose vSize is 50 or more are skipped before any data is read. The
                // handle is freed first so no pinned handle remains.
                if (vSize >= 50)
                {
                    gch.Free();
                    continue;
                }

                nRet = axSBXPC1.GetEnrollData1(_gMachineNumber, vEnrollNumber, vSize, ref vPrivilege, ref nTemp, ref nPassword);
                // Unpinned straight after the control call; the conversion below reads the array
                // only from managed code.
                gch.Free();
                if (nRet == false)
                {
                    axSBXPC1.GetLastError(ref vErrorCode);
                    // Shows a native Yes/No box with the error text, so this path needs an
                    // interactive desktop. Yes moves on to the next user; No restores EnableDevice
                    // with 1 and returns the records collected so far.
                    int aResult = SBXPCSampleCSharp.util.MessageBox(new IntPtr(0), SBXPCSampleCSharp.util.ErrorPrint(vErrorCode) + ": Continue ?", "GetEnrollData", SBXPCSampleCSharp.util.MB_YESNO);
                    if (aResult == SBXPCSampleCSharp.util.IDYES)
                        continue;
                    else if (aResult == SBXPCSampleCSharp.util.IDNO)
                    {
                        axSBXPC1.EnableDevice(_gMachineNumber, 1);

                        return EnrollData.ConvertEnrollDatas(gEnrollTable);
                    }
                }
                var isSelected = pEnrollList.Any(q => q.Equals(vEnrollNumber));

                if (isSelected)
                {
                    var gEnrollData = new EnrollDataDet
                    {
                        EnrollNo = vEnrollNumber,
                        DeviceNo = (short)vDeviceNumber,
                        apnBackupNumbar = vSize,
                        MachinPrivilage = vPrivilege,
                        Enabled = 0
                    };
                    // vSize is the record type. Types 10, 11 and 15 keep only the password. Type
                    // 17 converts 6917 ints, and every other type converts 354 ints.
                    switch (vSize)
                    {
                        case 10:
                        case 11:
                        case 15:
                            gEnrollData.Password = nPassword;
                            break;
                        // Packs each int as a flag byte (1 for non-negative, 0 for negative) plus
                        // four magnitude bytes, high first. For example, -300 becomes 0,0,0,1,44
                        // because 300 = 1·256 + 44. 70000 becomes 1,0,1,17,112, since 70000 =
                        // 65536 + 17·256 + 112. Math.Abs writes the magnitude back into the shared
                        // int buffer and throws OverflowException for int.MinValue.
                        case 17://face
                            {
                                gEnrollData.Password = 0;
                                for (var i = 0; i < DATASIZE_FACE; i++)
                                {
                                    _gbytEnrollData[i * 5] = 1;
                                    if (_gTemplngEnrollData[i] < 0)
                                    {
                                        _gbytEnrollData[i * 5] = 0;
                                        _gTemplngEnrollData[i] = Math.Abs(_gTemplngEnrollData[i]);
                                    }

                                    _gbytEnrollData[i * 5 + 1] = (byte)(_gTemplngEnrollData[i] / 256 / 256 / 256);
                                    _gbytEnrollData[i * 5 + 2] = (byte)(_gTemplngEnrollData[i] / 256 / 256 % 256);
                                    _gbytEnrollData[i * 5 + 3] = (byte)(_gTemplngEnrollData[i] / 256 % 256);
                                    _gbytEnrollData[i * 5 + 4] = (byte)(_gTemplngEnrollData[i] % 256);
                                }

                                // Gives the record its own copy, because _gbytEnrollData is
                                // overwritten by the next record.
                                var bytedata = new byte[34585];
                                for (var i = 0; i < 34585; i++)
                                    bytedata[i] = _gbytEnrollData[i];
                                gEnrollData.EnrollData = bytedata.ToList();
                                break;
                            }
                        default:
                            {
                                gEnrollData.Password = 0;
                                for (var i = 0; i < DATASIZE; i++)
                                {
                                    _gbytEnrollData[i * 5] = 1;
                                    if (_gTemplngEnrollData[i] < 0)
                                    {
                                        _gbytEnrollData[i * 5] = 0;
                                        _gTemplngEnrollData[i] = Math.Abs(_gTemplngEnrollData[i]);
                                    }

                                    _gbytEnrollData[i * 5 + 1] = (byte)(_gTemplngEnrollData[i] / 256 / 256 / 256);
                                    _gbytEnrollData[i * 5 + 2] = (byte)(_gTemplngEnrollData[i] / 256 / 256 % 256);
                                    _gbytEnrollData[i * 5 + 3] = (byte)(_gTemplngEnrollData[i] / 256 % 256);
                                    _gbytEnrollData[i * 5 + 4] = (byte)(_gTemplngEnrollData[i] % 256);
                                }

                                // 1770 = 354 × 5, exactly the bytes written by the loop above.
                                var bytedata = new byte[1770];
                                for (var i = 0; i < 1770; i++)
                                    bytedata[i] = _gbytEnrollData[i];
                                gEnrollData.EnrollData = bytedata.ToList();
                                break;
                            }
                    }

                    gEnrollTable.Add(gEnrollData);
                }
            }
            // Reached when GetAllUserID returns false, which ends the walk.
            axSBXPC1.EnableDevice(_gMachineNumber, 1);
            return EnrollData.ConvertEnrollDatas(gEnrollTable);
        }

        /// <summary>
        /// Reverses the packing of GetAllEnrollData and writes each record with SetEnrollData1. It
        /// stops at the first failure, then restores EnableDevice with 1 and returns the last
        /// result. An empty list returns true if EnableDevice with 0 succeeded. Type-17 items need
        /// at least 34585 bytes and types below 10 need 1770. Shorter data makes the indexing throw
        /// IndexOutOfRangeException, which is not caught here.
        /// </summary>
        public bool PutAllEnrollData(List<EnrollData> pEnrollList)
        {
            bool aRet = axSBXPC1.EnableDevice(_gMachineNumber, 0);
            axSBXPC1.DotNET();
            if (aRet == false)
                return false;
            var i = 0;
            var gEnrollTable = EnrollData.ConvertEnrollDataToDets(pEnrollList);
            foreach (var item in gEnrollTable)
            {
                i = i + 1;
                byte[] data;
                // Rebuilds each int from its 5 bytes. For example, 0,0,0,1,44 gives 1·256 + 44 =
                // 300, and the 0 flag makes it -300.
                if (item.apnBackupNumbar == 17)
                {
                    data = item.EnrollData.ToArray();
                    for (var j = 0; j < DATASIZE_FACE; j++)
                    {
                        _gTemplngEnrollData[j] = data[j * 5 + 1];
                        _gTemplngEnrollData[j] = _gTemplngEnrollData[j] * 256 + data[j * 5 + 2];
                        _gTemplngEnrollData[j] = _gTemplngEnrollData[j] * 256 + data[j * 5 + 3];
                        _gTemplngEnrollData[j] = _gTemplngEnrollData[j] * 256 + data[j * 5 + 4];
                        if (data[j * 5] == 0)
                            _gTemplngEnrollData[j] = 0 - _gTemplngEnrollData[j];
                    }
                }
                else if (item.apnBackupNumbar < 10)
                {
                    data = item.EnrollData.ToArray();
                    for (var j = 0; j < DATASIZE; j++)
                    {
                        _gTemplngEnrollData[j] = data[j * 5 + 1];
                        _gTemplngEnrollData[j] = _gTemplngEnrollData[j] * 256 + data[j * 5 + 2];
                        _gTemplngEnrollData[j] = _gTemplngEnrollData[j] * 256 + data[j * 5 + 3];
                        _gTemplngEnrollData[j] = _gTemplngEnrollData[j] * 256 + data[j * 5 + 4];
                        if (data[j * 5] == 0)
                            _gTemplngEnrollData[j] = 0 - _gTemplngEnrollData[j];
                    }
                }


                // Other types (10, 11, 15 and above 10 except 17) do not refill the buffer. The
                // pinned address still goes to the control, and the password argument carries
                // their value.
                GCHandle gch = GCHandle.Alloc(_gTemplngEnrollData, GCHandleType.Pinned);
                IntPtr gptrMem = gch.AddrOfPinnedObject();
                int nTemp = gptrMem.ToInt32();

                var vSize = item.apnBackupNumbar;
                // Types 0 to 9 are sent with 20 added, so type 3 goes out as 23. Other types are
                // sent unchanged.
                if (vSize >= 0 && vSize <= 9)
                    vSize = vSize + 20;

                aRet = axSBXPC1.SetEnrollData1(_gMachineNumber, item.EnrollNo, vSize, item.MachinPrivilage, ref nTemp, item.Password);
                gch.Free();
                if (aRet == false)
                {
                    break;
                }
            }
            axSBXPC1.EnableDevice(_gMachineNumber, 1);
            return aRet;
        }

        /// <summary>
        /// Empties enrollment data and, only if that succeeds, the super log as well. The result of
        /// the last call attempted is returned. EnableDevice with 1 runs on both outcomes once
        /// enabling with 0 has succeeded.
        /// </summary>
        public bool ClearEnrollData()
        {
            int vErrorCode = 0;
            axSBXPC1.DotNET();
            bool nRet = axSBXPC1.EnableDevice(_gMachineNumber, 0);
            if (nRet == false)
            {
                return false;
            }

            nRet = axSBXPC1.EmptyEnrollData(_gMachineNumber);
            if (nRet == false)
            {
                axSBXPC1.GetLastError(ref vErrorCode);
            }
            else
            {
                nRet = axSBXPC1.EmptySuperLogData(_gMachineNumber);
            }
            axSBXPC1.EnableDevice(_gMachineNumber, 1);
            return nRet;
        }
        /// <summary>
        /// Probes one user's records by type: 0 to 11, then 15 and 17. The jumps at 12 and 16 give
        /// 14 probes in all. Types where GetEnrollData1 fails are skipped. DeviceNo comes from
        /// _gMachineNumber. The value the control writes into vDeviceNumber is stored as
        /// MachinPrivilage, and the local carries over between probes. The conversion matches
        /// GetAllEnrollData.
        /// </summary>
        List<EnrollData> GetEnrollData(int enrollNo)
        {
            var gEnrollTable = new List<EnrollDataDet>();
            axSBXPC1.DotNET();
            int vDeviceNumber = 0;
            bool nRet = axSBXPC1.EnableDevice(_gMachineNumber, 0);
            if (nRet == false)
            {
                return EnrollData.ConvertEnrollDatas(gEnrollTable);
            }

            for (var i = 0; i < 18; i++)
            {
                // Skips 12 to 14 and 16; the loop condition i < 18 ends after 17.
                if (i == 12) i = 15;
                if (i == 16) i = 17;
                GCHandle gch = GCHandle.Alloc(_gTemplngEnrollData, GCHandleType.Pinned);
                IntPtr gptrMem = gch.AddrOfPinnedObject();
                var nPasswordOfEnroll = 0;
                int nTemp = gptrMem.ToInt32();
                nRet = axSBXPC1.GetEnrollData1(_gMachineNumber, enrollNo, i, ref vDeviceNumber, ref nTemp,
                    ref nPasswordOfEnroll);
                gch.Free();
                if (nRet == false)
                {
                    continue;
                }

                var gEnrollData = new EnrollDataDet
                {
                    EnrollNo = enrollNo,
                    DeviceNo = (short)_gMachineNumber,
                    apnBackupNumbar = i,
                    MachinPrivilage = vDeviceNumber,
                    Enabled = 0
                };
                switch (i)
                {
                    case 10:
                    case 11:
                    case 15:
                        {
                            gEnrollData.Password = nPasswordOfEnroll;
                            break;
                        }
                    case 17:
                        {
                            gEnrollData.Password = 0;
                            for (int j = 0; j < DATASIZE_FACE; j++)
                            {
                                _gbytEnrollData[j * 5] = 1;
                                if (_gTemplngEnrollData[j] < 0)
                                {
                                    _gbytEnrollData[j * 5] = 0;
                                    _gTemplngEnrollData[j] = Math.Abs(_gTemplngEnrollData[j]);
                                }

                                _gbytEnrollData[j * 5 + 1] = (byte)(_gTemplngEnrollData[j] / 256 / 256 / 256);
                                _gbytEnrollData[j * 5 + 2] = (byte)(_gTemplngEnrollData[j] / 256 / 256 % 256);
                                _gbytEnrollData[j * 5 + 3] = (byte)(_gTemplngEnrollData[j] / 256 % 256);
                                _gbytEnrollData[j * 5 + 4] = (byte)(_gTemplngEnrollData[j] % 256);
                            }
                            var bytedata = new byte[34585];
                            for (var j = 0; j < 34585; j++)
                                bytedata[j] = _gbytEnrollData[j];
                            gEnrollData.EnrollData = bytedata.ToList();
                            break;
                        }
                    default:
                        {
                            gEnrollData.Password = 0;
                            for (int j = 0; j < DATASIZE; j++)
                            {
                                _gbytEnrollData[j * 5] = 1;
                                if (_gTemplngEnrollData[j] < 0)
                                {
                                    _gbytEnrollData[j * 5] = 0;
                                    _gTemplngEnrollData[j] = Math.Abs(_gTemplngEnrollData[j]);
                                }

                                _gbytEnrollData[j * 5 + 1] = (byte)(_gTemplngEnrollData[j] / 256 / 256 / 256);
                                _gbytEnrollData[j * 5 + 2] = (byte)(_gTemplngEnrollData[j] / 256 / 256 % 256);
                                _gbytEnrollData[j * 5 + 3] = (byte)(_gTemplngEnrollData[j] / 256 % 256);
                                _gbytEnrollData[j * 5 + 4] = (byte)(_gTemplngEnrollData[j] % 256);
                            }
                            var bytedata = new byte[1770];
                            for (var j = 0; j < 1770; j++)
                                bytedata[j] = _gbytEnrollData[j];
                            gEnrollData.EnrollData = bytedata.ToList();
                            break;
                        }
                }

                gEnrollTable.Add(gEnrollData);
            }
            axSBXPC1.EnableDevice(_gMachineNumber, 1);
            return EnrollData.ConvertEnrollDatas(gEnrollTable);
        }

        #endregion
        #region Designer
        /// <summary>
        /// components is never assigned in InitializeComponent. The control itself sits in Controls
        /// and is disposed with the form by base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the ActiveX host and restores its state from the form's resources under
        /// "axSBXPC1.OcxState". Both constructors call this before any control call, since axSBXPC1
        /// is null until it runs.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmEbio));
            this.axSBXPC1 = new AxSBXPC();
            ((System.ComponentModel.ISupportInitialize)(this.axSBXPC1)).BeginInit();
            this.SuspendLayout();
            // 
            // axSBXPC1
            // 
            this.axSBXPC1.Enabled = true;
            this.axSBXPC1.Location = new System.Drawing.Point(12, 211);
            this.axSBXPC1.Name = "axSBXPC1";
            this.axSBXPC1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axSBXPC1.OcxState")));
            this.axSBXPC1.Size = new System.Drawing.Size(100, 50);
            this.axSBXPC1.TabIndex = 0;
            // 
            // FrmEbio
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.Controls.Add(this.axSBXPC1);
            this.Name = "Ebio";
            this.Text = "Ebio";
            ((System.ComponentModel.ISupportInitialize)(this.axSBXPC1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
