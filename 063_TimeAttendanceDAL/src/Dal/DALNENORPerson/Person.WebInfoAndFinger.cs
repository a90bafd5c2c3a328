using System.Data.SqlClient;
using PacketParser;
using PacketParser.Attendance.Entities;
using PacketParser.Entities.Attendance;
using Serilog;
using SmartAssembly.Attributes;
using System.ComponentModel;
using System.Data;
using System.Runtime.InteropServices;
using System.Text.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.Salary;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Settings;

namespace TimeAttendanceDAL.Dal.DALNENORPerson
{
    // [Serializable] is on Person.LoadSaveEnroll.cs
    [DoNotPruneType]
    public partial class Person : PersonBase
    {
        #region تبدیل تمام اطلاعات پرسنل مورد نظر

        #region Web
        /// <summary>
        /// Builds the web view of one employee: the contract in force today, attendance for the
        /// current Persian month and the two before it, leave under that contract, and pay slips
        /// between dateStart and dateEnd. The attendance window always follows today's date, so
        /// dateStart and dateEnd only limit the pay slips.
        /// </summary>
        [ComVisible(false)]
        public async Task<WebAttPerson> GetFullWebPersonInfoWithTaradodsAsync(
            Guid contextGuid,
            int personId,
            DateTime dateStart,
            DateTime dateEnd,
            CancellationToken token)
        {
            StringBuilder sb = new StringBuilder();
            try
            {


                sb.AppendLine($"in {DateTime.Now} method GetFullWebPersonInfoWithTaradodsAsync");
                // واکشی پرسنل
                var person = await Person.GetByPersonIdAsync(contextGuid, personId, token);

                // بررسی لغو عملیات
                token.ThrowIfCancellationRequested();

                // واکشی قرارداد
                var gharardad = await GharardadNew.GetAsync(contextGuid, personId, DateTime.Now, token);

                // بررسی لغو عملیات
                token.ThrowIfCancellationRequested();

                // واکشی تردد
                List<TaradodFull> taradods = new List<TaradodFull>();
                DateTime currentDate = PacketParser.LanguageAndCalendar.Instance.CaltureCalender.Today();

                DateTime startDate = Calendar.StartDayOfPersianMonth(currentDate);
                DateTime endDate = Calendar.EndDayOfPersianMonth(currentDate);
                var taradod = await TaradodFull.CreateAsync(contextGuid, startDate, endDate, person, cancelOperationsOnFirstError: false, cancellationToken: token);
                if (taradod != null)
                {
                    await taradod.FillTaradodFullPropertysAsync(token); // واکشی تایید/حکم
                    taradods.Add(taradod);

                }

                // Goes back one month, then two, so the list holds the current month first and the
                // oldest last. For example, if today is in month 7, the list is months 7, 6, 5.
                for (int i = -1; i >= -2; i--)
                {
                    // Each offset is taken from today again rather than from the previous
                    // currentDate, so the two steps do not build on each other.
                    currentDate = Calendar.AddMonth(LanguageAndCalendar.Instance.CaltureCalender.Today(), i);
                    startDate = Calendar.StartDayOfPersianMonth(currentDate);
                    endDate = Calendar.EndDayOfPersianMonth(currentDate);

                    // بررسی لغو عملیات
                    token.ThrowIfCancellationRequested();

                    // With cancelOperationsOnFirstError false, an error in one month is not meant
                    // to stop the loading of that month's data.
                    taradod = await TaradodFull.CreateAsync(contextGuid, startDate, endDate, person, cancelOperationsOnFirstError: false, cancellationToken: token);

                    if (taradod != null)
                    {
                        await taradod.FillTaradodFullPropertysAsync(token); // واکشی تایید/حکم
                        taradods.Add(taradod);

                    }

                }
                // بررسی لغو عملیات
                token.ThrowIfCancellationRequested();

                // When no contract is found, ID 0 is passed, so leave is looked up under contract
                // 0.
                var morakhasi = await Morakhasi.GetAsync(contextGuid, gharardad?.ID ?? 0, token);

                // فیش
                var list = await Fish.GetAllAsync(contextGuid, new List<int>(1) { personId }, dateStart, dateEnd, cancelOperationsOnFirstError: true, cancellationToken: token);

                // The empty last argument is passed through to the mapper as it stands.
                var webPerson = await MapToWebPersonAsync(contextGuid, person, gharardad, taradods, morakhasi, list, token, "");
                return webPerson;
            }
            catch (OperationCanceledException)
            {
                throw; // انتشار خطای لغو عملیات
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }

        }

        #endregion
        #endregion

        #region شماره تخصیصی شخص
        private string _groupName;
#if OTHER_VERSION // repeats a member of the kept Person pieces (Person.LoadSaveEnroll.cs, Person.Repo.cs, Person.FactoryAndVacations.cs)
        [Browsable(false)]
        [ComVisible(false)]
        public async Task<string> LoadGroupNameAsync(CancellationToken token)
        {
            try
            {
                
                // The name is cached for the life of this instance, so a later change to the group
                // is not seen. The context comes from this person's ContextGuid.
                _groupName ??= (await PersonGroup.GetAsync(ContextGuid, GroupId, token)).Name;

                return _groupName;
            }
            catch (OperationCanceledException)
            {
                throw; // انتشار خطای لغو عملیات
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }

        }
#endif
        #endregion

