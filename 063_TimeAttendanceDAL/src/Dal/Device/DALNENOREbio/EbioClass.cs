/*
 * Connects to an attendance time clock through the AxSBXPC ActiveX control, reads its general log,
 * sets its clock and disconnects. The two-argument constructor creates the control and connects
 * over serial at once. The five-argument constructor only stores TCP/IP settings. GetGLogData then
 * runs STAOparation on an STA thread, which connects, reads the log, sets the device time and
 * stores the converted records in GLogData. GetLog and GetLogOnPublic share one read sequence:
 * EnableDevice, ReadAllGLogData, optional clearing, then repeated GetAllGLogData calls until one
 * returns false or 30,000 records are collected. _connect holds the connection result; Conected
 * reads it and Disconnect clears it.
 */
using AxSBXPCLib;
using PacketParser.Entities;
using System;
using TimeAttendanceDevices;
using TimeAttendanceDevices.DALNENOREbio;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace TimeAttendanceDAL.Dal.Device.DALNENOREbio
{
    /// <summary>  
    /// کلاس های مدلهای مختلف کارت ساعت ایزی لایا آر آر دستگاه 
    /// </summary> 
    public class EbioClass
    {
        /// <summary>
        /// Stays null until the serial constructor or STAOparation creates it; the five-argument
        /// constructor does not create it.
        /// </summary>
        private AxSBXPC axSBXPC1;
        /// <summary>
        /// Machine number passed as the first argument to every control call; both constructors
        /// overwrite the default of 1.
        /// </summary>
        private int _gMachineNumber = 1;
        private int _Password = 0;
        private string _IP = "";
        private int _Port = 0;
        /// <summary>
        /// Result of the last ConnectSerial or ConnectTcpip call, set to false by Disconnect;
        /// Conected only reports this flag and does not query the device.
        /// </summary>
        private bool _connect = false;
        /// <summary>
        /// رکوردهای نمایشی دستگاه
        /// </summary>  
        private List<RecordAllDevice> GLogData;
        /// <summary>
        /// Copied into every RecordAllDevice that GetLogOnPublic builds.
        /// </summary>
        public string ContextGuid { get; set; }

        #region Constructors

        /// <summary>  
        /// کلاس مشخصات دستگاه
        /// </summary>  
        /// <param name="contextGuid">
        /// شناسه
        /// </param>  
        /// <param name="DeviceNum">
        /// شماره دستگاه
        /// </param>  
        /// <param name="Password">رمز اتصال</param>  
        /// <param name="IP">آی پی</param>  
        /// <param name="Port">پورت</param>  
        public EbioClass(string contextGuid, int DeviceNum, int Password, string IP, int Port)
        {
            // Only stores settings; no control exists and no connection is made until STAOparation
            // runs.
            ContextGuid = contextGuid;
            _gMachineNumber = DeviceNum;
            _Password = Password;
            _IP = IP;
            _Port = Port;
        }

        /// <summary>  
        /// کلاس مشخصات دستگاه
        /// </summary>  
        /// <param name="contextGuid">
        /// شناسه
        /// </param>  
        /// <param name="DeviceNum">
        /// شماره دستگاه
        /// </param>  
        public EbioClass(string contextGuid, int DeviceNum)
        {
            ContextGuid = contextGuid;
            try
            {
                axSBXPC1 = new AxSBXPC();
                axSBXPC1.Enabled = true;
                _gMachineNumber = DeviceNum;
                // Serial connection with both extra arguments 0; the result feeds Conected.
                _connect = axSBXPC1.ConnectSerial(_gMachineNumber, 0, 0);
                // The returned records are discarded here.
                this.GetLog(false);
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex, ""); }
        }
        #endregion
        /// <summary>
        /// دریافت لاگ های دستگاه
        /// </summary>  
        /// <param name="DeleteAfter"></param>  
        /// <returns></returns>  
        public List<RecordEbio> GetLog(bool DeleteAfter)
        {
            // Upper bound on the read loop, so at most 30,000 records are returned per call.
            int nLastInOrOut = 30000;
            // Buffers filled by reference on each GetAllGLogData call; the 1900-01-01 values only
            // matter before the first successful read.
            int dwSEnrollNumber = 0;
            int nGMachineNumber = 0;
            int nVerifyMode = 0;
            int nInOutMode = 0;
            int nYear = 1900;
            int nMonth = 1;
            int nDay = 1;
            int nHour = 0;
            int nSecond = 0;
            int nMinute = 0;

            List<RecordEbio> ReturnedValue = new List<RecordEbio>();
            try
            {

                // A failed enable returns null, not an empty list, so callers must handle both
                // null and empty results.
                if (!axSBXPC1.EnableDevice(_gMachineNumber, -1)) return null;
                // The result is not checked; the first GetAllGLogData call overwrites IsLog.
                bool IsLog = axSBXPC1.ReadAllGLogData(_gMachineNumber);
                // Clearing is requested before any record has been fetched from the control.
                if (DeleteAfter) axSBXPC1.EmptyGeneralLogData(_gMachineNumber);

                // ix is advanced after each added record, so the 30,000th record makes ix 30001
                // and the loop breaks.
                int ix = 1;
                while (true)
                {
                    IsLog = axSBXPC1.GetAllGLogData(_gMachineNumber, ref dwSEnrollNumber, ref nGMachineNumber,
                                                   ref nVerifyMode, ref nInOutMode,
                                                   ref nYear, ref nMonth, ref nDay,
                                                   ref nHour, ref nMinute, ref nSecond);
                    // A false result is the normal end of the log and returns the records
                    // collected so far.
                    if (!IsLog) return ReturnedValue;
                    // Every record fetched is added, starting with the first.
                        ReturnedValue.Add(new RecordEbio(dwSEnrollNumber,
                                                     nGMachineNumber,
                                                     nVerifyMode,
                                                     nInOutMode,
                                                     nYear, nMonth, nDay,
                                                     nHour, nMinute, nSecond));
                    ix++;
                    if (ix > nLastInOrOut)
                    {
                        break;
                    }
                }

            }
            catch (Exception ex)
            {

                // Any exception, including a null control, is logged, and the records gathered up
                // to that point are returned.
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }
            return ReturnedValue;
        }

        /// <summary>
        /// دریافت لاگ های دستگاه
        /// </summary>  
        /// <param name="DeleteAfter"></param>  
        /// <returns></returns>  
        public List<RecordAllDevice> GetLogOnPublic(bool DeleteAfter)
        {
            int nLastInOrOut = 30000;
            int dwSEnrollNumber = 0;
            int nGMachineNumber = 0;
            int nVerifyMode = 0;
            int nInOutMode = 0;
            int nYear = 1900;
            int nMonth = 1;
            int nDay = 1;
            int nHour = 0;
            int nSecond = 0;
            int nMinute = 0;

            List<RecordAllDevice> ReturnedValue = new List<RecordAllDevice>();
            try
            {
                // Unlike GetLog, this method checks the cached connection flag first and returns
                // an empty list, not null, when it is false.
                if (!Conected)
                {
                    Disconnect();
                    return ReturnedValue;
                }
                if (!axSBXPC1.EnableDevice(_gMachineNumber, -1)) return null;
                bool IsLog = axSBXPC1.ReadAllGLogData(_gMachineNumber);
                if (DeleteAfter) axSBXPC1.EmptyGeneralLogData(_gMachineNumber);

                int ix = 1;
                while (true)
                {
                    // A failure on one record is logged with the current ix, and the loop goes on
                    // to the next GetAllGLogData call.
                    try
                    {
                        IsLog = axSBXPC1.GetAllGLogData(_gMachineNumber,

                                              ref dwSEnrollNumber, ref nGMachineNumber,
                                              ref nVerifyMode, ref nInOutMode,
                                              ref nYear, ref nMonth, ref nDay,
                                              ref nHour, ref nMinute, ref nSecond);
                        if (!IsLog) return ReturnedValue;
                            // Maps nGMachineNumber to DeviceId, nVerifyMode to EmployeeCode and
                            // nInOutMode to iScanKind as Int16, sets both period fields to 0 and
                            // gives each record a new Guid. An invalid date part makes the
                            // DateTime constructor throw, and the inner catch logs it.
                            ReturnedValue.Add(new RecordAllDevice(this.ContextGuid, DeviceId: nGMachineNumber,
                                                     EmployeeCode: nVerifyMode,
                                                     PeriodId: 0,
                                                     iScanKind: (Int16)nInOutMode,
                                                     periodKindId: 0,
                                                     NewDateTime: new DateTime(nYear, nMonth, nDay,
                                                     nHour, nMinute, nSecond), id: Guid.NewGuid()));
                        ix++;
                        if (ix > nLastInOrOut)
                        {
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(ex, "GetLogOnPublic_while:i:" + ix.ToString());


                    }
                }

            }
            catch (Exception ex)
            {

                WebErrorLog.ErrorLogInstance.StartLog(ex, "");

            }
            return ReturnedValue;
        }


        /// <summary>
        /// آیا دستگاه متصل است
        /// </summary>  
        public bool Conected
        {
            get
            {
                return _connect;
            }
        }

        /// <summary>
        /// قطع اتصال دستگاه
        /// </summary>  
        public bool Disconnect()
        {
            try
            {
                // If the control call throws, _connect keeps its old value and that value is
                // returned; after a successful call the method returns false.
                axSBXPC1.Disconnect();
                _connect = false;
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex, ""); }
            return _connect;
        }

        /// <summary>
        /// تست ارتباط با دستگاه
        /// </summary>  
        /// <returns></returns>  
        public bool TestConnection()
        {
            try
            {
                // When connected, one log read serves as a probe, after which the device is
                // disconnected and true is returned.
                if (!Conected)
                {
                    Disconnect();
                    return false;
                }
                this.GetLog(false);
                Disconnect();
                return true;
            }
            catch (Exception)
            {
                // On an exception, false is returned only if the first Disconnect retry also
                // throws; otherwise execution reaches the final return true.
                try
                {
                    Disconnect();
                }
                catch (Exception ex1) { WebErrorLog.ErrorLogInstance.StartLog(ex1, ""); return false; }
                try
                {
                    Disconnect();
                }
                catch (Exception ex2) { WebErrorLog.ErrorLogInstance.StartLog(ex2, ""); }
            }
            return true;
        }

        /// <summary>  تنظیم زمان دستگاه
        /// </summary>
        /// <param name="pDateTime">تاریخ و زمان</param>
        /// <returns></returns>
        public bool SetDateTime(DateTime pDateTime)
        {
            // Not wrapped in try, so control exceptions reach the caller; STAOparation catches
            // them.
            return axSBXPC1.SetDeviceTime1(_gMachineNumber, pDateTime.Year, pDateTime.Month, pDateTime.Day, pDateTime.Hour, pDateTime.Minute, pDateTime.Second);
        }


        /// <summary>
        /// این مته به سبب استفاده از قدرت ترد اس تی اس زده شده تا کنترل اکتیو ایکس برنامه مدیریت کارت ساعت بتواند در ثردی که از نوع اس تی آ هست بدرنامه ارتباط بزند
        /// </summary>
        public void STAOparation()
        {
            try
            {
                // Must run on an STA thread; CreateControl gives the ActiveX control a handle
                // before ConnectTcpip, which takes the IP by reference.
                axSBXPC1 = new AxSBXPC();
                axSBXPC1.Enabled = true;
                axSBXPC1.CreateControl();
                _connect = axSBXPC1.ConnectTcpip(_gMachineNumber, ref _IP, _Port, _Password);
                // GetLog(false) leaves the log in place, so GetLogOnPublic after the time set
                // reads the same records and stores them in GLogData.
                this.GetLog(false);
                SetDateTime(DateTime.Now);
                GLogData = GetLogOnPublic(false);
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex, ""); }
        }

        /// <summary>
        /// برای ایجاد ثرد اس تی اس و فراخوانی عملیاتی که در آن قرار هستش به دستگاه متصل شود
        /// </summary>  
        /// <returns></returns>  
        public List<RecordAllDevice> GetGLogData()
        {
            try
            {
                // Join blocks the caller until STAOparation has finished on the STA thread.
                Thread t = new Thread(STAOparation);
                t.SetApartmentState(ApartmentState.STA);
                t.Start();
                t.Join();
                while (t.IsAlive) { Application.DoEvents(); }
                // Null if STAOparation threw before assigning GLogData on the first call;
                // otherwise the last stored list.
                return GLogData;
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex, ""); }
            return null;
        }
    }

}
