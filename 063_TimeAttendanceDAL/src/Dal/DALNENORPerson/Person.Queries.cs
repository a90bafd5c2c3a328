using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Data.SqlClient;
using System.Data;
using Serilog;
using PacketParser.Attendance.Entities;
using FormCustom;
using PacketParser;
using Newtonsoft.Json;
using SmartAssembly.Attributes;
using TimeAttendanceDAL.Dal.Enroll;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDevices;

namespace TimeAttendanceDAL.Dal.DALNENORPerson
{
    // [Serializable] is on Person.LoadSaveEnroll.cs
    [DoNotPruneType]
    public partial class Person : PersonBase
    {

        #region   async-

#if OTHER_VERSION // repeats Person.Repo.cs's GetAllAsync
        public static async Task<List<Person>> GetAllAsync(string contextGuid, List<int> listPersonId = null, bool personStatus = true, CancellationToken token = default(CancellationToken))
        {
            try
            {
                // The shared Persons cache is reloaded only when more than 60 seconds have passed
                // since LastUpdateTime; calls inside that window return the previous list, so rows
                // written meanwhile are not seen until the next reload.
                if ( LastUpdateTime.AddSeconds(60)<DateTime.Now)
                {
                    // The timestamp is set before the query runs, so if the load throws, no retry
                    // happens for 60 seconds and Persons keeps its old contents.
                    LastUpdateTime = DateTime.Now;
                    var list = new List<Person>();
                    using (var con = new SqlConnection(contextGuid.GetSqlConnectionString()))
                    using (var command = new SqlCommand("[sp_Person_SelectAll]", con))
                    {
                        command.CommandType = CommandType.StoredProcedure;
                        command.Parameters.AddWithValue("personIDs", "");
                        await con.OpenAsync(token);

                        using (SqlDataReader reader = await command.ExecuteReaderAsync(token))
                        {
                            while (await reader.ReadAsync(token))
                            {
                                token.ThrowIfCancellationRequested();
                                list.Add(LoadData(contextGuid, reader));
                            }
                            reader.Close();
                        }
                        con.Close();
                        // Persons is replaced only after every row has been read, so a cancelled
                        // or failed read never leaves a half-filled cache.
                        Persons = list;
                    }
                }
                var result = Persons;
                // With personStatus false the cached list itself is returned, not a copy, so a
                // caller that changes it changes the cache.
                if (personStatus) result = Persons.Where(p => p != null && p.St).ToList();
                // A null or empty id list means no id filter; for example, an empty list with
                // personStatus true returns every active person.
                if (listPersonId?.Any() == true)
                    result = result?.Where(x => listPersonId.Contains(x.Id)).ToList();
                return result;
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
#endif
        /// <summary>
        /// Not cached; every call queries the database, and a null sentToServerStatus is passed
        /// to the stored procedure as a database null.
        /// </summary>
        public static async Task<List<Person>> GetAll(string contextGuid, bool? sentToServerStatus, CancellationToken token = default(CancellationToken))
        {
            try
            {
                var list = new List<Person>();
                using (var con = new SqlConnection(contextGuid.GetSqlConnectionString()))
                using (var command = new SqlCommand("[sp_Person_SelectAll_BySentToServerStatus]", con))
                {

                    command.Parameters.AddWithValue("sentToServerStatus", (object)sentToServerStatus ?? DBNull.Value);

                    command.CommandType = CommandType.StoredProcedure;
                    command.Parameters.AddWithValue("personIDs", "");
                    await con.OpenAsync(token);

                    using (SqlDataReader reader = await command.ExecuteReaderAsync(token))
                    {
                        while (await reader.ReadAsync(token))
                        {
                            token.ThrowIfCancellationRequested();
                            list.Add(LoadData(contextGuid, reader));
                        }
                        reader.Close();
                    }
                    con.Close();
                }
                return list;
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
        public static async Task<Person> GetAsync(string contextGuid, int personId, CancellationToken token)
        {
            try
            {
                var persons = await GetAllAsync(contextGuid, new List<int>() { personId }, true, token);
                if (persons != null && persons.Count > 0)
                {
                    // The list is already filtered to this id, so more than one row here can only
                    // come from duplicate ids in the cache.
                    var person = persons.SingleOrDefault(pr => pr.Id == personId);
                    return person;
                }
                return null;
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
        public static async Task<Person> GetByGuid(string contextGuid, Guid personGuid)
        {
            try
            {
                // An empty id list applies no filter, so the lookup runs over all active persons
                // in the cache.
                var persons = await GetAllAsync(contextGuid, new List<int>(), true, default(CancellationToken));
                if (persons != null && persons.Count > 0)
                {
                    // SingleOrDefault throws if two active persons share this Guid; that exception
                    // is logged and rethrown.
                    var person = persons.SingleOrDefault(pr => pr.Guid == personGuid);
                    return person;
                }
                return null;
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
        public static async Task<Person> GetByCodeTafsil(string contextGuid, int personCodeTafsil)
        {
            try
            {
                var persons = await GetAllAsync(contextGuid, new List<int>(), true, default(CancellationToken));
                if (persons != null && persons.Count > 0)
                {
                    // Throws if more than one active person has this CodeTafsil; returns null when
                    // none match.
                    var person = persons.SingleOrDefault(pr => pr.CodeTafsil == personCodeTafsil);
                    return person;
                }
                return null;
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
        /// <summary>
        /// Despite its name, this returns how many other active persons share the given CodeMoein
        /// and CodeTafsil, with the row whose ID equals id left out. A result above zero means the
        /// code pair is already in use.
        /// </summary>
        public static async Task<int> GetNextId(string id, string codeM, string codeT, string contextGuid, CancellationToken token = default(CancellationToken))
        {
            try
            {


                using (var con = new SqlConnection((contextGuid).GetSqlConnectionString()))
                using (var command = new SqlCommand("", con))
                {
                    command.Parameters.AddWithValue("@ID", id);
                    command.Parameters.AddWithValue("@CodeMoein", codeM);
                    command.Parameters.AddWithValue("@CodeTafsil", codeT);
                    command.CommandText = @"Select Count(*) from Person Where CodeMoein=@CodeMoein and CodeTafsil=@CodeTafsil and ID<>@ID and St='True'";
                    // Wrapping the count in isnull makes the scalar result always a number, so
                    // ToString and int.Parse never receive DBNull.
                    command.CommandText = "Select isnull((" + command.CommandText + "),0)";
                    await con.OpenAsync(token);
                    var result = (await command.ExecuteScalarAsync(token)).ToString();
                    con.Close();
                    return int.Parse(result);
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

#if OTHER_VERSION // repeats a member of the kept Person pieces (Person.LoadSaveEnroll.cs, Person.Repo.cs, Person.FactoryAndVacations.cs)
        /// <summary>
        /// The enrolment data comes from the cache instance's context, not from a context passed by
        /// the caller.
        /// </summary>
        public async Task LoadEnrollDataAsync(CancellationToken token)
        {
            try
            {

                var listPersonId = new List<int>() { this.Id };
                var list = EnrollManage.GetEnrollManage(EntityCacheConfig.CacheInstance.ContextGuid).GetEnrollDataAsync(listPersonId, token);
                this.SetEnrollDataObj(await list);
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
#endif

        public async Task<List<EnrollData>> GetEnrollDatasAsync(CancellationToken token)
        {
            try
            {
                // The field is read once into a local, so a concurrent change to it cannot make
                // this method return null after the check.
                var tmp = this._enrollDataObj;
                if (tmp == null)
                {
                    var result= await GetStrEnrollDatasAsync(token);
                    // If two calls overlap, both may load and deserialize the data, and the last
                    // one to finish decides what is stored in the field.
                    tmp=this._enrollDataObj = JsonConvert.DeserializeObject<List<EnrollData>>(result);
                }

                return tmp;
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