        #region کارت های پرسنل
        List<HardwareCodeCUSView> _hardWareCodes;
        [Browsable(false)]
        public async Task<List<HardwareCodeCUSView>> GetPersonHardWaresAsync(CancellationToken token)
        {
            try
            {
                // A cancelled token gives null here instead of throwing, so callers must handle a
                // null list.
                if (token.IsCancellationRequested) return null;

                // A person without a positive Id never queries and gets null. Otherwise the cards
                // are loaded once and then reused.
                if (Id > 0 && _hardWareCodes == null)
                {
                    _hardWareCodes = await HardwareCodeCUSView.GetAsync(ContextGuid, Id, token);
                }

                return _hardWareCodes;
            }
            catch (OperationCanceledException)
            {
                throw; // انتشار خطای لغو عملیات
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }

        }
        #endregion
        #region اثر انگشت
        private string _strEnrollDatas = null;
        [Browsable(false)]
        [ComVisible(false)]
        public async Task<string> GetFingerAsync(CancellationToken token)
        {
            try
            {
                // LoadEnrollDataAsync never returns null, so after one successful load this
                // instance does not query the database again, even when no fingerprint was stored.
                _strEnrollDatas ??= await LoadEnrollDataAsync(token);

                return _strEnrollDatas;
            }
            catch (OperationCanceledException)
            {
                throw; // انتشار خطای لغو عملیات
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }

        }
        #endregion

        #region فراخوانی آخرین اطلاعات یک شخص از دیتابیس
        /// <summary>
        /// Always returns a Person object. When no row matches, it is a new person built only from
        /// contextGuid, so callers must check its fields to tell whether anything was found.
        /// </summary>
        [Browsable(false)]
        /// <summary>
        /// get person data from db by device and person number
        /// </summary>
        /// <param name="deviceId">Device Address</param>
        /// <param name="personNo">Person Number</param>
        /// <returns>the loaded person, or an empty person if none was found</returns>
        [ComVisible(false)]
        public async Task< Person> GetByDeviceIdPersonNoAsync(Guid contextGuid, int deviceId, int personNo, CancellationToken token)
        {
            try
            {

                Person person = new Person(contextGuid);
                using (SqlConnection sqlconnection = new SqlConnection(Extensions.GetSqlConnectionString( contextGuid)))
                using (SqlCommand cmd = new SqlCommand("[sp_Person_SelectBy_deviceIdPersonNo]", sqlconnection))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@DeviceID", deviceId);
                    cmd.Parameters.AddWithValue("@PersonNo", personNo);

                    await sqlconnection.OpenAsync(token);
                    using (SqlDataReader m_dr = await cmd.ExecuteReaderAsync(token))
                    {
                        // Only the first row is read, so if several persons match the device and
                        // number, the others are ignored.
                        if (await m_dr.ReadAsync(token))
                            person = LoadData(contextGuid, m_dr);
                        m_dr.Close();
                    }
                    sqlconnection.Close();
                    return person;
                }
            }
            catch (OperationCanceledException)
            {
                throw; // انتشار خطای لغو عملیات
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }
        #endregion

        #region بارگذاری اثر انگشت

#if OTHER_VERSION // repeats a member of the kept Person pieces (Person.LoadSaveEnroll.cs, Person.Repo.cs, Person.FactoryAndVacations.cs)
        /// <summary>
        /// بارگذاری اثر انگشت شخص
        /// </summary>
        /// <returns>اثر انگشت</returns>
        [ComVisible(false)]
        public async Task<string> LoadEnrollDataAsync(CancellationToken token)
        {
            try
            {
                byte[] optionDataInByte = null;
                // The connection uses this person's context.
                using (SqlConnection sqlconnection = new SqlConnection(Extensions.GetSqlConnectionString(ContextGuid)))
                using (SqlCommand cmd = new SqlCommand("Select EnrollData from Person Where ID = @ID", sqlconnection))
                {
                    cmd.CommandType = CommandType.Text;
                    cmd.Parameters.AddWithValue("@ID", Id);

                    await sqlconnection.OpenAsync(token);
                    using (SqlDataReader sqldatareaderEnroll = await cmd.ExecuteReaderAsync(token))
                    {
                        if (await sqldatareaderEnroll.ReadAsync(token))
                        {
                            // A NULL EnrollData column leaves optionDataInByte null, so the method
                            // returns an empty string.
                            if (sqldatareaderEnroll["EnrollData"].ToString() != DBNull.Value.ToString())
                                optionDataInByte = (byte[])sqldatareaderEnroll["EnrollData"];
                        }
                        sqlconnection.Close();
                    }
                }
                // The stored bytes are decoded as UTF-8 text. A missing row and a NULL column both
                // give an empty string, so callers cannot tell the two apart.
                return (optionDataInByte != null ? Encoding.UTF8.GetString(optionDataInByte) : "");
            }
            catch (OperationCanceledException)
            {
                throw; // انتشار خطای لغو عملیات
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                throw;
            }
        }
#endif
        #endregion


    }
}
