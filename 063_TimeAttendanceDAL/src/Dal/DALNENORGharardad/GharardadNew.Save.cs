/*
 * Saves a contract through one stored procedure call whose parameters are the contract's columns,
 * then reloads the contract cache. The pay lines are written back to JsonGharardadDet first, but
 * only if they were loaded or set. The returned scalar, when present, becomes the contract's ID. A
 * new contract's number comes from the checkout's largest contract number plus one.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using Serilog;
using TimeAttendanceDAL.Dal.DALNENORCheckout;

namespace TimeAttendanceDAL.Dal.DALNENORGharardad
{
    /// <summary>The contract's number, salary and save (sp_Gharardad_Save, one parameter a column the contract is read from).</summary>
    public partial class GharardadNew
    {
        /// <summary>The number a new contract takes: the largest contract number plus one.</summary>
        public static async Task<int> NextGharardadAsync(string contextGuid, CancellationToken token = default) =>
            await Checkout.GetMaxContractNoAsync(contextGuid, token) + 1;

        /// <summary>
        /// SalaryOneMonth, SalaryOneDay and SalaryOneHour are all derived from this value.
        /// </summary>
        public void SetSalaryPrice(decimal value) => SalaryPrice = value;

        /// <summary>
        /// Inserts the contract (ID 0) or updates it, with its pay lines as JSON; the new ID is kept and the contract
        /// cache is reloaded.
        /// </summary>
        public async Task<bool> SaveAsync(CancellationToken token = default)
        {
            try
            {
                // When the lines were never read or set, the JSON stays as it was read and is
                // saved unchanged.
                if (_listGharardadDet != null) JsonGharardadDet = GharardadDetNew.Serialize(_listGharardadDet);
                // The connection string is looked up from the contract's ContextGuid, so
                // ContextGuid must be set before saving.
                using var cn = new SqlConnection(ContextGuid.GetSqlConnectionString());
                using var cmd = new SqlCommand("[sp_Gharardad_Save]", cn) { CommandType = CommandType.StoredProcedure };
                // ADO.NET treats a parameter whose value is null as not supplied, so nullable
                // columns are sent as DBNull.Value to store SQL NULL.
                object Db(object value) => value ?? DBNull.Value;
                // An ID of 0 makes a new contract and any other ID updates one. Which of the two
                // happens is decided inside the procedure.
                cmd.Parameters.AddWithValue("Id", ID);
                cmd.Parameters.AddWithValue("NO", Db(No));
                cmd.Parameters.AddWithValue("Peyvast", Db(Peyvast));
                cmd.Parameters.AddWithValue("DateM", DateM);
                cmd.Parameters.AddWithValue("PersonID", PersonId);
                cmd.Parameters.AddWithValue("GharardadStatus", GharardadStatus);
                cmd.Parameters.AddWithValue("CompanyID", CompanyId);
                cmd.Parameters.AddWithValue("ShiftID", ShiftId);
                cmd.Parameters.AddWithValue("Description", Db(Description));
                cmd.Parameters.AddWithValue("DateStartM", DateStartM);
                cmd.Parameters.AddWithValue("DateFinishM", DateFinishM);
                cmd.Parameters.AddWithValue("JobID", Db(JobId));
                cmd.Parameters.AddWithValue("Married", Married);
                cmd.Parameters.AddWithValue("CountChild", CountChild);
                cmd.Parameters.AddWithValue("PartID", Db(PartId));
                cmd.Parameters.AddWithValue("RecruitmentST", Db(RecruitmentSt));
                cmd.Parameters.AddWithValue("RecruitmentType", Db(RecruitmentType));
                cmd.Parameters.AddWithValue("PlaceID", Db(PlaceId));
                cmd.Parameters.AddWithValue("BankType", Db(BankType));
                cmd.Parameters.AddWithValue("BankID", Db(BankId));
                cmd.Parameters.AddWithValue("BankNo", Db(BankNo));
                cmd.Parameters.AddWithValue("ShabaNo", Db(ShabaNo));
                cmd.Parameters.AddWithValue("SalaryType", SalaryType);
                cmd.Parameters.AddWithValue("LeaveMinutes", LeaveMinutes);
                // The procedure's "Salary" parameter is filled from SalaryPrice.
                cmd.Parameters.AddWithValue("Salary", SalaryPrice);
                cmd.Parameters.AddWithValue("PriceOverTime", PriceOverTime);
                cmd.Parameters.AddWithValue("PriceOverTime2", PriceOverTime2);
                cmd.Parameters.AddWithValue("PriceOverTime3", PriceOverTime3);
                cmd.Parameters.AddWithValue("PriceNight", PriceNight);
                cmd.Parameters.AddWithValue("PriceNobatKari1", PriceNobatKari1);
                cmd.Parameters.AddWithValue("PriceNobatKari2", PriceNobatKari2);
                cmd.Parameters.AddWithValue("PriceNobatKari3", PriceNobatKari3);
                cmd.Parameters.AddWithValue("PriceHoliday", PriceHoliday);
                cmd.Parameters.AddWithValue("PriceTatil", PriceTatil);
                cmd.Parameters.AddWithValue("PriceJarime", PriceJarime);
                cmd.Parameters.AddWithValue("PriceLeave", PriceLeave);
                cmd.Parameters.AddWithValue("PriceAbsent", PriceAbsent);
                cmd.Parameters.AddWithValue("PriceMission", PriceMission);
                cmd.Parameters.AddWithValue("PriceLowTime", PriceLowTime);
                cmd.Parameters.AddWithValue("PriceLowTime2", PriceLowTime2);
                cmd.Parameters.AddWithValue("PriceLowTime3", PriceLowTime3);
                cmd.Parameters.AddWithValue("LeaveDays", LeaveDays);
                cmd.Parameters.AddWithValue("LeaveSaved", LeaveSaved);
                cmd.Parameters.AddWithValue("Sanavat", Sanavat);
                cmd.Parameters.AddWithValue("GroupSanavat", GroupSanavat);
                cmd.Parameters.AddWithValue("isHeadFamily", IsHeadFamily);
                cmd.Parameters.AddWithValue("MoeenEmployerInsurance", Db(MoeenEmployerInsurance));
                cmd.Parameters.AddWithValue("TafzilEmployerInsurance", Db(TafsilEmployerInsurance));
                cmd.Parameters.AddWithValue("ZaribEmployerInsurance", ZaribEmployerInsurance);
                cmd.Parameters.AddWithValue("MoeenInsuredInsurance", Db(MoeenInsuredInsurance));
                cmd.Parameters.AddWithValue("TafzilInsuredInsurance", Db(TafsilInsuredInsurance));
                cmd.Parameters.AddWithValue("ZaribInsuredInsurance", ZaribInsuredInsurance);
                cmd.Parameters.AddWithValue("MoeenUnemploymentInsurance", Db(MoeenUnemploymentInsurance));
                cmd.Parameters.AddWithValue("TafzilUnemploymentInsurance", Db(TafsilUnemploymentInsurance));
                cmd.Parameters.AddWithValue("ZaribUnemploymentInsurance", ZaribUnemploymentInsurance);
                // The backing field of TaxOption is written directly, as a short.
                cmd.Parameters.AddWithValue("IsPayMalist", _isPayMalist);
                cmd.Parameters.AddWithValue("JsonGharardadDet", Db(JsonGharardadDet));
                cmd.Parameters.AddWithValue("IsCheckoutVacation", IsCheckoutVacation);
                await cn.OpenAsync(token);
                // ExecuteScalar returns the first column of the first row, or null when there are
                // no rows.
                var id = await cmd.ExecuteScalarAsync(token);
                // DBNull converts to an empty string, so both a null and a NULL result leave ID
                // unchanged. A value of 42, for example, becomes ID 42.
                if (id != null && id.ToString() != "") ID = Convert.ToInt32(id);
                // The cache is reset only after a successful write, so the next cache read sees
                // the saved contract.
                CacheGharardads.Instance(ContextGuid).Reset();
                return true;
            }
            catch (Exception ex)
            {
                // The error is logged and rethrown, so the method never returns false and callers
                // must handle the exception.
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
