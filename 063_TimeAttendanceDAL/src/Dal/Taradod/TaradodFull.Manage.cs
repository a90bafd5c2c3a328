using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using TimeAttendanceDAL.Dal.DALNENORGharardad;

namespace TimeAttendanceDAL.Dal.Taradod
{
    /// <summary>
    /// What the persons' monthly summary (049's FrmRptManage) reads of a range besides the full report's sums: the
    /// range's contract, absence by the minute, sick and entitled leave days, and the late entries and early exits.
    /// </summary>
    public partial class TaradodFull
    {
        private GharardadNew _clsGharardad;

        public int GheybatMin { get; private set; }
        public short CountMorakhasiEstelaji { get; private set; }

        /// <summary>Entitled leave is the leave with pay.</summary>
        public short CountMorakhasiEstehghaghi => (short)CountMorakhasiWithSalary;

        public int SumKasrkarBegin { get; private set; }
        public int SumKasrkarEnd { get; private set; }
        public string SumKasrkarBeginTime => Time.IntToTime(SumKasrkarBegin);
        public string SumKasrkarEndTime => Time.IntToTime(SumKasrkarEnd);

        /// <summary>The person's contract that covers the range's first day, else the range's only one; read once.</summary>
        public async Task<GharardadNew> GetClsGharardadAsync(CancellationToken token = default)
        {
            if (_clsGharardad != null || ClsPerson == null)
                return _clsGharardad;
            var contracts = (await GharardadNew.GetAllAsync(ContextGuid, new List<int> { PersonId }, DateMin, DateMax, token))?.ToList();
            return _clsGharardad = contracts?.Count == 1
                ? contracts[0]
                : contracts?.FirstOrDefault(p => p.DateStartM <= DateMin && DateMin <= p.DateFinishM);
        }
    }
}
