/*
 * Keeps a bounded in-memory list of recent device events that all callers share through static
 * state. Each save trims the oldest entries so that, afterwards, the queue holds at most
 * CountReportDevices entries. It then appends the new event, cancels the previous reload token,
 * and starts Utility.ReloadDgridReportDevicesAsync with a fresh token. GetEventMessages hands out
 * a copy, and reset drops the queue so the next save rebuilds it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PacketParser.Entities;
using System.Threading;

namespace TimeAttendanceDAL.Utility
{
    public class DeviceEventsEntity
    {
        public static CancellationTokenSource tokenLoad = new CancellationTokenSource();

        /// <summary>
        /// The capacity is read from the selected user's settings when the class is first used, so
        /// those settings must be available by then. A negative value would make the Queue
        /// constructor throw.
        /// </summary>
        private static Queue<DeviceEventsEntity> _eventsEntities = new Queue<DeviceEventsEntity>(Dal.User.UserAttendance.SelectedUser.UserSetting.CountReportDevices);

        public string termType { get; set; }

        public int DeviceNo { get; set; }

        public string serialNumber { get; set; }

        public string transactionID { get; set; }

        public DateTime logTime { get; set; }

        public DateTime ModifiedDate { get; set; }

        public Int64 userID { get; set; }

        public string LogType { get; set; }


        public static void SaveEventMessage(DeviceEventsEntity entity)
        {
            try
            {

                int countRow = Dal.User.UserAttendance.SelectedUser.UserSetting.CountReportDevices;

                if (_eventsEntities is null)
                    _eventsEntities = new Queue<DeviceEventsEntity>(countRow);

                // Dequeues until there is room for one more entry. With a limit of 5 and 5 queued,
                // one entry is removed; if the limit has dropped to 3 with 5 queued, three are
                // removed. With a limit of 0 and an empty queue, Dequeue throws and the catch logs
                // the error, so the entity is not stored.
                if (_eventsEntities != null && _eventsEntities.Count >= countRow)
                    while (_eventsEntities.Count >= countRow)
                        _eventsEntities.Dequeue();

                _eventsEntities.Enqueue(entity);

                //Cancels any previously-issued asynchronous tasks.
                tokenLoad?.Cancel();
                // Creates a new token.
                tokenLoad = new CancellationTokenSource();
                //Creates a thread-safe wrapper to use instead of the token itself.
                CancellationToken TokToken = tokenLoad.Token;
                //Launches asyncronouus task.
                Utility.ReloadDgridReportDevicesAsync(TokToken);

                
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, "", "SaveEventMessage");
            }
        }
        public static void SaveEventMessage(string terminalType
                                   , int deviceNo
                                   , string serialNumber
                                   , string transactionID
                                   , DateTime logTime
                                   , Int64 userID, string LogType)
        {
            try
            {
                // ModifiedDate is stamped with local time when the entity is built. The called
                // overload logs its own failures, so this catch covers building the entity.
                var entity = new DeviceEventsEntity()
                {
                    logTime = logTime,
                    DeviceNo = deviceNo,
                    userID = userID,
                    serialNumber = serialNumber,
                    termType = terminalType,
                    transactionID = transactionID,
                    LogType = LogType,
                    ModifiedDate = DateTime.Now
                };
                SaveEventMessage(entity);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, "", "SaveEventMessage");
            }
        }
        /// <summary>
        /// Converts the numeric transactionID with ToString and forwards the call to the string
        /// overload.
        /// </summary>
        public static void SaveEventMessage(string terminalType, int deviceNo, string serialNumber, int transactionID, DateTime logTime, Int64 userID, string LogType) =>
            SaveEventMessage(terminalType, deviceNo, serialNumber, transactionID.ToString(), logTime, userID, LogType);

        public static List<DeviceEventsEntity> GetEventMessages()
        {
            List<DeviceEventsEntity> data = new List<DeviceEventsEntity>();
            try
            {
                // ToList returns a copy, so later saves do not change what the caller received.
                // After reset, the null-conditional yields null, which replaces the empty list, so
                // callers can receive null.
                data = _eventsEntities?.ToList();
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, "", "GetEventMessages");
            }

            return data;
        }
        public static void reset()
        {
            // The next SaveEventMessage call recreates the queue using the limit in effect at that
            // time.
            _eventsEntities = null;
        }
    }
}
