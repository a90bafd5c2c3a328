/*
 * Keeps contract rows (GharardadNew) in memory, one cache per context key, and answers lookups by
 * scanning that list. Instance picks or creates the cache for a context. Every lookup reads the
 * Gharardads getter, which reloads through GetAllFromDb when the list is null or older than the
 * caching window; GetAllFromDb maps each reader row with LoadData. Reset drops the list so the
 * next read reloads. Load and mapping failures are logged rather than thrown, so callers can get
 * null, an older list or partly filled rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using PacketParser;
using PacketParser.Entities;
using TimeAttendanceDAL.Dal.DALNENORGharardad;

namespace TimeAttendanceDAL
{
    /// <summary>
    /// Holds every contract row in one list per context and serves all lookups from it with linear
    /// LINQ scans; the list reloads from the database once it is older than the caching window.
    /// </summary>
    public class CacheGharardads
    {
        /// <summary>
        /// One cache for each context; Instance hands them out.
        /// </summary>
        private static readonly Dictionary<string, CacheGharardads> _instances = new Dictionary<string, CacheGharardads>();
        /// <summary>
        /// Time of the last reload. It is also set at construction, but the null list still forces
        /// the first read to load.
        /// </summary>
        private DateTime _lastTimeCaching = DateTime.Now;
        /// <summary>
        /// Caching window in seconds; the getter adds it to _lastTimeCaching with AddSeconds.
        /// </summary>
        private short _cachingTime = 120;
        /// <summary>
        /// Set once when the cache for a context is created, so reloads use that context's
        /// connection.
        /// </summary>
        private string ContextGuid { get; set; }

        /// <summary>
        /// Null until the first successful load and again after Reset; a null value forces a reload
        /// on the next read. It stays null if the first load fails.
        /// </summary>
        private List<GharardadNew> _gharardads;

        /// <summary>
        /// Returns the cache of the caller's context, creating it on first use.
        /// </summary>
        public static CacheGharardads Instance(String contextGuid)
        {
            // Locking the shared dictionary makes lookup and insertion one step, so two threads
            // asking for the same new context get the same instance.
            lock (_instances)
            {
                CacheGharardads instance;
                // A null context and an empty one share one dictionary key, while the created
                // cache keeps the value as passed in ContextGuid.
                if (!_instances.TryGetValue(contextGuid ?? string.Empty, out instance))
                {
                    instance = new CacheGharardads { ContextGuid = contextGuid };
                    _instances[contextGuid ?? string.Empty] = instance;
                }
                return instance;
            }
        }

        public List<GharardadNew> Gharardads
        {
            get
            {
                try
                {
                    // Reloads when the list is null or more than 120 seconds have passed since the
                    // last load. For example, after a load at second 0, a read at second 121
                    // reloads and a read at second 119 does not.
                    if (DateTime.Now > _lastTimeCaching.AddSeconds(_cachingTime) || _gharardads == null)
                    {
                        _gharardads = GetAllFromDb();
                        // The stamp is refreshed only after a reload, so the list expires 120
                        // seconds after it was loaded.
                        _lastTimeCaching = DateTime.Now;
                    }
                }
                catch (Exception ex)
                {
                    // On failure the timestamp is not moved and the previous list is returned, or
                    // null if nothing was ever loaded, so the next read tries again.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return _gharardads;
            }
        }

        public void Reset()
        {
            // Only the list is cleared and the timestamp is left alone, but the null check in the
            // getter forces a reload on the next read.
            _gharardads = null;
        }

        public GharardadNew Get(int ghrardadId)
        {
            // Returns null when no row has the id or when the list could not be loaded.
            return Gharardads?.FirstOrDefault(p => p.ID == ghrardadId);
        }

        public GharardadNew Get(string ghrardadNo)
        {
            // String equality here is ordinal and case-sensitive; the first matching row in load
            // order wins.
            return Gharardads?.FirstOrDefault(p => p.No == ghrardadNo);
        }

        public GharardadNew GetByPersonId(int personId, DateTime Gdate)
        {
            // Both bounds are inclusive, so a contract finishing on Gdate still matches. If
            // several contracts of the person cover the date, the first in list order is returned.
            return Gharardads?.FirstOrDefault(p => p.PersonId == personId && p.DateStartM <= Gdate && p.DateFinishM >= Gdate);
        }

        public GharardadNew GetByGharardadId(DateTime Gdate, int ghrardadId)
        {
            // Same as Get(int), but Gdate must also lie between the contract's start and finish,
            // both bounds included.
            return Gharardads?.FirstOrDefault(p => p.ID == ghrardadId && p.DateStartM <= Gdate && p.DateFinishM >= Gdate);
        }


        public GharardadNew Get(int PersonId, DateTime GStartDate, DateTime GEndDate)
        {
            // This preset empty object is returned only if the scan throws; otherwise the scan
            // result replaces it, and that result is null when nothing overlaps.
            GharardadNew gharardadNew = new GharardadNew();
            try
            {
                // Three overlap tests: the contract covers the whole range, ends inside it, or
                // starts inside it. For a range of days 10–20, a 1–31 contract passes the first
                // test, 1–15 the second, 15–40 the third, and 1–9 none.
                gharardadNew = Gharardads?.FirstOrDefault(p => p.PersonId == PersonId &&
                                                               ((p.DateStartM <= GStartDate && p.DateFinishM >= GEndDate) ||
                                                                (p.DateFinishM >= GStartDate && p.DateFinishM <= GEndDate) ||
                                                                (p.DateStartM >= GStartDate && p.DateStartM <= GEndDate)));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return gharardadNew;
        }

        public List<GharardadNew> Get(List<int> listPersonId, DateTime GStartDate, DateTime GEndDate)
        {
            // Returned unchanged when the scan throws. For example, a null listPersonId makes Any
            // throw, and that exception is logged.
            List<GharardadNew> gharardadNew = new List<GharardadNew>();
            try
            {
                // An empty id list means no person filter, so every contract overlapping the range
                // is returned, using the same overlap tests as the single-person Get. When the
                // list cannot be loaded, ?. makes the result null rather than empty.
                if (listPersonId.Any())
                    gharardadNew = Gharardads?.Where(p => listPersonId.Contains(p.PersonId) &&
                                                               ((p.DateStartM <= GStartDate && p.DateFinishM >= GEndDate) ||
                                                                (p.DateFinishM >= GStartDate && p.DateFinishM <= GEndDate) ||
                                                                (p.DateStartM >= GStartDate && p.DateStartM <= GEndDate))).ToList();
                else
                    gharardadNew = Gharardads?.Where(p =>
                                                         ((p.DateStartM <= GStartDate && p.DateFinishM >= GEndDate) ||
                                                          (p.DateFinishM >= GStartDate && p.DateFinishM <= GEndDate) ||
                                                          (p.DateStartM >= GStartDate && p.DateStartM <= GEndDate))).ToList();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return gharardadNew;
        }


        /// <summary>
        /// Reads every contract from ten years before to ten years after the current moment; the
        /// empty person list is passed through to the stored procedure unchanged. A failure partway
        /// through the read is passed on, so no partial list is returned; the Gharardads getter
        /// logs it.
        /// </summary>
        private List<GharardadNew> GetAllFromDb()
        {
            List<GharardadNew> gharardads = new List<GharardadNew>();
            // Uses the connection of this cache's context.
            using SqlConnection sqlConnection = new SqlConnection(ContextGuid.GetSqlConnectionString());
            using SqlCommand sqlcom = new SqlCommand("[sp_Gharardad_SelectAll]", sqlConnection);
            sqlcom.CommandType = CommandType.StoredProcedure;
            sqlcom.Parameters.AddWithValue("lstPersonIds", "");
            // The window is taken from the clock at each reload, so it slides. A contract whose
            // dates lie entirely more than ten years before or after the reload is not read.
            sqlcom.Parameters.AddWithValue("startDate", DateTime.Now.AddYears(-10));
            sqlcom.Parameters.AddWithValue("endDate", DateTime.Now.AddYears(10));
            sqlConnection.Open();
            SqlDataReader dr = sqlcom.ExecuteReader();
            while (dr.Read())
            {
                GharardadNew gharardadNew = LoadData(dr);
                // A row whose Id was never set keeps ID 0 and is dropped. This happens when the Id
                // column is null, or when mapping fails at that first column, since LoadData logs
                // and returns the partly filled object. A failure after Id was set keeps the row
                // with its later fields missing.
                if (gharardadNew.ID > 0)
                    gharardads.Add(gharardadNew);
            }
            // The using declarations would also close the connection when the method exits,
            // including on an exception.
            sqlConnection.Close();
            return gharardads;
        }

        private GharardadNew LoadData(SqlDataReader dr)
        {
            GharardadNew gharardadNew = new GharardadNew { ContextGuid = ContextGuid };
            try
            {
                #region لود محتویات

                // Each column is copied only when its text differs from the text of DBNull.Value;
                // otherwise the property keeps its default. The casts unbox directly, so the
                // column's stored type must match exactly, such as smallint for a short. Any other
                // type raises InvalidCastException and stops the mapping of this row at that
                // column.
                if (dr["Id"].ToString() != DBNull.Value.ToString())
                    gharardadNew.ID = (int)dr["Id"];
                if (dr["NO"].ToString() != DBNull.Value.ToString())
                    gharardadNew.No = dr["NO"].ToString();
                if (dr["Peyvast"].ToString() != DBNull.Value.ToString())
                    gharardadNew.Peyvast = dr["Peyvast"].ToString();
                if (dr["DateM"].ToString() != DBNull.Value.ToString())
                    gharardadNew.DateM = (DateTime)dr["DateM"];
                if (dr["PersonID"].ToString() != DBNull.Value.ToString())
                    gharardadNew.PersonId = (int)dr["PersonID"];
                if (dr["GharardadStatus"].ToString() != DBNull.Value.ToString())
                    gharardadNew.GharardadStatus = (short)dr["GharardadStatus"];
                if (dr["CompanyID"].ToString() != DBNull.Value.ToString())
                    gharardadNew.CompanyId = (short)dr["CompanyID"];
                if (dr["ShiftID"].ToString() != DBNull.Value.ToString())
                    gharardadNew.ShiftId = (short)dr["ShiftID"];
                if (dr["Description"].ToString() != DBNull.Value.ToString())
                    gharardadNew.Description = dr["Description"].ToString();
                if (dr["DateStartM"].ToString() != DBNull.Value.ToString())
                    gharardadNew.DateStartM = (DateTime)dr["DateStartM"];
                if (dr["DateFinishM"].ToString() != DBNull.Value.ToString())
                    gharardadNew.DateFinishM = (DateTime)dr["DateFinishM"];
                if (dr["JobID"].ToString() != DBNull.Value.ToString())
                    gharardadNew.JobId = (int)dr["JobID"];
                if (dr["Married"].ToString() != DBNull.Value.ToString())
                    gharardadNew.Married = (bool)dr["Married"];
                if (dr["CountChild"].ToString() != DBNull.Value.ToString())
                    gharardadNew.CountChild = (short)dr["CountChild"];
                if (dr["PartID"].ToString() != DBNull.Value.ToString())
                    gharardadNew.PartId = (short)dr["PartID"];
                if (dr["RecruitmentST"].ToString() != DBNull.Value.ToString())
                    gharardadNew.RecruitmentSt = (short)dr["RecruitmentST"];
                if (dr["RecruitmentType"].ToString() != DBNull.Value.ToString())
                    gharardadNew.RecruitmentType = (short)dr["RecruitmentType"];
                if (dr["PlaceID"].ToString() != DBNull.Value.ToString())
                    gharardadNew.PlaceId = (short)dr["PlaceID"];
                if (dr["BankType"].ToString() != DBNull.Value.ToString())
                    gharardadNew.BankType = (short)dr["BankType"];
                if (dr["BankID"].ToString() != DBNull.Value.ToString())
                    gharardadNew.BankId = (short)dr["BankID"];
                if (dr["BankNo"].ToString() != DBNull.Value.ToString())
                    gharardadNew.BankNo = dr["BankNo"].ToString();
                if (dr["ShabaNo"].ToString() != DBNull.Value.ToString())
                    gharardadNew.ShabaNo = dr["ShabaNo"].ToString();
                if (dr["SalaryType"].ToString() != DBNull.Value.ToString())
                    gharardadNew.SalaryType = (short)dr["SalaryType"];
                if (dr["LeaveMinutes"].ToString() != DBNull.Value.ToString())
                    gharardadNew.LeaveMinutes = (short)dr["LeaveMinutes"];
                if (dr["Salary"].ToString() != DBNull.Value.ToString())
                    gharardadNew.SalaryPrice = (decimal)dr["Salary"];
                if (dr["PriceOverTime"].ToString() != DBNull.Value.ToString())
                    gharardadNew.PriceOverTime = (decimal)dr["PriceOverTime"];
                if (dr["PriceOverTime2"].ToString() != DBNull.Value.ToString())
                    gharardadNew.PriceOverTime2 = (decimal)dr["PriceOverTime2"];
                if (dr["PriceOverTime3"].ToString() != DBNull.Value.ToString())
                    gharardadNew.PriceOverTime3 = (decimal)dr["PriceOverTime3"];
                if (dr["PriceNight"].ToString() != DBNull.Value.ToString())
                    gharardadNew.PriceNight = (decimal)dr["PriceNight"];
                if (dr["PriceNobatKari1"].ToString() != DBNull.Value.ToString())
                    gharardadNew.PriceNobatKari1 = (decimal)dr["PriceNobatKari1"];
                if (dr["PriceNobatKari2"].ToString() != DBNull.Value.ToString())
                    gharardadNew.PriceNobatKari2 = (decimal)dr["PriceNobatKari2"];
                if (dr["PriceNobatKari3"].ToString() != DBNull.Value.ToString())
                    gharardadNew.PriceNobatKari3 = (decimal)dr["PriceNobatKari3"];
                if (dr["PriceHoliday"].ToString() != DBNull.Value.ToString())
                    gharardadNew.PriceHoliday = (decimal)dr["PriceHoliday"];
                if (dr["PriceTatil"].ToString() != DBNull.Value.ToString())
                    gharardadNew.PriceTatil = (decimal)dr["PriceTatil"];
                if (dr["PriceJarime"].ToString() != DBNull.Value.ToString())
                    gharardadNew.PriceJarime = (decimal)dr["PriceJarime"];
                if (dr["PriceLeave"].ToString() != DBNull.Value.ToString())
                    gharardadNew.PriceLeave = (decimal)dr["PriceLeave"];
                if (dr["PriceAbsent"].ToString() != DBNull.Value.ToString())
                    gharardadNew.PriceAbsent = (decimal)dr["PriceAbsent"];
                if (dr["PriceMission"].ToString() != DBNull.Value.ToString())
                    gharardadNew.PriceMission = (decimal)dr["PriceMission"];
                if (dr["PriceLowTime"].ToString() != DBNull.Value.ToString())
                    gharardadNew.PriceLowTime = (decimal)dr["PriceLowTime"];
                if (dr["PriceLowTime2"].ToString() != DBNull.Value.ToString())
                    gharardadNew.PriceLowTime2 = (decimal)dr["PriceLowTime2"];
                if (dr["PriceLowTime3"].ToString() != DBNull.Value.ToString())
                    gharardadNew.PriceLowTime3 = (decimal)dr["PriceLowTime3"];
                if (dr["LeaveDays"].ToString() != DBNull.Value.ToString())
                    gharardadNew.LeaveDays = (double)dr["LeaveDays"];
                if (dr["LeaveSaved"].ToString() != DBNull.Value.ToString())
                    gharardadNew.LeaveSaved = (double)dr["LeaveSaved"];
                if (dr["Sanavat"].ToString() != DBNull.Value.ToString())
                    gharardadNew.Sanavat = (short)dr["Sanavat"];
                if (dr["GroupSanavat"].ToString() != DBNull.Value.ToString())
                    gharardadNew.GroupSanavat = (short)dr["GroupSanavat"];
                if (dr["isHeadFamily"].ToString() != DBNull.Value.ToString())
                    gharardadNew.IsHeadFamily = (bool)dr["isHeadFamily"];
                if (dr["MoeenEmployerInsurance"].ToString() != DBNull.Value.ToString())
                    gharardadNew.MoeenEmployerInsurance = dr["MoeenEmployerInsurance"].ToString();
                if (dr["TafzilEmployerInsurance"].ToString() != DBNull.Value.ToString())
                    gharardadNew.TafsilEmployerInsurance = dr["TafzilEmployerInsurance"].ToString();
                if (dr["ZaribEmployerInsurance"].ToString() != DBNull.Value.ToString())
                    gharardadNew.ZaribEmployerInsurance = float.Parse(dr["ZaribEmployerInsurance"].ToString());
                if (dr["MoeenInsuredInsurance"].ToString() != DBNull.Value.ToString())
                    gharardadNew.MoeenInsuredInsurance = dr["MoeenInsuredInsurance"].ToString();
                if (dr["TafzilInsuredInsurance"].ToString() != DBNull.Value.ToString())
                    gharardadNew.TafsilInsuredInsurance = dr["TafzilInsuredInsurance"].ToString();
                if (dr["ZaribInsuredInsurance"].ToString() != DBNull.Value.ToString())
                    gharardadNew.ZaribInsuredInsurance = float.Parse(dr["ZaribInsuredInsurance"].ToString());
                if (dr["MoeenUnemploymentInsurance"].ToString() != DBNull.Value.ToString())
                    gharardadNew.MoeenUnemploymentInsurance = dr["MoeenUnemploymentInsurance"].ToString();
                if (dr["TafzilUnemploymentInsurance"].ToString() != DBNull.Value.ToString())
                    gharardadNew.TafsilUnemploymentInsurance = dr["TafzilUnemploymentInsurance"].ToString();
                if (dr["ZaribUnemploymentInsurance"].ToString() != DBNull.Value.ToString())
                    gharardadNew.ZaribUnemploymentInsurance = float.Parse(dr["ZaribUnemploymentInsurance"].ToString());
                if (dr["IsPayMalist"].ToString() != DBNull.Value.ToString())
                    gharardadNew._isPayMalist = (short)dr["IsPayMalist"];
                if (dr["JsonGharardadDet"].ToString() != DBNull.Value.ToString())
                    gharardadNew.JsonGharardadDet = dr["JsonGharardadDet"].ToString();
                if (dr["IsCheckoutVacation"].ToString() != DBNull.Value.ToString())
                    gharardadNew.IsCheckoutVacation = (bool)dr["IsCheckoutVacation"];

                #endregion
            }
            catch (Exception ex)
            {
                // The exception is logged and the row is returned with the columns before the
                // failing one filled and the rest at their defaults.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return gharardadNew;
        }
    }
}
