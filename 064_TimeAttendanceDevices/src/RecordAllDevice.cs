/*
 * Turns the punch records of several device families (the Riss Record, the ZDC2911 record,
 * ZkRecord, CLSLOG and the DynamicSybenix batch and monitoring logs) into DeviceLogOnPerson
 * objects that carry the same contextGuid. Each static GetAllFrom method walks its input list and
 * copies the person number, device number, time and in/out fields into a new object. Failures go
 * to WebErrorLog and are not thrown to the caller. The Riss, ZDC2911 and CLSLOG converters stop at
 * the first failing record. The Zk and DynamicSybenix converters skip only the failing record. The
 * real-time converter returns null when it fails.
 */
using PacketParser.Attendance.Entities;
using PacketParser.Entities;

using Riss.Devices;
using System;
using System.Collections.Generic;
using Serilog;
using TimeAttendanceDevices.IxvaTec;
using static TimeAttendanceDevices.IxvaTec.DynamicSybenixInfo;


namespace TimeAttendanceDevices
{
    [Serializable]

    public class RecordAllDevice : DeviceLogOnPerson
    {
        /// <summary>
        /// One punch as the older readers (the FK and Witeasy terminals, the SBXPC control, the Ebio terminal server)
        /// make it and BulkData stores it (table RecordAllDevice). The names are that record's; its callers give the
        /// person's number on the device second and the device's number third, the verify mode in PeriodId and the
        /// in/out kind in iScanKind.
        /// </summary>
        public RecordAllDevice(string contextGuid, int DeviceId, int EmployeeCode, int PeriodId, short iScanKind, int periodKindId, DateTime NewDateTime, Guid id)
            : base(contextGuid)
        {
            Guid = id;
            PersonNo = DeviceId;
            DeviceNo = EmployeeCode;
            VerifyMode = PeriodId.ToString();
            // The scan kind fills both IoMode and IdTraffic.
            IoMode = iScanKind;
            IdTraffic = iScanKind;
            DateTimeLogM = NewDateTime;
        }

