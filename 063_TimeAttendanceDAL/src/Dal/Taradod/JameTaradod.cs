/*
 * Builds one person's attendance summary over a date range. GetAsync creates the object with the
 * context id, then LoadDataAsync loads the person, builds a TaradodFull for the range and copies
 * its counts and sums into these properties. The calendar date strings and the time texts are
 * computed on each read from the stored values, so they follow whatever LoadDataAsync set.
 */
using PacketParser;
using System;
using System.Data.SqlClient;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using static PacketParser.Entities.WebErrorLog;
using SmartAssembly.Attributes;

namespace TimeAttendanceDAL.Dal.Taradod
{
    [Serializable]
    [DoNotPruneType]
    public class JameTaradod
    {
        public string ContextGuid { get; set; }
        public int PersonId { get; set; } = 0;
        public string FullName { get; set; } = "";
        public int CountAll { get; set; } = 0;
        public int GheybatCount { get; set; } = 0;
        public DateTime DateM1 { get; set; } = DateTime.Now;
        public string DateSh1 => PacketParser.LanguageAndCalendar.Instance.CaltureCalender.MiladiToCalendar(DateM1);
        public DateTime DateM2 { get; set; } = DateTime.Now;
        public string DateSh2 => PacketParser.LanguageAndCalendar.Instance.CaltureCalender.MiladiToCalendar(DateM2);

        public int GheybatSum { get; set; } = 0;

        public string SumShiftTime { get; set; }

        public int KarkardCount { get; set; } = 0;

        public int KarkardSum { get; set; } = 0;

        public int ShiftCount { get; set; } = 0;
        public int ShiftSum { get; set; } = 0;

        public int EkCount { get; set; } = 0;

        public int EkSum { get; set; } = 0;
        /// <summary>
        /// The remainder of EkSum by 60 comes first and the quotient second, each padded to two
        /// digits; for example 135 gives "15 : 02".
        /// </summary>
        public string EkSumTime => (EkSum % 60).ToString().PadLeft(2, '0') + " : " + (EkSum / 60).ToString().PadLeft(2, '0');

        public int KkCount { get; set; } = 0;

        public int KkSum { get; set; } = 0;
        /// <summary>
        /// Same layout as EkSumTime, applied to KkSum; 75 gives "15 : 01".
        /// </summary>
        public string KkSumTime => (KkSum % 60).ToString().PadLeft(2, '0') + " : " + (KkSum / 60).ToString().PadLeft(2, '0');


        public int DayKari { get; set; }
        public int Taradodnaghes { get; set; }
        public int Vacationdaily { get; set; }
        public int KolShift { get; set; }

        /// <summary>
        /// ContextGuid is set before LoadDataAsync runs because the person and attendance lookups
        /// use it. LoadDataAsync swallows its own errors, so a failed load still returns an object
        /// holding the defaults or whatever was copied before the failure.
        /// </summary>
        public static async Task<JameTaradod> GetAsync(string contextGuid,int pid,DateTime d1,DateTime d2,CancellationToken token)
        {
            try
            {
                var ret = new JameTaradod {ContextGuid = contextGuid};
                await ret.LoadDataAsync(pid,d1,d2,token);
                return ret;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }
        async Task LoadDataAsync(int pid,DateTime d1,DateTime d2,CancellationToken token)
        {
            var sb=new StringBuilder();
            sb.AppendLine($"in {DateTime.Now} method loadData");
            try
            {
                var person = await DALNENORPerson.Person.GetByPersonIdAsync(ContextGuid,pid, token);
                // The person loaded above is passed in, so it must be fetched first.
                var taradodFurefta = await TaradodFull.CreateAsync(ContextGuid,d1,d2,person, token:token);
                CountAll = taradodFurefta.ListTaradodDets.Count;
                ShiftCount = taradodFurefta.Countshift;
                // Paid and unpaid leave counts are added into one daily leave total.
                Vacationdaily = taradodFurefta.CountMorakhasiWithSalary + taradodFurefta.CountMorakhasiNotSalary;
                GheybatCount = taradodFurefta.CountGheybat;
                Taradodnaghes=taradodFurefta.CountNaghes;
                // Working days are all records in the range minus holidays; 31 records with 5
                // holidays gives 26.
                DayKari=CountAll- taradodFurefta.CountTatil;
                EkSum=taradodFurefta.SumEzafekar;
                KkSum=taradodFurefta.SumKasrkar;
                FullName = taradodFurefta.FullName;
                PersonId = taradodFurefta.PersonId;
                ShiftSum=taradodFurefta.Sumshift;
                SumShiftTime = taradodFurefta.SumShiftTime;

                // GheybatSum receives the same count as GheybatCount, and KolShift below gets the
                // same value as ShiftCount.
                GheybatSum = taradodFurefta.CountGheybat;
                KarkardCount = taradodFurefta.CountKarkerd;
                KarkardSum=taradodFurefta.SumKarkerd;
                KolShift=taradodFurefta.Countshift;
                // The range dates are replaced by the earliest and latest dates TaradodFull
                // reports, so DateSh1 and DateSh2 show those rather than the requested d1 and d2.
                DateM1=taradodFurefta.DateMin;
                DateM2 =taradodFurefta.DateMax;
            }
            catch(Exception ex)
            {
                // The error is logged and not rethrown, so callers cannot tell a failed load from
                // an empty one by exception.
                ErrorLogInstance.StartLog(ex);
            }
        }
    }
}
