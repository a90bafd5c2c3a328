using System;
using System.Collections.Generic;
using System.Threading;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDevices;

namespace TimeAttendanceDAL.Dal.DALNENORPerson
{
    /// <summary>
    /// The Person piece that declares what the other pieces share and no piece holds: the context a person was
    /// loaded in, its send status, the group name, device codes and enrolment data each loads once, and the
    /// person list that GetAllAsync keeps for a minute and the server send loop's cancel source.
    /// </summary>
    public partial class Person
    {
        public Person(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>The person of that id in the context (the program's when none is given), for its name.</summary>
        public Person(int id, string contextGuid) : this(string.IsNullOrEmpty(contextGuid) ? EntityCacheConfig.CacheInstance.ContextGuid : contextGuid)
        {
            Id = id;
            var person = System.Threading.Tasks.Task.Run(() => GetByPersonIdAsync(ContextGuid, id)).GetAwaiter().GetResult();
            Name = person?.Name ?? "";
            Family = person?.Family ?? "";
        }

        public string ContextGuid { get; }

        public ServerStatusForClient sentToServerStatus { get; set; }

        private string _groupName;
        private List<HardwareCodeCUSView> _hardWareCodes;
        private string _strEnrollDatas;
        private List<EnrollData> _enrollDataObj;

        private static List<Person> Persons;
        private static DateTime LastUpdateTime;
        private static CancellationTokenSource _sendPersonsTokenSource;
    }
}
