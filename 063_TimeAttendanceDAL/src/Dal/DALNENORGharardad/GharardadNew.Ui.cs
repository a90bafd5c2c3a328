using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace TimeAttendanceDAL.Dal.DALNENORGharardad
{
    /// <summary>
    /// What the contract window (049 FrmGharardad) and the contract list (FrmGharardadList) ask of a contract: its
    /// rules before a save, its pay lines by account (the base accounts 1 to 7 the salary tab's boxes add and remove,
    /// seniority among them) and the list's tick, shift name and reload mark.
    /// </summary>
    public partial class GharardadNew
    {
        /// <summary>A contract the caller keeps unsaved (its window hands it back with OK and does not save it).</summary>
        public bool IsTemp { get; set; }

        /// <summary>The list's tick.</summary>
        public bool IsChecked { get; set; }

        /// <summary>The name of the contract's shift, as the list shows it.</summary>
        public string ShiftName { get; set; }

        /// <summary>When the contract list last read the contracts; set back to have it read them again.</summary>
        public static DateTime LastUpdateTime { get; set; }

        /// <summary>A saved contract by its id, or a new one (id 0) starting today, for the contract window.</summary>
        public static async Task<GharardadNew> FactoryAsync(string contextGuid, int id, CancellationToken token = default)
        {
            if (id > 0)
                return await GetAsync(contextGuid, id, token);
            return new GharardadNew { ContextGuid = contextGuid, DateM = DateTime.Now, DateStartM = DateTime.Today, DateFinishM = DateTime.Today.AddYears(1) };
        }

        /// <summary>Deletes the contract by its id (sp_Gharardad_Delete) and has the list read the contracts again.</summary>
        public async Task<bool> DeleteAsync(CancellationToken token = default)
        {
            using var cn = new SqlConnection(ContextGuid.GetSqlConnectionString());
            using var cmd = new SqlCommand("[sp_Gharardad_Delete]", cn) { CommandType = CommandType.StoredProcedure };
            cmd.Parameters.AddWithValue("Id", ID);
            await cn.OpenAsync(token);
            await cmd.ExecuteNonQueryAsync(token);
            LastUpdateTime = DateTime.MinValue;
            return true;
        }

        /// <summary>The contract's line of the account, or null.</summary>
        public GharardadDetNew GetHesabId(int hesabId) => ListGharardadDet.FirstOrDefault(q => q.HesabId == hesabId);

        public void RemoveAt(int index) => ListGharardadDet.RemoveAt(index);

        /// <summary>Adds a line; an account's line stands once, a formula line (-1) as often as it is added.</summary>
        public void AddToList(GharardadDetNew line)
        {
            if (line.HesabId != -1)
                ListGharardadDet.Remove(GetHesabId(line.HesabId));
            ListGharardadDet.Add(line);
        }

        /// <summary>The line of a base account for so many units (children, or 1): the account's amount times the count.</summary>
        public async Task AddNewGharardadDetAsync(int hesabId, decimal count, CancellationToken token)
        {
            var line = await GharardadDetNew.GetAsync(ContextGuid, hesabId, token);
            line.nValue *= count;
            AddToList(line);
        }

        /// <summary>The seniority line: the group's seniority amount of the contract's year for the years served.</summary>
        public async Task AddNewGharardadDetAsync(int hesabId, short year, int groupId, int sanavat, CancellationToken token)
        {
            var line = await GharardadDetNew.GetAsync(ContextGuid, hesabId, token);
            line.nValue = await BaseYearsSalary.GetPriceSanavatAsync(ContextGuid, DateStartM, DateTime.Now, groupId, sanavat, token);
            AddToList(line);
        }

        /// <summary>The pay of an hour with the seniority line (account 4) of the month added.</summary>
        public decimal SalaryOneHourWithBaseSanavat => SalaryOneHour + (GetHesabId(4)?.nValue ?? 0) / DaysOfMonth / HoursOfDay;

        /// <summary>The contract's rules before a save, each failing one a warning.</summary>
        public Task<ReturnedSaveFuncInfo> CheckValidationAsync(CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            if (PersonId <= 0) ret.AddReturnedValue(ReturnedState.Warning, "لطفا شخص را انتخاب کنید.");
            if (CompanyId <= 0) ret.AddReturnedValue(ReturnedState.Warning, "لطفا شرکت را انتخاب کنید.");
            if (DateFinishM.Date < DateStartM.Date) ret.AddReturnedValue(ReturnedState.Warning, "تاریخ پایان قرارداد پیش از تاریخ شروع آن است.");
            if (SalaryPrice < 0) ret.AddReturnedValue(ReturnedState.Warning, "حقوق نمی تواند منفی باشد.");
            return Task.FromResult(ret);
        }
    }
}
