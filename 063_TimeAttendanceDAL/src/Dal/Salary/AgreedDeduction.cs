/*
 * Loads, saves and deletes agreed-deduction rows through stored procedures, and works out the
 * balance still owed from a JSON list of detail payments held in one column. LoadData builds
 * objects from reader rows and keeps the detail JSON as raw text, which the AgreedDeductionDets
 * property parses on first use. SaveAsync serializes that list back, chooses insert or update by
 * Id, and then writes a readable user-log entry. The person and FishHesab records are fetched
 * lazily and cached in private fields. The constructor sets ContextGuid, which every query uses to
 * build its connection string.
 */
using Newtonsoft.Json;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using static PacketParser.Calendar;
using static PacketParser.Extensions;
using PersonDal = TimeAttendanceDAL.Dal.DALNENORPerson.Person;

namespace TimeAttendanceDAL.Dal.Salary
{
    [Serializable]
    [SmartAssembly.Attributes.DoNotPruneType]
    public partial class AgreedDeduction
    {
        #region Properties

        /// <summary>
        /// Cache of the parsed detail list; stays null until AgreedDeductionDets is first read, so
        /// edits made to the returned list are kept until SaveAsync serializes them.
        /// </summary>
        private List<AgreedDeductionDet> _agreedDeductionDets;
        /// <summary>
        /// Raw detail JSON as read from the database by LoadData; SaveAsync overwrites it with the
        /// serialized current list.
        /// </summary>
        private string _agreedDeductionDetsJson;
        /// <summary>
        /// Selects the database through GetSqlConnectionString and is passed on to the person and
        /// FishHesab lookups.
        /// </summary>
        public string ContextGuid { get; set; }
        public int Id { get; set; }
        public int HesabId { get; set; }
        public int PersonId { get; set; }
        /// <summary>
        /// LoadData and SaveAsync neither fill nor read PersonName and HesabTitle; the names come
        /// from GetFullNameAsync and GetHesabTitleAsync instead.
        /// </summary>
        public string PersonName { get; set; }
        public string HesabTitle { get; set; }
        public decimal AmountPayable { get; set; }
        public decimal MonthlyInstallment { get; set; }
        /// <summary>
        /// Reads Taxable from the cached FishHesab for HesabId, so repeated calls do not query
        /// again once the record is loaded.
        /// </summary>
        public async Task<bool> GetTaxableAsync(CancellationToken token)
        {
            try
            {
                return (await GetClsFishHesabAsync(token)).Taxable;

            }
            catch (Exception ex)
            {
                // `throw;` rethrows the original exception with its stack intact after it is
                // logged with an empty message template.
                Log.Error(ex, "");
                throw;
            }
        }
        public async Task<bool> GetInsuranceAsync(CancellationToken token)
        {
            try
            {
                return (await GetClsFishHesabAsync(token)).Insurance;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        [JsonIgnore]
        public List<AgreedDeductionDet> AgreedDeductionDets
        {
            // An empty or missing JSON string gives a new empty list, and anything else is
            // deserialized; either result is cached. Because of JsonIgnore, the object snapshot
            // written to the user log leaves this list out.
            get { return _agreedDeductionDets ?? (_agreedDeductionDets = (string.IsNullOrEmpty(_agreedDeductionDetsJson))?new List<AgreedDeductionDet>(): JsonConvert.DeserializeObject<List<AgreedDeductionDet>>(_agreedDeductionDetsJson)); }
        }

        /// <summary>
        /// بر گرداندن کلاس فرد
        /// </summary>
        public async Task<PersonDal> GetClsPersonAsync(CancellationToken token)
        {
            try
            {
                // Only a non-null result is cached, so if the lookup returns null it is tried
                // again on the next call.
                return _clsPerson ?? (_clsPerson = await PersonDal.GetByPersonIdAsync(ContextGuid, PersonId, token));

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

        }

        public async Task<string> GetFullNameAsync(CancellationToken token = default(CancellationToken))
        {
            try
            {
                // The null-conditional gives a null name when no person is found, and that null
                // then appears as empty text in the log messages built by SaveAsync and
                // DeleteAsync.
                return (await GetClsPersonAsync(token))?.FullName;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        public async Task<FishHesab> GetClsFishHesabAsync(CancellationToken token)
        {
            // There is no try/catch here, so failures reach the callers above, which log them and
            // rethrow.
            return _clsFishHesab ?? (_clsFishHesab = await FishHesab.GetAsync(ContextGuid, HesabId, token));

        }
        public async Task<string> GetHesabTitleAsync(
            CancellationToken token = default(CancellationToken))
        {
            try
            {
                return (await GetClsFishHesabAsync(token))?.Name;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// مانده باقیمانده
        /// </summary>
        public decimal Remined
        {
            get
            {
                // Details that AgreedDeductionDetComparer treats as equal are counted once.
                // Example: AmountPayable 1,000,000 with detail prices 200,000, 200,000 (equal by
                // the comparer) and 300,000 gives 1,000,000 − 500,000 = 500,000. The result goes
                // negative when the distinct prices add up to more than AmountPayable.
                return AmountPayable - AgreedDeductionDets.Distinct(new AgreedDeductionDetComparer()).Sum(q => q.Price);
            }
        }

        /// <summary>
        /// Defaults to construction time for new records; LoadData replaces it when the column is
        /// not NULL, and the log messages show it as the start date.
        /// </summary>
        public DateTime DateCreatedM { get; set; } = DateTime.Now;
        public string Description { get; set; } = "";
        private FishHesab _clsFishHesab;
        private PersonDal _clsPerson;

        #endregion
        /// <summary>
        /// Start The Class AgreedDeduction
        /// </summary>
        public AgreedDeduction(string contextGuid)
        {
            ContextGuid = contextGuid;

        }

        #region GET By id

        /// <summary>
        /// Returns null when the procedure yields no row for the id.
        /// </summary>
        public static async Task<AgreedDeduction> GetAsync(string contextGuid, int id, CancellationToken token = default(CancellationToken))
        {
            try
            {
                AgreedDeduction ret = null;

                using (var cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (var cmd = new SqlCommand("sp_AgreedDeduction_SelectRow", cn))
                    {
                        cmd.Parameters.AddWithValue("Id", id);
                        cmd.CommandType = CommandType.StoredProcedure;
                        await cn.OpenAsync(token);
                        using (var dr = await cmd.ExecuteReaderAsync(token))
                        {
                            // Only the first row is used, even if the procedure returns more.
                            if (await dr.ReadAsync(token))
                                ret = LoadData(contextGuid, dr);

                            cn.Close();
                            return ret;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

        }

        /// <summary>
        /// Copies a column only when its text form differs from that of DBNull, so NULL columns
        /// keep the constructor defaults. The direct casts require the column types to be exactly
        /// int, decimal and DateTime, or they throw InvalidCastException.
        /// </summary>
        private static AgreedDeduction LoadData(string contextGuid, SqlDataReader dr)
        {
            try
            {
                AgreedDeduction prop = new AgreedDeduction(contextGuid);

                if (dr["Id"].ToString() != DBNull.Value.ToString())
                    prop.Id = (int)dr["Id"];
                if (dr["HesabId"].ToString() != DBNull.Value.ToString())
                    prop.HesabId = (int)dr["HesabId"];
                if (dr["PersonId"].ToString() != DBNull.Value.ToString())
                    prop.PersonId = (int)dr["PersonId"];
                if (dr["Description"].ToString() != DBNull.Value.ToString())
                    prop.Description = dr["Description"].ToString();
                if (dr["DateCreatedM"].ToString() != DBNull.Value.ToString())
                    prop.DateCreatedM = (DateTime)dr["DateCreatedM"];
                if (dr["AmountPayable"].ToString() != DBNull.Value.ToString())
                    prop.AmountPayable = (decimal)dr["AmountPayable"];
                if (dr["MonthlyInstallment"].ToString() != DBNull.Value.ToString())
                    prop.MonthlyInstallment = (decimal)dr["MonthlyInstallment"];
                // Stored unparsed; the JSON is only deserialized if AgreedDeductionDets is read
                // later.
                if (dr["AgreedDeductionDetsJson"].ToString() != DBNull.Value.ToString())
                    prop._agreedDeductionDetsJson = dr["AgreedDeductionDetsJson"].ToString();
                
                return prop;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

        }

        #endregion

        #region Save

        public async Task<bool> SaveAsync(CancellationToken token = default(CancellationToken))
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                {
                    // The command text is left empty here and set below once Id decides between
                    // insert and update, so both paths share the parameters added first.
                    using (var cmd = new SqlCommand("", cn) { CommandType = CommandType.StoredProcedure })
                    {

                        cmd.Parameters.AddWithValue("HesabId", HesabId);
                        cmd.Parameters.AddWithValue("PersonId", PersonId);
                        cmd.Parameters.AddWithValue("Description", Description);
                        cmd.Parameters.AddWithValue("DateCreatedM", DateCreatedM);
                        cmd.Parameters.AddWithValue("AmountPayable", AmountPayable);
                        cmd.Parameters.AddWithValue("MonthlyInstallment", MonthlyInstallment);
                        // Reading the property first parses any JSON loaded from the database, so
                        // untouched details round-trip unchanged; an empty list is written as an
                        // empty JSON array.
                        _agreedDeductionDetsJson = JsonConvert.SerializeObject(AgreedDeductionDets);
                        cmd.Parameters.AddWithValue("AgreedDeductionDetsJson", _agreedDeductionDetsJson);

                        await cn.OpenAsync(token);

                        // The name is fetched before the write so it is ready for the log message
                        // on both paths.
                        var fullName = await GetFullNameAsync(token);

                        var fullnamea = fullName;
                        fullName = null;
                        // An Id of zero or less marks a record that has not been stored yet.
                        if (Id <= 0)
                        {
                            cmd.CommandText = "dbo.sp_AgreedDeduction_Insert";
                            // The first column of the first row returned by the insert procedure
                            // becomes the new Id; if nothing comes back, Id stays at or below
                            // zero.
                            var result = await cmd.ExecuteScalarAsync(token);
                            if (result != null)
                                Id = Convert.ToInt32(result.ToString());

                            var hesabTitle = await GetHesabTitleAsync(token);
                            // Amounts use the N0 format, which rounds to whole numbers with group
                            // separators, for example 1500000.6 becomes 1,500,001 under a culture
                            // that groups with commas.
                            var msg = "  [افزودن کسورات توافقی] : " + fullnamea +
                                      " [و شرح حساب ] : " + hesabTitle + " [مبلغ] " + AmountPayable.ToString("N0") +
                                      " [و مبلغ هر قسط] " + MonthlyInstallment.ToString("N0") +
                                      " [و تاریخ شروع] " + MiladiToCalture(DateCreatedM);
                            hesabTitle = null;
                            fullnamea = null;
                            // The log gets the message, an action key, the record Id and a JSON
                            // snapshot of this object.
                            await User.LogUsers.RegisterNewLogAsync(ContextGuid, msg, "AgreedDeduction.AgreedDeductionInsert", Id.ToString(), JsonConvert.SerializeObject(this));
                            result = null;
                            msg = null;

                        }
                        else
                        {
                            cmd.CommandText = "dbo.sp_AgreedDeduction_Update";
                            // Id is added only on the update path, so the insert procedure never
                            // receives it.
                            cmd.Parameters.AddWithValue("Id", Id);
                            await cmd.ExecuteNonQueryAsync(token);
                            var hesabTitleold = await GetHesabTitleAsync(token);
                            var msg = "  [ویرایش کسورات توافقی ] : " + fullnamea +
                                      " [و شرح حساب ] : " + hesabTitleold + " [مبلغ] " + AmountPayable.ToString("N0") +
                                      " [و مبلغ هر قسط] " + MonthlyInstallment.ToString("N0") +
                                      " [و تاریخ شروع] " + MiladiToCalture(DateCreatedM);
                            fullnamea = null;
                            hesabTitleold = null;
                            await User.LogUsers.RegisterNewLogAsync(ContextGuid, msg, "AgreedDeduction.AgreedDeductionUpdate", Id.ToString(), JsonConvert.SerializeObject(this));
                            msg = null;


                        }

                        cn.Close();

                        // Success is always reported as true; failures surface as exceptions, not
                        // as false.
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

        }




        #endregion
        #region Delete

        public async Task<bool> DeleteAsync(CancellationToken token = default(CancellationToken))
        {
            try
            {
                using (SqlConnection cn = new SqlConnection(ContextGuid.GetSqlConnectionString()))
                {
                    using (var cmd = new SqlCommand("[dbo].[sp_AgreedDeduction_DeleteRow]", cn))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("Id", Id);
                        await cn.OpenAsync(token);
                        // The rows affected are not checked, so the method returns true even if no
                        // row had this Id.
                        await cmd.ExecuteNonQueryAsync(token);
                        cn.Close();

                        // The lookups run after the connection is closed, and the message uses the
                        // amounts and date held in memory, not values re-read from the database.
                        var fullName = await GetFullNameAsync(token);
                        var fullNamea = fullName;
                        fullName = null;
                        var hesabTitle = await GetHesabTitleAsync(token);
                        var hesabTitlea = hesabTitle;
                        hesabTitle = null;
                        var msg = "[حذف کسورات توافقی] : " + fullNamea + " [و شرح حساب ] : " + hesabTitlea + " [مبلغ] " +
                                  AmountPayable.ToString("N0") + " [و مبلغ هر قسط] " + MonthlyInstallment.ToString("N0") +
                                  " [و تاریخ شروع] " + MiladiToCalture(DateCreatedM);
                        fullNamea = null;
                        hesabTitlea = null;


                        await User.LogUsers.RegisterNewLogAsync(ContextGuid, msg, "AgreedDeduction.AgreedDeductionDelete", Id.ToString(), JsonConvert.SerializeObject(this));

                        msg = null;
                        return true;
                    }

                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

        }


        #endregion

        #region GetAll

        /// <summary>
        /// The person ids are passed as one string, and the stored procedure decides how they are
        /// split; an empty result gives an empty list, not null.
        /// </summary>
        public static async Task<List<AgreedDeduction>> GetAllAsync(string contextGuid, string personIDs, DateTime startDate, DateTime endDate, CancellationToken token = default(CancellationToken))
        {
            try
            {
                List<AgreedDeduction> ret = new List<AgreedDeduction>();
                using (SqlConnection cn = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (var cmd = new SqlCommand("[sp_AgreedDeduction_SelectAll]", cn))
                    {
                        cmd.Parameters.AddWithValue("personIDs", personIDs);
                        cmd.Parameters.AddWithValue("startDate", startDate);
                        cmd.Parameters.AddWithValue("endDate", endDate);
                        cmd.CommandType = CommandType.StoredProcedure;

                        await cn.OpenAsync(token);


                        using (var dr = await cmd.ExecuteReaderAsync(token))
                        {
                            while (await dr.ReadAsync(token))
                                ret.Add(LoadData(contextGuid, dr));

                            cn.Close();
                            return ret;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

        }

        /// <summary>
        /// Keeps only records with a positive balance, which parses every record's detail JSON.
        /// Example: AmountPayable 600,000 with distinct detail prices totalling 600,000 gives a
        /// balance of 0, so that record is dropped.
        /// </summary>
        public static async Task<List<AgreedDeduction>> GetAllRemnantAsync(string contextGuid, string personIDs, DateTime startDate, DateTime endDate, CancellationToken token)
        {
            var all = await GetAllAsync(contextGuid, personIDs, startDate, endDate, token);

            return all.Where(q => q.Remined > 0).ToList();
        }

        #endregion
    }
}
