using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using TimeAttendanceDAL.Dal.Other;

namespace TimeAttendanceDAL.Dal.DALNENORGharardad
{
    /// <summary>The contract's pay lines (JsonGharardadDet, read once) and their sums, and its company.</summary>
    public partial class GharardadNew
    {
        private List<GharardadDetNew> _listGharardadDet;

        /// <summary>The context its lines look their accounts up in: the contract cache's, which reads it.</summary>
        public string ContextGuid { get; set; }

        /// <summary>The lines read from JsonGharardadDet; a new contract (no JSON yet) has none.</summary>
        public List<GharardadDetNew> ListGharardadDet
        {
            get => _listGharardadDet ??= JsonGharardadDet == null ? new List<GharardadDetNew>() : GharardadDetNew.Deserialize(ContextGuid, JsonGharardadDet);
            set => _listGharardadDet = value;
        }

        /// <summary>The additions (credit lines) and the deductions (the other lines) of a month.</summary>
        public decimal SumMazaya => ListGharardadDet.Where(q => q.TypeAccount == 1).Sum(q => q.nValue);
        public decimal SumKosorat => ListGharardadDet.Where(q => q.TypeAccount != 1).Sum(q => q.nValue);
        public decimal SumHoghMazaya => SalaryOneMonth + SumMazaya - SumKosorat;

        /// <summary>Married (the marriage allowance's choice), as the Married column holds it.</summary>
        public bool IsMotahel
        {
            get => Married;
            set => Married = value;
        }

        public string DateStartCalture => Calendar.MiladiToCalture(DateStartM);
        public string DateFinishCalture => Calendar.MiladiToCalture(DateFinishM);

        public Task<Company> GetCompanyAsync(string contextGuid, CancellationToken token) =>
            Company.GetAsync(contextGuid, CompanyId, token);
    }
}
