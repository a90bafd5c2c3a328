/*
 * Tracks login results per IP in a shared in-memory list and can also store a login-history row
 * through the data-access object it is given. SaveAsync adds an entry to the list unless the IP is
 * in a fixed exempt set or the result is IpRestricted. It then logs the event and, if a
 * data-access object was passed, writes a history row. FailedLoginCount first runs the expiry
 * check and then counts the entries for one IP. Both methods use the list only while holding
 * LstLock.
 */
namespace PacketParser.Assistance
{
    using PacketParser.Entities;
    using PacketParser.BusinessLayer;

    using Server.Core;

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Threading.Tasks;


    public class LoginMonitor
    {
        /// <summary>
        /// IPs listed here are never added to the list, so FailedLoginCount always returns 0 for
        /// them.
        /// </summary>
        private static HashSet<string> WhiteListIp = new HashSet<string> { "203.0.113.1", "203.0.113.2", "203.0.113.3", "203.0.113.4" };
        public string Ip { get; set; }
        private DateTime DateEvent { get; set; }
        public EnLoginResult LoginStatus { get; private set; }
        /// <summary>
        /// Entries are added in call order, so the expiry check treats index 0 as the oldest entry.
        /// </summary>
        public static List<LoginMonitor> LstLoginMonitor = new List<LoginMonitor>();
        private static readonly object LstLock = new object();
        public static Task<ReturnedSaveFuncInfo> SaveAsync(string ip, string userName, string password, EnLoginResult FailedType, IDalClientLoginHistory dal, string desc = ""  )
        {
            ReturnedSaveFuncInfo ReturnInfo = new ReturnedSaveFuncInfo();
            try
            {
                // The entry is built for every call but is kept only if the filter below lets it
                // through.
                LoginMonitor logMonit = new LoginMonitor { Ip = ip, DateEvent = DateTime.Now, LoginStatus = FailedType };
                if (!WhiteListIp.Contains(ip) && FailedType != EnLoginResult.IpRestricted)
                {
                    lock (LstLock)
                    {
                        LstLoginMonitor.Add(logMonit);
                        // When the 5001st entry is added, the whole list is cleared, so the count
                        // for every IP goes back to zero.
                        if (LstLoginMonitor.Count > 5000)
                        {
                            WebErrorLog.Instance.StartLog(string.Format("count of LogMonit for ip is exceeded! LstLoginMonitor.Count:{0}",
                                                           LstLoginMonitor.Count));
                            LstLoginMonitor.Clear();
                        }
                    }
                }


                // This log line is written on every call, even when the filter above skipped the
                // entry.
                WebErrorLog.Instance.StartLog(string.Format("New ip blocked! Id:{0}/userName{1}/failType:{2}/Desc:{3}", ip, userName, FailedType,desc));

                // Passing a null data-access object records the attempt in memory only.
                if (dal != null)
                {
                    ClientLoginHistory history = new ClientLoginHistory
                    {
                        Ip = ip,
                        Pass = "",
                        DisconnectDescription = "rest login resul: "+ Utilities.GetDisplay(FailedType)+"  desc:" + desc,
                        Source = ENSource.Rest,
                        Username = userName,

                        AndroidIme = 0,
                        ClientVersion = "",
                        ConnectionUniqueId = "",
                        CpuSerial = "",
                        CusGuid = Guid.Empty,
                        CusPass = "",
                        CusUserName = "",
                        DbGuid = Guid.Empty,
                        DepId = 0,
                        DisconnectDateM = null,
                        HashId = 0,
                        LoginDateM = DateTime.Now
                    };
                    dal.InsertLogAsync(history, 10);
                }


            }
            catch (Exception exc)
            {
                WebErrorLog.Instance.StartLog(exc);
                // Errors are returned inside the result and not thrown, so the caller always gets
                // a completed task.
                ReturnInfo.AddReturnedValue(exc);
            }
            return Task.FromResult(ReturnInfo);
        }
        /// <summary>
        /// The caller must hold LstLock. Expiry is all or nothing: if the entry at index 0 was
        /// added 16 minutes ago, the whole list is replaced, including an entry added one minute
        /// ago.
        /// </summary>
        private static ReturnedSaveFuncInfo CheckLostExpireTime()
        {
            ReturnedSaveFuncInfoWithValue<LoginMonitor> ReturnInfo = new ReturnedSaveFuncInfoWithValue<LoginMonitor>();
            try
            {
                if (LstLoginMonitor == null || LstLoginMonitor.Count <= 0)
                    return ReturnInfo;

                DateTime logTime = LstLoginMonitor[0].DateEvent;

                if ((DateTime.Now - logTime).TotalMinutes > 15)
                {
                    LstLoginMonitor = new List<LoginMonitor>();
                }

            }
            catch (Exception exc)
            {
                WebErrorLog.Instance.StartLog(exc);
                ReturnInfo.AddReturnedValue(exc);

            }
            return ReturnInfo;
        }


        /// <summary>
        /// Returns how many entries this IP has in the current window, or 0 if the list is empty or
        /// an error occurs.
        /// </summary>
        public static int FailedLoginCount(string ip)
        {
            try
            {
                lock (LstLock)
                {
                    if (LstLoginMonitor != null && LstLoginMonitor.Count > 0)
                    {
                        // The expiry check runs first, so a list that has expired is replaced by
                        // an empty one and the count below is 0.
                        CheckLostExpireTime();
                        return LstLoginMonitor.Count(p => p.Ip == ip);
                    }
                }

                return 0;
            }

            catch (Exception exc)
            {
                WebErrorLog.Instance.StartLog(exc);
                return 0;
            }
        }
    }
}
