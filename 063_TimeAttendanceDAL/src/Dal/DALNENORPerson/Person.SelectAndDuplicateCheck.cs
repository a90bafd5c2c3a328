/*
 * Reads Person records from the SQL Server database chosen by the context Guid and checks whether
 * code pairs are already in use. SelectAllAsync builds each Person from the rows of a stored
 * procedure through LoadData. The three single-person lookups instead call GetAllAsync and pick
 * one match in memory with SingleOrDefault. DuplicateExistsAsync counts conflicting active rows,
 * and the two enroll methods load enroll data for the current instance. Each method lets
 * OperationCanceledException pass unlogged, and logs any other exception before rethrowing it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using PacketParser;
using System.Threading.Tasks;
using PacketParser.Attendance;
using PacketParser.Attendance.Entities;
using System.Linq;
using TimeAttendanceDevices;
using Newtonsoft.Json;
using TimeAttendanceDAL.Dal.Enroll;
using TimeAttendanceDAL.Settings;
using System.Security.Cryptography;
using System.Threading;
using static TimeAttendanceDAL.Dal.User.User;
using PacketParser.Models;
using System.Net.Http;
using Serilog;
using SmartAssembly.Attributes;
using PacketParser.Utility;
using static PacketParser.Client.ClientName;
using System.Threading.Tasks.Dataflow;
using static TimeAttendanceDAL.Dal.DALNENORIdentityType.WorkFlow.SimpleStateHistory;
using static TimeAttendanceDAL.Dal.DALNENORIdentityType.Notification.Notification;

using Newtonsoft.Json.Linq;
using System.Text.Json;

namespace TimeAttendanceDAL.Dal.DALNENORPerson
{
    // [Serializable] is on Person.LoadSaveEnroll.cs
    [DoNotPruneType]
    public partial class Person : PersonBase
    {
        /// <summary>
        /// Returns the people the stored procedure yields for the given sent-to-server filter, one
        /// Person per row, in the order the reader returns them; an empty result gives an empty
        /// list, not null.
        /// </summary>
        public static async Task<List<Person>> SelectAllAsync(Guid contextGuid, bool? sentToServerStatus, CancellationToken token)
        {
            var list = new List<Person>();

            try
            {
                using (var con = new SqlConnection(PacketParser.Extensions.GetSqlConnectionString(contextGuid)))
                {
                    using (var cmd = new SqlCommand("[sp_Person_SelectAll_BySentToServerStatus]", con))
                    {
                        cmd.Parameters.AddWithValue("sentToServerStatus", sentToServerStatus);
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.AddWithValue("personIDs", "");

                        await con.OpenAsync(token);
                        using (var dr = await cmd.ExecuteReaderAsync(token))
                        {
                            while (await dr.ReadAsync(token))
                            {
                                // Cancellation is checked again before each row is mapped, so a
                                // long read stops between rows rather than after the whole list is
                                // built.
                                token.ThrowIfCancellationRequested();
                                // LoadData maps the reader's current row, so it must be called
                                // only while ReadAsync has just returned true.
                                list.Add(LoadData(contextGuid, dr));
                            }
                            dr.Close();
                            con.Close();
                        }
                    }
                }

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception es)
            {
                Log.Error(es, "");
                throw;
            }

            return list;


        }

        public static async Task<Person> GetPersonBySelectedPersonCodeTafsilAsync(Guid contextGuid, string personCodeTafsil)
        {
            try
            {
                // An empty id list is passed here, and the match on PersonCodeTafsil is made
                // afterwards in memory over whatever GetAllAsync returns.
                List<Person> persons = await GetAllAsync(contextGuid, new List<int>(), true, default);
                if (persons != null && persons.Count > 0)
                {
                    // SingleOrDefault gives null when no person has this code and throws
                    // InvalidOperationException when two or more do; that exception is logged and
                    // rethrown by the catch below.
                    Person person = persons.SingleOrDefault<Person>(p => p.PersonCodeTafsil == personCodeTafsil);
                    return person;
                }

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception es)
            {
                Log.Error(es, "");
                throw;
            }
            // Reached only when GetAllAsync returns null or an empty list.
            return null;
        }
        public static async Task<Person> GetPersondByPersonIdAsync(Guid contextGuid, int personId, CancellationToken token)
        {
            try
            {
                // Unlike the other lookups, this one passes the requested id to GetAllAsync and
                // also forwards the caller's token.
                List<Person> persons = await GetAllAsync(contextGuid, new List<int> { personId }, true, token);
                if (persons != null && persons.Count > 0)
                {
                    Person person = persons.SingleOrDefault<Person>(p => p.Id == personId);
                    return person;
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception es)
            {
                Log.Error(es, "");
                throw;
            }
            return null;
        }
        public static async Task<Person> GetPersonByCompanyGuidAsync(Guid contextGuid, Guid personGuid)
        {
            try
            {
                List<Person> persons = await GetAllAsync(contextGuid, new List<int>(), true, default);
                if (persons != null && persons.Count > 0)
                {
                    Person person = persons.SingleOrDefault<Person>(p => p.PersonGuid == personGuid);
                    return person;
                }

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception es)
            {
                Log.Error(es, "");
                throw;
            }
            return null;
        }

        /// <summary>
        /// Returns how many other active people share both codes, so 0 means the pair is free.
        /// Editing person 5, whose codes match only its own row, gives 0, while two other active
        /// rows with the same pair give 2.
        /// </summary>
        public static async Task<int> DuplicateExistsAsync(Guid contextGuid, int id, int codeM, int codeT, CancellationToken token)
        {
            int result;
            try
            {
                using (var con = new SqlConnection(PacketParser.Extensions.GetSqlConnectionString(contextGuid)))
                {
                    using (var cmd = new SqlCommand("", con))
                    {

                        cmd.Parameters.AddWithValue("@ID", id);
                        cmd.Parameters.AddWithValue("@CodeMoein", codeM);
                        cmd.Parameters.AddWithValue("@CodeTafsil", codeT);
                        // ID<>@ID leaves the record being checked out of the count, and St='True'
                        // limits it to active rows.
                        cmd.CommandText = "Select Count(*) from Person Where CodeMoein=@CodeMoein and CodeTafsil=@CodeTafsil and ID<>@ID and St='True'";
                        cmd.CommandText = "Select isnull((" + cmd.CommandText + "),0)";
                        await con.OpenAsync(token);
                        string n = (await cmd.ExecuteScalarAsync(token)).ToString();
                        con.Close();
                        // The scalar is read as a string and parsed into the int result.
                        result = int.Parse(n);

                    }
                }

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception es)
            {
                Log.Error(es, "");
                throw;
            }
            return result;
        }
        public async Task GetEnrolls(CancellationToken token)
        {
            try
            {
                // The context comes from the cache settings rather than a parameter, and the
                // enroll data is requested only for this person's Id.
                List<EnrollData> enrolldata = await EnrollManage.GetEnrollManage(EntityCacheConfig.CacheInstance.ContextGuid).GetEnrollDataAsync(new List<int> { Id }, token);
                SetEnrollDataObj(enrolldata);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception es)
            {
                Log.Error(es, "");
                throw;
            }
        }
        /// <summary>
        /// Lazily loads and caches this person's enroll list. The first call fetches the JSON text
        /// and deserializes it into _enrollDataObj, and later calls return that cached list without
        /// another fetch.
        /// </summary>
        public async Task<List<EnrollData>> GetEnrolldataObject(CancellationToken token)
        {
            try
            {
                var enrollear = _enrollDataObj;
                if (_enrollDataObj == null)
                {
                    var enrollData = await GetStrEnrollDatasAsync(token);

                    // If deserialization yields null, the cache stays empty and the next call
                    // fetches again.
                    enrollear = _enrollDataObj = JsonConvert.DeserializeObject<List<EnrollData>>(enrollData);
                }
                return enrollear;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception es)
            {
                Log.Error(es, "");
                throw;
            }
        }
    }
}
