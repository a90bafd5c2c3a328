/*
 * Loads and caches all persons for one context, builds a person's temporary vacation list, deletes
 * a person row with a user log entry, builds a person's login link, finds an active person id by
 * tafsil code and creates an unsaved new person. LoadPersonAsync shares Persons,
 * _personsContextGuid and LastUpdateTime with every caller, and reads or writes them only under
 * PersonsCacheLock. SetTempVacationAsync reads person.TaradodFulls as it stands and does not load
 * it, so it must be filled beforehand for those vacation ranges to be included.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using Serilog;
using PacketParser;
using PacketParser.Attendance.Entities;
using PacketParser.Entities.Attendance;
using TimeAttendanceDAL.Mapper;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Dal.User;
namespace TimeAttendanceDAL.Dal.DALNENORPerson
{ 
	// [Serializable] is on Person.LoadSaveEnroll.cs
	[SmartAssembly.Attributes.DoNotPruneType]
	public partial class Person : PersonBase
	{ 
        #region LoadPerson 
        /// <summary>
        /// Guards the three cache fields together, so a reader never sees a list from one context
        /// paired with another context's guid or time.
        /// </summary>
        private static readonly object PersonsCacheLock = new object();
        private static Guid _personsContextGuid;

        public static async Task<List<Person>> LoadPersonAsync(Guid contextGuid, bool personStatus, List<int> listPersonId=null, System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
		{
            try
            {
                List<Person> returnList = null;
                lock (PersonsCacheLock)
                {
                    // A cache hit needs the same context and a load within the last 60 seconds.
                    // For example, a load at 10:00:00 is reused by a call at 10:00:45, but a call
                    // at 10:01:01 reloads; a call for another context always reloads and replaces
                    // the cache.
                    if (_personsContextGuid == contextGuid && LastUpdateTime.AddSeconds(60) >= DateTime.Now)
                        returnList = Persons;
                }

                // The query runs outside the lock, so two callers that miss at the same time both
                // load, and the later one's list replaces the earlier one.
                if (returnList == null)
                {
                    var persons = new List<Person>();
                    using (var con = new System.Data.SqlClient.SqlConnection(contextGuid.GetSqlConnectionString()))
                    using (var cmd = new System.Data.SqlClient.SqlCommand("[sp_Person_SelectAll]", con))
                    {
                        cmd.CommandType = System.Data.CommandType.StoredProcedure;
                       
                        // Ids are filtered in memory below, not through this parameter.
                        cmd.Parameters.AddWithValue("personIDs", "");

                        await con.OpenAsync(token);
                        using (var dr = await cmd.ExecuteReaderAsync(token))
                        {
                            while (await dr.ReadAsync(token))
                            {
                                token.ThrowIfCancellationRequested();
                                persons.Add(LoadData(contextGuid, dr));
                            }
                            dr.Close();
                            con.Close();

                            // The cache is replaced only after every row has been read, so a
                            // cancelled or failed read keeps the previous cache.
                            lock (PersonsCacheLock)
                            {
                                Persons = persons;
                                _personsContextGuid = contextGuid;
                                LastUpdateTime = DateTime.Now;
                            }
                            returnList = persons;
                        }
                    }
                }

                // With no filter applied, the cached list itself is returned and is shared with
                // other callers; each filter builds a new list.
                if (personStatus)
                    returnList = returnList.Where(p => p != null && p.St).ToList();

                // A null or empty id list means no id filter. A null person counts as id 0 here.
                if (listPersonId?.Any() == true)
                    returnList = returnList?.Where(p => listPersonId.Contains(p?.Id ?? 0)).ToList();


                return returnList;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
			catch (Exception ex)
			{
				Log.Error(ex, "");
                throw;
			}
		}
        #endregion
        #region SetTempVacation 
        /// <summary>
        /// Any error, cancellation included, is logged and swallowed, so callers never see a
        /// failure from this method.
        /// </summary>
        public static async Task SetTempVacationAsync(Guid contextGuid, Person person, System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
		{
            try
            {
                if (person != null )
                {
                    var vacationList = new List<WebAttTempVacations>();
                    var result = await Morakhasidaily.GetAllAsync(contextGuid, person.Id, token: token);
                    if (result != null && result.Any())
                    {
                        // The alias points at the same list, so the mapped leave records go into
                        // vacationList.
                        var vl = vacationList;
                        vl.AddRange(await TempVacationMapper.Instance.MapListAsync(contextGuid, result,null, "", token));
                        vl = null;
                    }

                    if (person.TaradodFulls?.Any() == true)
                    {
                        var taradodDetsList = new List<WebAttTaradodDet>();
                        foreach (var taradodFull in person.TaradodFulls)
                        {
                            // Only detail rows with both a vacation start and end become entries;
                            // a row with just one of them is skipped.
                            if (taradodFull?.ListTaradodDets?.Any() == true)
                                foreach (var taradodFullDet in taradodFull.ListTaradodDets)
                                    if (taradodFullDet?.TaradodDet?.VacationStart != null && taradodFullDet.TaradodDet.VacationEnd != null)
                                        taradodDetsList.Add(taradodFullDet.TaradodDet);
                        }

                        if (taradodDetsList?.Any() == true)
                        {
                            var tdl = taradodDetsList.Select(taradodDet => new WebAttTempVacations
                            {
                                DateFrom = taradodDet.VacationStart,
                                DateTo = taradodDet.VacationEnd,
                                Description =
                                    $"بازه {taradodDet.VacationStart:yyyy/MM/dd }- {taradodDet.VacationEnd:yyyy/MM/dd} فرمان در همین بازه نیست",
                                SecondaryKeyA = "ObviRio"
                            });
                            vacationList.AddRange(tdl);
                        }
                    }

                    // When nothing was found, TempVacationList is left as it was rather than
                    // cleared; otherwise entries are ordered by start, then by end.
                    if (vacationList?.Any() == true)
                        person.TempVacationList = vacationList.OrderBy(q => q.DateFrom).ThenBy(q => q.DateTo).ToList();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion

        #region DeleteRow 
        public async Task<bool> DeleteRowAsync(System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
		{
			try
			{
				// The connection uses the cache's context, not this person's ContextGuid.
				using (var con = new System.Data.SqlClient.SqlConnection(EntityCacheConfig.CacheInstance.ContextGuid.GetSqlConnectionString()))
				using (var cmd = 
						new System.Data.SqlClient.SqlCommand("[dbo].[sp_Person_DeleteRow]", con)
					{
						CommandType = System.Data.CommandType.StoredProcedure
					})
				{
                    cmd.Parameters.AddWithValue("ID", Id);
                    
					await con.OpenAsync(token);
					await cmd.ExecuteNonQueryAsync(token);
					con.Close();

					// The log entry is written after the delete; if logging throws, the row is
					// already gone and the error still reaches the caller.
					var info = $"[حذف اطلاعات پرسنلی] : {FullName} [با کد تفصیلی  ] : {CodeTafsil}";
					await LogUsers.RegisterNewLogAsync(EntityCacheConfig.CacheInstance.ContextGuid,info,"Personnel.PersonnelDelete", this, Id.ToString());
				}
				// Failures are rethrown, so this returns only true.
				return true;
			}
			catch (OperationCanceledException)
			{
				throw;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}
		}
        #endregion
        #region P800Link 
        public static async Task<string> GetP800LinkAsync(Guid contextGuid, Person person, System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
		{
            try
            {
                // A person without a stored hash longer than one character or without a user name
                // gets the placeholder text instead of a link.
                if (person.HashPassword == null || person.HashPassword.Length <= 1 || string.IsNullOrEmpty(person.UserName))
                    return "---";

                var settings = await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(contextGuid, token);

                // The hash input joins the user name, the Base64 of the stored hash, the person's
                // guid and the settings user name, with the guid also passed separately. '/' and
                // '+' are removed from the Base64 result so it can sit in one path segment.
                var hashPassword = Convert.ToBase64String(
                    CashierBusiness.CalcHashedPassword(
                        $"{person.UserName}{Convert.ToBase64String(person.HashPassword)}{person.Guid}{ settings.WebServiceKey.NPACCUserName}", person.Guid)).Replace("/", "").Replace("+", "");

                var note = $"https://attendance-portal.example/Login/{settings.WebServiceKey.NPACCUserName}/{hashPassword}";

                return note;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        #endregion
        #region GetPersonIdByTafsil 
        public static async Task<int> GetPersonIdByTafsilAsync(Guid contextGuid, string codeT, System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
		{ 
            try 
            { 
                using (var co = new System.Data.SqlClient.SqlConnection(contextGuid.GetSqlConnectionString()))
                using (var cmd = 
					new System.Data.SqlClient.SqlCommand("select ID from [Person] where [St]='true' and CodeTafsil=@codeTafsil", co))
				{
                    // The code is passed through Text.RemoveNoNumbers before it is matched.
                    cmd.Parameters.AddWithValue("codeTafsil", PacketParser.Text.RemoveNoNumbers(codeT));

                    await co.OpenAsync(token);

					// Only rows with St true match, and only the first column of the first row is
					// read.
					var result = await cmd.ExecuteScalarAsync(token);

					co.Close();
					
					// No match gives 0, so callers treat 0 as not found.
					return result == null ? 0 : int.Parse(result.ToString());
				}
			}
			catch (OperationCanceledException)
			{
				throw;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}
		}
        #endregion
        #region NewPerson 
        public static async Task<Person> NewPersonAsync(Guid contextGuid, System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
		{ 
            try 
            { 
				var personNew =  new Person(contextGuid); 
                // Both codes are fetched from the database, moein first, but the new person is not
                // saved here.
                personNew.CodeMoein = await Person.NextCodeMoeinAsync(contextGuid, token); 
                personNew.CodeTafsil = await Person.NextCodeTafsilAsync(contextGuid, token);

                personNew.Jensiat = 0;
                personNew.GroupId = 1;
                personNew.TitleId = 1;
                return personNew;
            }
			catch (OperationCanceledException)
			{
				throw;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
				throw;
			}
		}
        #endregion

    }
}
