using PacketParser.Attendance.Entities;
using PacketParser.Entities.Attendance;
using Serilog;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Settings;
using SmartAssembly.Attributes;
using System;
using PacketParser;
using System.Text;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Dal.Salary;
using PacketParser.Attendance;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.Device;
using System.Linq;
using System.Diagnostics.Eventing.Reader;

namespace TimeAttendanceDAL.Dal.DALNENORPerson
{
    [DoNotPruneType]
    public partial class Person : PersonBase
    {
        #region Public Static Methods
        /// <summary>
        /// Looks up one person by clocking device and badge number through a stored procedure.
        /// </summary>
        public static async Task<Person> GetByDeviceIdAndPersonNoAsync(Guid contextGuid, int deviceId, int personNo, CancellationToken token)
        {
            try
            {
                // If no row matches, the caller gets this empty Person built from contextGuid
                // rather than null.
                var person = new Person(contextGuid);
                using (var con = new SqlConnection(contextGuid.GetSqlConnectionString()))
                {
                    using (var cmd = new SqlCommand("[sp_Person_SelectBy_deviceIdPersonNo]", con))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("@DeviceID", deviceId);
                        cmd.Parameters.AddWithValue("@PersonNo", personNo);

                        await con.OpenAsync(token);
                        using (var reader = await cmd.ExecuteReaderAsync(token))
                        {
                            if (await reader.ReadAsync(token))
                                person = Person.LoadData(contextGuid, reader);
                            reader.Close();
                        }

                        con.Close();
                    }
                }
                return person;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception exc) { Log.Error(exc, ""); throw; }
        }
#if OTHER_VERSION // repeats a member of the kept Person pieces (Person.LoadSaveEnroll.cs, Person.Repo.cs, Person.FactoryAndVacations.cs)
        /// <summary>
        /// Reads the enrolment blob by Id using the cached context's connection rather than this
        /// instance's ContextGuid.
        /// </summary>
        private async Task<string> LoadEnrollDataAsync(CancellationToken token)
        {
            try
            {
                byte[] enrollByte = null;
                using (var sqlConnection = new SqlConnection(EntityCacheConfig.CacheInstance.ContextGuid.GetSqlConnectionString()))
                {
                    using (var command = new SqlCommand("Select EnrollData from Person Where ID = @ID", sqlConnection))
                    {
                        command.CommandType = CommandType.Text;
                        command.Parameters.AddWithValue("@ID", this.Id);
                        await sqlConnection.OpenAsync(token);
                        using (var reader = await command.ExecuteReaderAsync(token))
                        {
                            if (await reader.ReadAsync(token))
                            {
                                // The DBNull test compares string forms: a null column becomes the
                                // empty string from DBNull.ToString, so a non-null column whose
                                // text is also empty would count as null; any non-null value must
                                // be a byte array or the cast throws.
                                enrollByte = reader["EnrollData"].ToString() != DBNull.Value.ToString() ? (byte[])reader["EnrollData"] : null;
                            }
                        }

                        sqlConnection.Close();
                    }

                    // Absent row, null column and empty bytes all yield an empty string, never
                    // null, so the cache in GetStrEnrollDataAsync is filled after one query even
                    // when nothing is enrolled.
                    return enrollByte != null ? System.Text.Encoding.UTF8.GetString(enrollByte) : "";

                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception exc) { Log.Error(exc, ""); throw; }
        }
#endif
#if OTHER_VERSION // repeats a member of the kept Person pieces (Person.LoadSaveEnroll.cs, Person.Repo.cs, Person.FactoryAndVacations.cs)
        public async Task<string> GetGroupNameAsync(CancellationToken token)
        {
            try
            {
                // The name is cached on first success; a null group name from the lookup is stored
                // as null and fetched again on the next call.
                if (this._groupName == null)
                {
                    PersonGroup prsnGroup = await PersonGroup.GetAsync(EntityCacheConfig.CacheInstance.ContextGuid, GroupId, token);
                    // A null group from PersonGroup.GetAsync throws here and is logged and
                    // rethrown.
                    this._groupName = prsnGroup.Name;
                }
                return this._groupName;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception exc) { Log.Error(exc, ""); throw; }
        }
#endif
        public async Task<List<HardwareCodeCUSView>> GetHardwareCode_PersonBook(CancellationToken token)
        {
            try
            {
                // A cancelled token returns null here instead of throwing, unlike the other
                // methods, so callers must handle a null list.
                if (token.IsCancellationRequested == true)
                    return null;
                // With an Id of zero or less no query is made and the cached field is returned as
                // it stands, possibly null.
                if (this.Id > 0)
                    if (this._hardWareCodes == null)
                    {
                        this._hardWareCodes = await Device.HardwareCodeCUSView.GetAsync(this.ContextGuid, this.Id, token);
                    }
                return this._hardWareCodes;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception exc) { Log.Error(exc, ""); throw; }
        }
        /// <summary>
        /// Enrolment text is loaded once per instance; the empty-string result for no data is
        /// cached too.
        /// </summary>
        public async Task<string> GetStrEnrollDataAsync(CancellationToken token)
        {
            try
            {
                if (this._strEnrollDatas == null)
                {
                    this._strEnrollDatas = await this.LoadEnrollDataAsync(token);
                }

                return this._strEnrollDatas;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception exc) { Log.Error(exc, ""); throw; }
        }
        /// <summary>
        /// Builds the web profile: the current Persian month plus the two before it, leave for the
        /// contract in force now, and payslips between dateStart and dateEnd.
        /// </summary>
        public async static Task<WebAttPerson> GetFullWebPersonInfoWithTaradodsAsync(CancellationToken token, Guid contextGuid, int personId, DateTime dateStart, DateTime dateEnd)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Format("in {0} method GetFullWebPersonInfoWithTaradodsAsync", DateTime.Now));
            try
            {
                var personbase = await Person.GetByPersonIdAsync(contextGuid, personId, token);
                token.ThrowIfCancellationRequested();

                var currentGhararad = await GharardadNew.GetAsync(contextGuid, personId, DateTime.Now, token);
                token.ThrowIfCancellationRequested();

                List<TaradodFull> taradodFulls = new List<TaradodFull>();
                // Months are taken from the Persian calendar's today, not from dateStart and
                // dateEnd, which only bound the payslips.
                string shamsiDate = LanguageAndCalendar.Instance.CaltureCalender.Today();

                DateTime startMonth = shamsiDate.StartDayOfPersianMonth();
                DateTime endMonth = shamsiDate.EndDayOfPersianMonth();


                var taradodFullMonth = await TaradodFull.CreateAsync(contextGuid, startMonth, endMonth, personbase, null, false, token);

                if (taradodFullMonth != null)
                {
                    await taradodFullMonth.FillTaradodFullPropertysAsync(token);

                    // The inner check repeats the outer one, so the current month's properties are
                    // filled twice before it is added.
                    if (taradodFullMonth != null)
                    {
                        await taradodFullMonth.FillTaradodFullPropertysAsync(token);
                        taradodFulls.Add(taradodFullMonth);
                    }
                }
                // i runs -1 then -2, giving the two months before the current one; the list ends
                // up ordered newest first.
                for (int i = -1; i > -3; i--)
                {
                    // Each offset is applied to a fresh today, so months step back from the
                    // current month, not from the previous iteration.
                    shamsiDate = LanguageAndCalendar.Instance.CaltureCalender.Today().AddMonth(i);
                    startMonth = shamsiDate.StartDayOfPersianMonth();
                    endMonth = shamsiDate.EndDayOfPersianMonth();

                    token.ThrowIfCancellationRequested();
                    taradodFullMonth = await TaradodFull.CreateAsync(contextGuid, startMonth, endMonth, personbase, null, false, token);
                    if (taradodFullMonth != null)
                    {
                        await taradodFullMonth.FillTaradodFullPropertysAsync(token);
                        taradodFulls.Add(taradodFullMonth);
                    }

                }
                token.ThrowIfCancellationRequested();

                // With no current contract the leave lookup is made with ID 0.
                Morakhasi morakhasiInfo = await Morakhasi.GetAsync(contextGuid, currentGhararad?.ID ?? 0, token);

                var fishes = await Fish.GetAllAsync(contextGuid, new List<int>() { personId }, dateStart, dateEnd, null, true, token);

                var personWeb = await Person.MapToWebPersonAsync(contextGuid, personbase, new EntityWrapper<GharardadNew>(currentGhararad), taradodFulls, morakhasiInfo, fishes, token, "");

                return personWeb;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception exc) { Log.Error(exc, ""); throw; }
        }

        #endregion
    }
}