        public static List<DeviceLogOnPerson> GetAllFromRiss(string contextGuid, List<Record> plst)
        {
            List<DeviceLogOnPerson> deviceLogOnPersonList = new();
            try
            {
                // The try wraps the whole loop, so an exception stops the conversion and the
                // records built up to that point are still returned.
                foreach (Record record in plst)
                {
                    DeviceLogOnPerson deviceLogOnPerson = new(contextGuid)
                    {
                        DeviceNo = record.DN,
                        DateTimeLogM = record.Clock,
                        IdTraffic = record.Verify,
                        IoMode = record.MDIN,
                        PersonNo = record.DIN,
                    };
                    deviceLogOnPersonList.Add(deviceLogOnPerson);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return deviceLogOnPersonList;
        }
        public static List<DeviceLogOnPerson> GetAllFromZdc2911(string contextGuid, List<ZDC2911.Records> plst)
        {
            List<DeviceLogOnPerson> deviceLogOnPersonList = new();
            try
            {
                // Copies the fields exactly as GetAllFromRiss does, but for the ZDC2911 record
                // type.
                foreach (ZDC2911.Records record in plst)
                {
                    DeviceLogOnPerson deviceLogOnPerson = new(contextGuid)
                    {
                        DeviceNo = record.DN,
                        DateTimeLogM = record.Clock,
                        IdTraffic = record.Verify,
                        IoMode = record.MDIN,
                        PersonNo = record.DIN,
                    };
                    deviceLogOnPersonList.Add(deviceLogOnPerson);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return deviceLogOnPersonList;
        }
        public static List<DeviceLogOnPerson>GetAllFromZk(string contextGuid, List<ZkRecord> plst)
        {
            List<DeviceLogOnPerson> deviceLogOnPersonList = new();
            try
            {
                    foreach (ZkRecord record in plst)
                    {
                        // Each record has its own try. An sdwEnrollNumber that int.Parse rejects
                        // (empty, with non-digits or too large) is logged and skips only that
                        // record. IoMode is left unset here, and the in/out mode goes only into
                        // IdTraffic.
                        try
                        {
                        DeviceLogOnPerson deviceLogOnPerson = new(contextGuid)
                        {
                            PersonNo = int.Parse(record.sdwEnrollNumber), 
                            DeviceNo = record.iMachineNumber, 
                            DateTimeLogM = record.DateM,
                            IdTraffic = record.idwInOutMode
                        };
                        deviceLogOnPersonList.Add(deviceLogOnPerson);
                        }
                        catch (Exception recordEx)
                        {
                            WebErrorLog.ErrorLogInstance.StartLog(recordEx);
                        }
                    }
           
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return deviceLogOnPersonList;
        }
        public static List<DeviceLogOnPerson>  GetAllFromClslog(string contextGuid, List<CLSLOG> plst)//DeviceType= CLSLOG
        {
            List<DeviceLogOnPerson> deviceLogOnPersonList = new();
            try
            {
                foreach (CLSLOG _record in plst)
                {
                    // The CLSLOG Mode fills both IoMode and IdTraffic.
                    DeviceLogOnPerson deviceLogOnPerson = new(contextGuid)
                    {
                        PersonNo = _record.PersonNo,
                        DeviceNo = _record.TerminalNo,
                        IoMode = _record.Mode,
                        IdTraffic = _record.Mode,
                        DateTimeLogM = _record.DateM
                    };

                    deviceLogOnPersonList.Add(deviceLogOnPerson);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return deviceLogOnPersonList;
        }
        public static List<DeviceLogOnPerson> GetAllFromDynamicSybenix(string contextGuid, List<DynamicSybenixInfo.Logs> plst, int deviceNo)
        {
            var deviceLogOnPersonList = new List<DeviceLogOnPerson>();
            try
            {
                foreach (Logs _record in plst)
                {
                    try
                    {
                    int PersonNoK = int.Parse(_record.userId);
                    // The time text is read by position: characters 0–3 as year, 4–5 as month, 6–7
                    // as day, 8–9 as hour and 10–11 as minute. These are joined as "yyyy/MM/dd
                    // HH:mm", and anything after the twelfth character, such as seconds, is
                    // dropped. A shorter string throws, and the record is skipped. DateTime.Parse
                    // reads the result with the current culture.
                    var macTime = _record.time.Substring(0, 4) + "/" + _record.time.Substring(4, 2) + "/" + _record.time.Substring(6, 2) + " " +
                        _record.time.Substring(8, 2) + ":" + _record.time.Substring(10, 2);
                    DateTime LogDTK = DateTime.Parse(macTime);
                    // The traffic mode is 1 when inOut is null. "in" and "out", in any letter
                    // case, give 1 and 2, and other text is parsed as a short. If that parse
                    // fails, the error is logged, 1 is kept and the record is still added.
                    int traficMode = 1;
                    if (_record.inOut != null)
                    {
                        switch (_record.inOut.ToLower())
                        {
                            case "in":
                                traficMode = 1;
                                break;
                            case "out":
                                traficMode = 2;
                                break;
                            default:
                                try
                                {
                                    traficMode = short.Parse(_record.inOut);
                                }
                                catch(Exception o)
                                {
                                    Log.Error(o, "terafic mode is :" + _record.inOut);
                                }
                                break;
                        }
                    }


                    // Every record takes the deviceNo passed by the caller, and IoMode is not set.
                    DeviceLogOnPerson deviceLogOnPerson = new (contextGuid){
                        PersonNo = PersonNoK,
                        DeviceNo = deviceNo,
                        DateTimeLogM = LogDTK,
                        IdTraffic = (short)traficMode
                    };
                    deviceLogOnPersonList.Add(deviceLogOnPerson);
                    }
                    catch (Exception recordEx)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(recordEx);
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return deviceLogOnPersonList;
        }
        public static DeviceLogOnPerson GetFromDynamicSybenixRealTime(string contextGuid, DynamicSybenixInfo.MonitoringLogs log)
        {
            try
            {
                // Reads userId and the time text the same way as GetAllFromDynamicSybenix.
                int PersonNoK = int.Parse(log.userId);
                var macTime = log.time.Substring(0, 4) + "/" + log.time.Substring(4, 2) + "/" + log.time.Substring(6, 2) + " " +
                    log.time.Substring(8, 2) + ":" + log.time.Substring(10, 2);
                DateTime LogDTK = DateTime.Parse(macTime);
                int traficMode = 1;

                // Unlike the batch method, inOut is parsed only as a number. Text such as "in"
                // throws, and the whole log goes to the catch.
                if (log.inOut != null)
                    traficMode = short.Parse(log.inOut);


                // DeviceNo is not set here, and IoMode is copied from the log's ioMode.
                return new DeviceLogOnPerson (contextGuid){
                    PersonNo = PersonNoK,
                    DateTimeLogM = LogDTK,
                    IdTraffic = (short)traficMode,
                    IoMode = log.ioMode,
                };
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            // After logging any failure the method returns null, so callers must check for null
            // before using the result.
            return null;
        }
    }
}
