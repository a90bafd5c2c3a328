using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities.Attendance;

namespace TimeAttendanceDAL.Dal.Taradod
{
    /// <summary>
    /// An hourly leave: a punch of the person stored with the leave's kind as its
    /// TypeTaradodVacationOrMission and its length in minutes as Duration.
    /// </summary>
    public partial class MorakhasiSaati
    {
        public int Duration { get; set; }

        /// <summary>A person's hourly leaves of one kind between two dates.</summary>
        public static async Task<List<MorakhasiSaati>> GetSpecificDataAsync(string contextGuid, int personId,
            DateTime dateFrom, DateTime dateTo, TypeTaradodEnumType type, CancellationToken token)
        {
            var punches = await LogOnPersonel.GetAllByPersonIdAsync(contextGuid, personId, dateFrom, dateTo, token);
            var leaves = punches.Where(p => p.TypeTaradodVacationOrMission == type).ToList();
            // The leave report lists each hourly leave by the person's name.
            var person = leaves.Count == 0 ? null : await DALNENORPerson.Person.GetByPersonIdAsync(contextGuid, personId, token);
            return leaves.Select(p => new MorakhasiSaati
                { Duration = p.Duration, DateFrom = p.DateTimeLogM, PersonID = p.PersonId, PersonFullName = person?.FullName }).ToList();
        }
    }
}
